/*
 * Holds the ordered waypoint transforms that a progress tracker cycles through in turn.
 */
using UnityEngine;

public class CustomWaypointCircuit : MonoBehaviour
{
    public Transform[] waypoints;
}
