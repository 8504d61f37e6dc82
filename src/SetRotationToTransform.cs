/*
 * Cutscene event that copies target's world rotation onto the actor once when triggered, without
 * following it afterward.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Transform", "Set Rotation To Transform", CutsceneItemGenre.ActorItem)]
public class SetRotationToTransform : CinemaActorEvent
{

    public Transform target;

    public override void Trigger(GameObject Actor)
    {
        Actor.transform.rotation = target.rotation;
    }
}
