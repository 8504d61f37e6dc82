/*
 * Keeps the most recently awakened weapon list as a static Instance and finds weapons by ID,
 * returning the first match or null.
 */
using UnityEngine;

public class WeaponAsset : MonoBehaviour
{
    public static WeaponAsset Instance;
    public Weapon[] weapons;

    private void Awake()
    {
        Instance = this;
    }

    public Weapon GetWeapon(Weapon.WeaponID id)
    {
        foreach (Weapon w in weapons)
        {
            if (w.weaponID == id)
                return w;
        }
        return null;
    }
}
