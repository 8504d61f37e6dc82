/*
 * Cutscene event that snaps the actor to target's world position once when triggered, without
 * following it afterward.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Transform", "Set Position To Transform", CutsceneItemGenre.ActorItem)]
public class SetPositionToTransform : CinemaActorEvent {

	public Transform target;

    public override void Trigger(GameObject Actor)
	{
        Actor.transform.position = target.position;
	}
}
