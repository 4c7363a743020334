/*
 * Rotates this object about z by minus the steering value times maxRotationAngle each frame;
 * steering 0.5 with 80 gives minus 40 degrees.
 */
using UnityEngine;

public class WheelSprite : MonoBehaviour {
	
	public NGUI_SelectInput WheelJoystick;
	private float wheelvalue;
	
	public float maxRotationAngle = 80;
		
	// Update is called once per frame
	void Update () {
	  wheelvalue = WheelJoystick.GetHorizontal();
	  Vector3 eulerAngles = transform.eulerAngles;
	  eulerAngles.z = -wheelvalue * maxRotationAngle;
	  transform.eulerAngles = eulerAngles;
	}
}
