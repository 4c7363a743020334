/*
 * Each physics step compares the suspension travel of a left and right wheel. It pushes the two
 * wheel positions in opposite directions along their up axis, in proportion to the difference
 * times antiRollStiffness.
 */
using UnityEngine;

public class AntiRollBars : MonoBehaviour {
	
	public WheelCollider WheelL;
	public WheelCollider WheelR;
	public float antiRollStiffness = 5000;
	
	void Start () {
	
	}
	
	void FixedUpdate ()
	{
		WheelHit hit;
		float travelL = 1.0f;
		float travelR = 1.0f;
		
		var groundedL = WheelL.GetGroundHit(out hit);

		if (groundedL) 
		{
			// Travel is the hit point's depth below the wheel, minus the radius, over
			// suspensionDistance, so 0 is fully compressed and 1 fully extended. A wheel off the
			// ground keeps 1.0 and gets no force.
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
		}
		
		var groundedR = WheelR.GetGroundHit(out hit);
		if (groundedR) 
		{
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
		}
		
		float antiRollForce = (travelL - travelR) * antiRollStiffness;
		
		if (groundedL) 
		{
			rigidbody.AddForceAtPosition(WheelL.transform.up * -antiRollForce,WheelL.transform.position);
		}
		
		if (groundedR)
		{
			rigidbody.AddForceAtPosition(WheelR.transform.up * antiRollForce,WheelR.transform.position);
		}
	}
}
