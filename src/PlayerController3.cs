/*
 * Drives a four-wheel car by pushing its rigidbody directly. Each physics step reads throttle,
 * steer and brake from an NGUI_SelectInput found in Start and converts forward speed to km/h. It
 * then adds a forward or backward relative force that shrinks as speed nears maxSpeed. The wheel
 * colliders get no motor or brake torque here; UpdateWheelColliderData writes their radius, mass,
 * suspension and friction from three inspector option groups, once in Start and every step when
 * updateWheelsAllways is set. Start must run before FixedUpdate, which reads InputController every
 * step.
 */
using UnityEngine;

public class PlayerController3 : MonoBehaviour
{
	/// <summary>
	/// Serializable lets the inspector show and edit this group as a foldout; the Range attributes
	/// only bound the inspector sliders, so code can still assign values outside them.
	/// </summary>
	[System.Serializable]
	public class suspensionOption
	{
		[Range(0.01f, 3f)]
		public float suspensionDistance = 0.2f;
		[Range(1f, 50000f)]
		public int suspensionSpring = 20000;
		[Range(0f, 1000f)]
		public int springDamper = 50;

	}
	
	/// <summary>
	/// Forward and sideways friction settings for the two front wheels; UpdateWheelColliderData
	/// copies each field onto the matching WheelFrictionCurve member.
	/// </summary>
	[System.Serializable]
	public class fwdWhellcurveOption
	{
		public float fwdExtremumSlip = 1;
		public float fwdExtremumValue = 1000;
		public float fwdAsymptoteSlip = 2;
		public float fwdAsymptoteValue = 500;
		[Range(0.01f, 1000f)]
		public float fwdStiffness = 1f;
		
		public float sideExtremumSlip = 1;
		public float sideExtremumValue = 1000;
		public float sideAsymptoteSlip = 2;
		public float sideAsymptoteValue = 500;
		[Range(0.01f, 2000f)]
		public float sideStiffness = 1f;	
	}
	
	/// <summary>
	/// Same layout as the front group but applied to the two back wheels, so front and back grip
	/// can be tuned separately.
	/// </summary>
	[System.Serializable]
	public class backWhellcurveOption
	{
		
		public float fwdExtremumSlip = 1;
		public float fwdExtremumValue = 1000;
		public float fwdAsymptoteSlip = 2;
		public float fwdAsymptoteValue = 500;
		[Range(0.01f, 1000f)]
		public float fwdStiffness = 1f;
		
		public float sideExtremumSlip = 1;
		public float sideExtremumValue = 1000;
		public float sideAsymptoteSlip = 2;
		public float sideAsymptoteValue = 500;
		[Range(0.01f, 2000f)]
		public float sideStiffness = 1f;
	}
	
	/// <summary>
	/// Only its localPosition is read, once in Start, and the rigidbody treats it as a local-space
	/// offset, so the two agree when this transform's parent is the car itself.
	/// </summary>
	public Transform centerOfMass;
	
	public WheelCollider frontLeftWheel;
	public WheelCollider frontRightWheel;
	public WheelCollider backLeftWheel;
	public WheelCollider backRightWheel;
	
	/// <summary>
	/// When true, every physics step re-applies the inspector wheel settings, so edits made during
	/// play take effect; when false they are applied once in Start.
	/// </summary>
	public bool updateWheelsAllways;
	/// <summary>
	/// Signed forward speed in whole km/h, refreshed at the top of each FixedUpdate and read by the
	/// acceleration, brake and steering formulas.
	/// </summary>
	private int vel;
	
	public float maxSpeed = 250f;
	public float acceleration = 3000f;
	private float actualAcceleration;
	public float brakeForce = 2000f;
	private float actualBrakeForce;
	public float airResistance = 0.2f;
	
