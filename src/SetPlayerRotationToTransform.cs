/*
 * Global cutscene event that turns the player found by the last PlayCutscene to target's current
 * rotation.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Player", "Set Rotation To Transform", CutsceneItemGenre.GlobalItem)]
public class SetPlayerRotationToTransform : CinemaGlobalEvent {

    public Transform target;

    public override void Trigger()
    {
        CutsceneController.Instance.SetPlayerRotation(target.rotation);
    }
}
