/*
 * Waypoint graph node holding a wait time, a radar level, and forward and reverse neighbour lists.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Waypoint : MonoBehaviour
{
    public float WaitTime;
    public int radarLevel;
    public List<Waypoint> WaypointConnections = new List<Waypoint>();
    public List<Waypoint> ReverseWaypointConnections = new List<Waypoint>();
}
