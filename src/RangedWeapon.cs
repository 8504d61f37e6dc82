/// <summary>
/// Adds nothing to Weapon and differs only by type.
/// </summary>
public class RangedWeapon : Weapon
{
}
