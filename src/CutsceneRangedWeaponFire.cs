/*
 * Cutscene action that fires a weapon assigned in the inspector rather than one found on the
 * actor. It refills ammo to 99 and fires once on trigger, keeps ammo at 99 during the action, and
 * stops the attack at the end.
 */
using CinemaDirector;
using UnityEngine;
[CutsceneItem("Weapon", "Shoot", CutsceneItemGenre.ActorItem)]
public class CutsceneRangedWeaponFire : CinemaActorAction
{
    public RangedWeapon targetWeapon;

    [SerializeField]
    private RevertMode editorRevertMode;

    [SerializeField]
    private RevertMode runtimeRevertMode;

    public RevertMode EditorRevertMode { get { return editorRevertMode; } set { editorRevertMode = value; } }
    public RevertMode RuntimeRevertMode { get { return runtimeRevertMode; } set { runtimeRevertMode = value; } }

    public override void Trigger(GameObject Actor)
    {
        targetWeapon.WeaponAmmo = 99;
        targetWeapon.SingleAttack(0.0f);
    }

    public override void End(GameObject Actor)
    {
        targetWeapon.StopAttack();
    }

    public override void UpdateTime(GameObject Actor, float time, float deltaTime)
    {
        targetWeapon.WeaponAmmo = 99;
    }

    public override void SetTime(GameObject Actor, float time, float deltaTime)
    {
        // Scrub times outside 0..Duration leave the ammo untouched.
        if (Actor != null && time >= 0.0f && time <= Duration)
            UpdateTime(Actor, time, deltaTime);
    }
}
