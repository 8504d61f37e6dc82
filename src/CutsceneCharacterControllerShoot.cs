/*
 * Cutscene action that fires the actor's current weapon on trigger, keeps its ammo at 99 for the
 * action's duration, and stops the attack when it ends.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Character", "Shoot", CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerShoot : CinemaActorAction
{
    [SerializeField]
    private RevertMode editorRevertMode;

    [SerializeField]
    private RevertMode runtimeRevertMode;
    private CutsceneCharacterController character;

    public RevertMode EditorRevertMode { get { return editorRevertMode; } set { editorRevertMode = value; } }
    public RevertMode RuntimeRevertMode { get { return runtimeRevertMode; } set { runtimeRevertMode = value; } }

    public override void Trigger(GameObject actor)
    {
        // The controller is cached here, and UpdateTime and End use it, so before any Trigger they
        // do nothing.
        character = actor.GetComponent<CutsceneCharacterController>();
        if (character != null)
            character.Shoot();
    }

    public override void UpdateTime(GameObject Actor, float time, float deltaTime)
    {
        if (character && character.currentWeapon)
            character.currentWeapon.WeaponAmmo = 99;
    }

    public override void SetTime(GameObject Actor, float time, float deltaTime)
    {
        // Scrubbing forwards only when the time lies within 0..Duration; with Duration 2, a time
        // of 2.5 is ignored.
        if (Actor != null && time >= 0.0f && time <= Duration)
            UpdateTime(Actor, time, deltaTime);
    }

    public override void End(GameObject Actor)
    {
        if (character != null)
            character.StopShooting();
    }
}
