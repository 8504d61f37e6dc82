/*
 * Fires shots every fireInterval while an attack runs, spending one ammo per shot and logging it.
 * Fire still advances the timer when ammo is out.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public enum WeaponID { None, Pistol, Rifle }

    public WeaponID weaponID;
    public int WeaponAmmo;
    public float fireInterval = 0.2f;
    private bool attacking;
    private float nextShot;

    public void SingleAttack(float delay)
    {
        attacking = true;
        nextShot = delay;
        if (delay <= 0)
            Fire();
    }

    public void StopAttack()
    {
        attacking = false;
    }

    public void ManualUpdate(float deltaTime)
    {
        if (!attacking)
            return;
        nextShot -= deltaTime;
        // Catches up on several shots in one long frame. With fireInterval 0.2 and nextShot at
        // -0.45, Fire runs three times and leaves nextShot at 0.15. A zero or negative interval
        // fires once per frame.
        do
        {
            if (nextShot <= 0)
                Fire();
        }
        while (nextShot <= 0 && fireInterval > 0);
    }

    private void Fire()
    {
        nextShot += fireInterval;
        if (WeaponAmmo <= 0)
            return;
        WeaponAmmo--;
        Debug.Log(name + " fires, ammo left: " + WeaponAmmo);
    }
}