	public float maxSteerAngle = 20f;
	private float wheelAngle;
	private float currentAngle;
	public float turnSpeed = 3f;
	/// <summary>
	/// Maps vel / maxSpeed to a steering multiplier; with the default keys full lock is 20 degrees
	/// at rest and 0.3 * 20 = 6 degrees at 250 km/h.
	/// </summary>
	public AnimationCurve velSteerCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.3f));
	
	private float v;
	private float h;
	private float brake;
	[Range(0.1f, 3f)]
	public float wheelRadious = 1.45f;
	[Range(0.1f, 5f)]
	public float wheelMass = 1f;
	
	private NGUI_SelectInput InputController;
	public suspensionOption suspensionOptions = new suspensionOption();
	public fwdWhellcurveOption fwdWheelcurveOptions = new fwdWhellcurveOption();
	public backWhellcurveOption backWheelcurveOptions = new backWhellcurveOption();
	
	/// <summary>
	/// Builds one JointSpring and two WheelFrictionCurve values and assigns them to all four
	/// colliders; every wheel shares radius, mass and suspension, while friction differs between
	/// front and back.
	/// </summary>
	void UpdateWheelColliderData()
	{
		JointSpring suspensionSpring = new JointSpring();
		suspensionSpring.spring = suspensionOptions.suspensionSpring;
		suspensionSpring.damper = suspensionOptions.springDamper;
		
		WheelFrictionCurve fwdWheelFrictionCurve = new WheelFrictionCurve();
		fwdWheelFrictionCurve.extremumSlip = fwdWheelcurveOptions.fwdExtremumSlip;
		fwdWheelFrictionCurve.extremumValue = fwdWheelcurveOptions.fwdExtremumValue;
		fwdWheelFrictionCurve.asymptoteSlip = fwdWheelcurveOptions.fwdAsymptoteSlip;
		fwdWheelFrictionCurve.asymptoteValue = fwdWheelcurveOptions.fwdAsymptoteValue;
		fwdWheelFrictionCurve.stiffness = fwdWheelcurveOptions.fwdStiffness;
		WheelFrictionCurve sideWheelFrictionCurve = new WheelFrictionCurve();
		sideWheelFrictionCurve.extremumSlip = fwdWheelcurveOptions.sideExtremumSlip;
		sideWheelFrictionCurve.extremumValue = fwdWheelcurveOptions.sideExtremumValue;
		sideWheelFrictionCurve.asymptoteSlip = fwdWheelcurveOptions.sideAsymptoteSlip;
		sideWheelFrictionCurve.asymptoteValue = fwdWheelcurveOptions.sideAsymptoteValue;
		sideWheelFrictionCurve.stiffness = fwdWheelcurveOptions.sideStiffness;
		
		frontLeftWheel.radius = wheelRadious;
		frontLeftWheel.mass = wheelMass;
		frontLeftWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		frontLeftWheel.suspensionSpring = suspensionSpring;
		frontLeftWheel.forwardFriction = fwdWheelFrictionCurve;
		frontLeftWheel.sidewaysFriction = sideWheelFrictionCurve;
		
		frontRightWheel.radius = wheelRadious;
		frontRightWheel.mass = wheelMass;
		frontRightWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		frontRightWheel.suspensionSpring = suspensionSpring;
		frontRightWheel.forwardFriction = fwdWheelFrictionCurve;
		frontRightWheel.sidewaysFriction = sideWheelFrictionCurve;
		
		// WheelFrictionCurve is a struct, so the front wheels already hold their own copies;
		// reusing the locals for the back values leaves front friction unchanged.
		fwdWheelFrictionCurve.extremumSlip = backWheelcurveOptions.fwdExtremumSlip;
		fwdWheelFrictionCurve.extremumValue = backWheelcurveOptions.fwdExtremumValue;
		fwdWheelFrictionCurve.asymptoteSlip = backWheelcurveOptions.fwdAsymptoteSlip;
		fwdWheelFrictionCurve.asymptoteValue = backWheelcurveOptions.fwdAsymptoteValue;
		fwdWheelFrictionCurve.stiffness = backWheelcurveOptions.fwdStiffness;
		sideWheelFrictionCurve.extremumSlip = backWheelcurveOptions.sideExtremumSlip;
		sideWheelFrictionCurve.extremumValue = backWheelcurveOptions.sideExtremumValue;
		sideWheelFrictionCurve.asymptoteSlip = backWheelcurveOptions.sideAsymptoteSlip;
		sideWheelFrictionCurve.asymptoteValue = backWheelcurveOptions.sideAsymptoteValue;
		sideWheelFrictionCurve.stiffness = backWheelcurveOptions.sideStiffness;
		
		backLeftWheel.radius = wheelRadious;
		backLeftWheel.mass = wheelMass;
		backLeftWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		backLeftWheel.suspensionSpring = suspensionSpring;
		backLeftWheel.forwardFriction = fwdWheelFrictionCurve;
		backLeftWheel.sidewaysFriction = sideWheelFrictionCurve;
		
		backRightWheel.radius = wheelRadious;
		backRightWheel.mass = wheelMass;
		backRightWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		backRightWheel.suspensionSpring = suspensionSpring;
		backRightWheel.forwardFriction = fwdWheelFrictionCurve;
		backRightWheel.sidewaysFriction = sideWheelFrictionCurve;
	}
	
	void Start()
	{
		rigidbody.centerOfMass = centerOfMass.localPosition;
		// Needs an active object named NGUI_InputControls carrying an NGUI_SelectInput; without it
		// InputController stays unset and FixedUpdate cannot read input.
		InputController = GameObject.Find("NGUI_InputControls").GetComponent<NGUI_SelectInput>();
		UpdateWheelColliderData();

	}
	
	void FixedUpdate()
	{
		if (updateWheelsAllways)
			UpdateWheelColliderData();
		
		// Keeps only z, the forward part of the velocity in the car's own axes, and multiplies by
		// 3.6 to turn m/s into km/h; FloorToInt rounds down, so 10 m/s gives 36 and -0.1 m/s gives
		// -1.
		vel = Mathf.FloorToInt(transform.InverseTransformDirection(rigidbody.velocity).z * 3.6f);
		
		h = InputController.GetHorizontal();
		v = InputController.GetVertical();
		brake = InputController.GetBrake();

		// Reset every step so that no throttle means no thrust; only a nonzero v sets it below.
		actualAcceleration = 0f;
		
		if (v != 0f)
		{
			// vel is an int but maxSpeed is a float, so the ratio is fractional; at vel 125 or -125
			// this gives 3000 * 0.5 + 5 = 1505, and zero at or above maxSpeed either way.
			actualAcceleration = (Mathf.Abs(vel) < maxSpeed) ? acceleration * (1f - (Mathf.Abs(vel) / maxSpeed)) + 5f : 0f;
		}
		// With the defaults, vel 125 gives 2000 * 125 / 250 = 1000, and at or above maxSpeed the
		// brake force is the full 2000.
		actualBrakeForce = 0f;
		if (brake > 0f)
		{
			 actualBrakeForce = (vel < maxSpeed) ? brakeForce * (vel / maxSpeed) : brakeForce;
		}
		
		// Drag is a rigidbody setting that persists between steps, so each input case sets it
		// explicitly; coasting with no input gets airResistance to slow the car.
		if (brake == 0f && v == 0f)
		{
			rigidbody.drag = airResistance;
		}
		
		// Brake takes priority over throttle: when both are pressed, only the backward brake force
		// is added.
		if (brake > 0f)
		{
			rigidbody.drag = airResistance;
			if (vel > 0)
			{
				rigidbody.AddRelativeForce(new Vector3(0f, 0f, -actualBrakeForce));
			}
			else
			{
				rigidbody.drag = 0f;
				rigidbody.AddRelativeForce(new Vector3(0f, 0f, -actualBrakeForce));
			}
		}
		else if (v != 0f)
		{
			// Throttle removes drag so that only the shrinking acceleration limits speed; a v
			// inside the dead zone still clears drag but adds no force.
			if (rigidbody.drag > 0f)
			{
				rigidbody.drag = 0f;
			}
			if (v > InputController.keyboardDeadZone)
			{
				rigidbody.AddRelativeForce(new Vector3(0f, 0f, actualAcceleration));
			}
			else if (v < -InputController.keyboardDeadZone)
			{
				rigidbody.AddRelativeForce(new Vector3(0f, 0f, -actualAcceleration));
			}
		}
		
		// maxSpeed is a float, so vel / maxSpeed divides as floats; h scales the result, so h = -1
		// gives the mirrored full lock.
		wheelAngle = velSteerCurve.Evaluate(vel / maxSpeed) * maxSteerAngle * h;
		// Each step moves currentAngle turnSpeed * Time.deltaTime of the way toward the target;
		// inside FixedUpdate deltaTime is the fixed step, so at 0.02 s and turnSpeed 3 it closes
		// 6% of the gap per step.
		currentAngle = Mathf.LerpAngle(currentAngle, wheelAngle, turnSpeed * Time.deltaTime);
		
		frontLeftWheel.steerAngle = currentAngle;
		frontRightWheel.steerAngle = currentAngle;
	}
	
	/// <summary>
	/// Editor aid: draws a 0.1 sphere at the car's position plus the centre-of-mass offset, and a
	/// green 20-unit ray along the direction of travel.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position + rigidbody.centerOfMass, 0.1f);
		
		Debug.DrawRay(transform.position, rigidbody.velocity.normalized * 20f, Color.green);
	}
	
}
