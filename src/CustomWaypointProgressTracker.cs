/*
 * Moves a target transform onto the current waypoint of a circuit. It moves on to the next
 * waypoint, wrapping from the last back to the first, once this object is within reachDistance of
 * the current one.
 */
using UnityEngine;

public class CustomWaypointProgressTracker : MonoBehaviour
{
    public CustomWaypointCircuit circuit;
    public float reachDistance = 1;
    private Transform _target;
    private int index;

    public Transform target
    {
        get { return _target; }
        // Setting the target runs Update at once, so the target sits on a waypoint before the next
        // frame.
        set { _target = value; Update(); }
    }

    private void Update()
    {
        if (circuit == null || _target == null || circuit.waypoints.Length == 0)
            return;
        Transform[] w = circuit.waypoints;
        // Keeps index valid if the waypoint array has shrunk.
        index %= w.Length;
        if ((transform.position - w[index].position).magnitude <= reachDistance)
            index = (index + 1) % w.Length;
        _target.position = w[index].position;
    }
}
