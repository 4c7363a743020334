/*
 * Per-waypoint data, where distancePrevious is filled in by WaypointStarter at start.
 */
using UnityEngine;

public class WaypointData : MonoBehaviour
{
	public bool slowDown=false;
	public float distancePrevious;
	public float maxVelocity = 200;
}
