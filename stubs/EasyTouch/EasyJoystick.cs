// Stand-in for EasyTouch's EasyJoystick: a virtual stick whose position the host's input sets (HostSetAxis).
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	// Multiplies the stick's position into JoystickValue, per axis.
	public Vector2 speed = Vector2.one;

	Vector2 mAxis = Vector2.zero;

	// Stick position, each axis from -1 to 1.
	public Vector2 JoystickAxis { get { return mAxis; } }

	// Stick position scaled by speed: what the game reads.
	public Vector2 JoystickValue { get { return new Vector2(mAxis.x * speed.x, mAxis.y * speed.y); } }

	// The host's finger on the stick; each axis is clamped to -1..1 (zero is the stick let go).
	public void HostSetAxis(Vector2 axis)
	{
		mAxis = new Vector2(Mathf.Clamp(axis.x, -1f, 1f), Mathf.Clamp(axis.y, -1f, 1f));
	}
}
