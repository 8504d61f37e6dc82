/*
 * Steers the actor around a waypoint circuit. On trigger, a CustomWaypointProgressTracker is added
 * with the circuit and a new helper target. On each update the actor faces that target and moves
 * speed×deltaTime along its own forward axis, and the end destroys both.
 */
using CinemaDirector;
using UnityEngine;

[CutsceneItem("Movement", "Circuit Movement", CutsceneItemGenre.ActorItem)]
public class CutsceneTweenPosition : CinemaActorAction {

	public CustomWaypointCircuit circuit;
    private CustomWaypointProgressTracker tracker;
    private Transform target;
    public float speed;
    private Vector3 startPosition;
    private Quaternion startRotation;

    public override void Trigger(GameObject Actor)
	{
		tracker = Actor.AddComponent<CustomWaypointProgressTracker>();
        target = new GameObject("target").transform;
		tracker.circuit = circuit;
		tracker.target = target;
	}

	public override void UpdateTime(GameObject Actor, float time, float deltaTime)
    {
        Actor.transform.LookAt(tracker.target);
        Actor.transform.Translate(Vector3.forward * speed * deltaTime);
	}

	public override void End(GameObject Actor)
	{
		Destroy(target.gameObject);
		Destroy(tracker);
	}
}
