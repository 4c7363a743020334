/*
 * Drives a four-wheel car through its wheel colliders. Each physics step reads throttle, steer and
 * brake from an NGUI_SelectInput found in Start and turns them into motor and brake torque applied
 * equally to all four wheels. It also eases the front wheels toward a steering angle that shrinks
 * with speed. Wheel radius, mass, suspension and separate front and back friction come from
 * inspector option groups, written by UpdateWheelColliderData in Start and, when
 * updateWheelsAllways is set, every step. Rigidbody drag is on only while the car coasts with no
 * throttle or brake.
 */
using UnityEngine;

public class PlayerController4 : MonoBehaviour
{
	/// <summary>
	/// Inspector group for suspension; Range only bounds the sliders, and suspensionDistance here
	/// has a slider minimum of 0.1.
	/// </summary>
	[System.Serializable]
	public class suspensionOption
	{
		[Range(0.1f, 3f)]
		public float suspensionDistance = 0.2f;
		[Range(1f, 50000f)]
		public int suspensionSpring = 20000;
		[Range(0f, 1000f)]
		public int springDamper = 50;
		
	}
	
	/// <summary>
	/// Forward and sideways friction settings for the front wheels, copied field by field onto
	/// WheelFrictionCurve values.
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
	/// Matching friction settings for the back wheels, applied after the front wheels have taken
	/// their copies.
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
	/// Only localPosition is read, once in Start, and the rigidbody uses it as a local-space centre
	/// of mass.
	/// </summary>
	public Transform centerOfMass;
	
	public WheelCollider frontLeftWheel;
	public WheelCollider frontRightWheel;
	public WheelCollider backLeftWheel;
	public WheelCollider backRightWheel;
	
	/// <summary>
	/// When set, the inspector wheel settings are re-applied every physics step, so edits show up
	/// during play.
	/// </summary>
	public bool updateWheelsAllways;
	/// <summary>
	/// Signed forward speed in whole km/h, recomputed at the start of each FixedUpdate.
	/// </summary>
	private int vel;
	
	public float maxSpeed = 250f;
	/// <summary>
	/// Used as wheel motor torque; with throttle at a standstill each wheel gets 300 * 1 + 100 =
	/// 400.
	/// </summary>
	public float acceleration = 300f;
	private float actualAcceleration;
	/// <summary>
	/// Full brake torque per wheel at or above maxSpeed; below that it falls in proportion to
	/// speed, so braking at vel 0 gives zero brake torque.
	/// </summary>
	public float brakeForce = 800f;
	private float actualBrakeForce;
	public float airResistance = 0.2f;
	
	public float maxSteerAngle = 20f;
	private float wheelAngle;
	private float currentAngle;
	public float turnSpeed = 3f;
	/// <summary>
	/// With the default keys, full lock is 20 degrees at rest and 0.3 * 20 = 6 degrees at 250 km/h.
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
	/// Builds one JointSpring and two friction curves from the option groups and assigns them to
	/// all four colliders; front and back wheels differ only in friction.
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
		
		// WheelFrictionCurve is a struct, so the front colliders already hold copies; overwriting
		// the locals for the back wheels does not change the front friction.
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
		// Needs an active object named NGUI_InputControls with an NGUI_SelectInput; FixedUpdate
		// reads InputController every step.
		InputController = GameObject.Find("NGUI_InputControls").GetComponent<NGUI_SelectInput>();
		UpdateWheelColliderData();

	}
	
	void FixedUpdate()
	{
		if (updateWheelsAllways)
			UpdateWheelColliderData();
		
		// Forward component of the local velocity times 3.6 converts m/s to km/h; FloorToInt
		// rounds down, so 10 m/s gives 36 and -0.1 m/s gives -1.
		vel = Mathf.FloorToInt(transform.InverseTransformDirection(rigidbody.velocity).z * 3.6f);
		
		h = InputController.GetHorizontal();
		v = InputController.GetVertical();
		brake = InputController.GetBrake();

		// Cleared each step so that no throttle gives no torque; only a nonzero v sets it below.
		actualAcceleration = 0f;
		
		if (v != 0f)
		{
			// The +100 floor keeps some torque near top speed; at vel 125 or -125 this gives 300 *
			// 0.5 + 100 = 250, and zero at or above maxSpeed either way.
			actualAcceleration = (Mathf.Abs(vel) < maxSpeed) ? acceleration * (1f - (Mathf.Abs(vel) / maxSpeed)) + 100f : 0f;
		}
		actualBrakeForce = 0f;
		if (brake > 0f)
		{
			 // Grows with speed, forwards or in reverse, to the full brakeForce at maxSpeed.
			 actualBrakeForce = (Mathf.Abs(vel) < maxSpeed) ? brakeForce * (Mathf.Abs(vel) / maxSpeed) : brakeForce;
		}
		
		// Drag is kept on the rigidbody between steps, so both cases set it: airResistance while
		// coasting, zero whenever throttle or brake is pressed.
		if (v == 0f && brake == 0f)
		{
			rigidbody.drag = airResistance;
		}
		else 
		{
			rigidbody.drag = 0f;
		}
		
		// WheelCollider keeps its last brakeTorque, so the value is written every step, and
		// releasing the brake sets zero on all four wheels.
		if (brake > 0)
		{
			frontLeftWheel.brakeTorque = actualBrakeForce;
			frontRightWheel.brakeTorque = actualBrakeForce;
			backLeftWheel.brakeTorque = actualBrakeForce;
			backRightWheel.brakeTorque = actualBrakeForce;
		}
		else if (brake <= 0)
		{
			frontLeftWheel.brakeTorque = 0f;
			frontRightWheel.brakeTorque = 0f;
			backLeftWheel.brakeTorque = 0f;
			backRightWheel.brakeTorque = 0f;
		}
		
			// No throttle, or throttle inside the dead zone, releases the motor.
			if (Mathf.Abs(v) <= InputController.keyboardDeadZone)
		{
			frontLeftWheel.motorTorque = 0f;
			frontRightWheel.motorTorque = 0f;
			backLeftWheel.motorTorque = 0f;
			backRightWheel.motorTorque = 0f;
		}
		else if (v != 0f)
		{
			// Forward and reverse use the same magnitude: at vel -50 the torque is 300 * (1 - 50 /
			// 250) + 100 = 340, applied as -340 when v is negative.
			if (v > InputController.keyboardDeadZone)
			{
				frontLeftWheel.motorTorque = actualAcceleration;
				frontRightWheel.motorTorque = actualAcceleration;
				backLeftWheel.motorTorque = actualAcceleration;
				backRightWheel.motorTorque = actualAcceleration;
			}
			else if (v < -InputController.keyboardDeadZone)
			{
				frontLeftWheel.motorTorque = -actualAcceleration;
				frontRightWheel.motorTorque = -actualAcceleration;
				backLeftWheel.motorTorque = -actualAcceleration;
				backRightWheel.motorTorque = -actualAcceleration;
			}
		}
		
		// maxSpeed is a float, so this divides as floats; h scales the result, so h = -1 gives the
		// mirrored full lock.
		wheelAngle = velSteerCurve.Evaluate(vel / maxSpeed) * maxSteerAngle * h;
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s and turnSpeed 3 the
		// angle closes 6% of the gap to the target per step.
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
