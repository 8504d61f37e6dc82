/*
 * Global cutscene event that moves the player found by the last PlayCutscene to target's current
 * position.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Player", "Set Position To Transform", CutsceneItemGenre.GlobalItem)]
public class SetPlayerPositionToTransform : CinemaGlobalEvent {
    public Transform target;

    public override void Trigger()
    {
        CutsceneController.Instance.SetPlayerPosition(target.position);
    }
}
