/*
 * Drives a four-wheeled rigidbody from input read off an NGUI_SelectInput found at start. Each
 * physics step it turns forward speed into an integer, pushes the body along its own z axis with
 * speed-dependent thrust or braking, sets drag, and eases both front wheels toward a speed-scaled
 * steering angle. Friction curves come from two serializable option groups at start, and again
 * every step when updateWheelsAllways is set.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public Transform centerOfMass;
	public WheelCollider frontLeftWheel, frontRightWheel;
	public WheelCollider backLeftWheel, backRightWheel;
	
	/// <summary>
	/// When set, friction settings are reapplied each physics step, so inspector edits take effect
	/// during play.
	/// </summary>
	public bool updateWheelsAllways;
	/// <summary>
	/// Forward speed along the body's z axis times 3.6, rounded down, so it is km/h when velocity
	/// is in m/s. It is negative when moving backwards.
	/// </summary>
	private int vel;

	private float actualAcceleration = 0f;
	private float actualBrakeForce = 0f;
	private float wheelAngle = 0f;
	private float v = 0f, h = 0f, brake = 0f;
	NGUI_SelectInput InputController;

	public float maxSpeed = 250;
	public float acceleration = 3000;
	public float brakeForce = 2000;
	public float airResistance = 0.2f;
	public float maxSteerAngle = 20f;
	public float turnSpeed = 3f;
	/// <summary>
	/// Steering scale by speed ratio: 1 at standstill, easing down to 0.3 at maxSpeed.
	/// </summary>
	public AnimationCurve velSteerCurve = new AnimationCurve(new Keyframe(0,1),new Keyframe(1,0.3f));
	public fwdWhellcurveOption fwdWheelcurveOptions = new fwdWhellcurveOption();
	public backWhellcurveOption backWheelcurveOptions = new backWhellcurveOption();

	/// <summary>
	/// Fills a forward and a sideways curve from fwdWheelcurveOptions for the front wheels, then
	/// refills the same two locals from backWheelcurveOptions for the back wheels.
	/// WheelFrictionCurve is a struct, so the front wheels keep the values they were given first.
	/// </summary>
	void UpdateWheelColliderData()
	{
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
		
		frontLeftWheel.forwardFriction = fwdWheelFrictionCurve;
		frontLeftWheel.sidewaysFriction = sideWheelFrictionCurve;
		frontRightWheel.forwardFriction = fwdWheelFrictionCurve;
		frontRightWheel.sidewaysFriction = sideWheelFrictionCurve;
		
		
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
		
		backLeftWheel.forwardFriction = fwdWheelFrictionCurve;
		backLeftWheel.sidewaysFriction = sideWheelFrictionCurve;
		backRightWheel.forwardFriction = fwdWheelFrictionCurve;
		backRightWheel.sidewaysFriction = sideWheelFrictionCurve;
	}

	void Start () 
	{
		// The local position is used as body-space offset, which matches only when centerOfMass is
		// a direct child of this object.
		rigidbody.centerOfMass = centerOfMass.localPosition;
		// FixedUpdate reads all input through this reference, so an object named
		// NGUI_InputControls must exist when Start runs.
		InputController = GameObject.Find("NGUI_InputControls").GetComponent<NGUI_SelectInput>();
		UpdateWheelColliderData();
	}
	
	void FixedUpdate () 
	{
		if(updateWheelsAllways)
		{
			UpdateWheelColliderData();
		}
		// Example: 10 units/s forward gives 36, while -0.1 gives -1 because of rounding down.
		vel = Mathf.FloorToInt(transform.InverseTransformDirection(rigidbody.velocity).z *3.6f);
		h = InputController.GetHorizontal();
		v = InputController.GetVertical();
		brake = InputController.GetBrake();
		actualAcceleration = 0;
		if (v != 0) 
		{
			// Thrust falls off linearly toward maxSpeed, forwards or in reverse, with a floor of 5.
			// At vel 125 or -125 of 250 it is 3000 × 0.5 + 5 = 1505.
			actualAcceleration = Mathf.Abs(vel) < maxSpeed ? acceleration * (1f - ((float)Mathf.Abs(vel) / maxSpeed)) + 5 : 0;
		}

		actualBrakeForce = 0;
		// Below top speed the brake scales with vel/maxSpeed: vel 125 of 250 gives 2000 × 0.5 =
		// 1000. At or above top speed it is the full brakeForce. A negative vel makes the value
		// negative, so the -actualBrakeForce push below opposes motion in both directions.
		if (brake > 0) 
		{
			actualBrakeForce = vel < maxSpeed ? brakeForce * 
				((float)vel / maxSpeed) : brakeForce;
		}

		if (brake == 0 && v == 0) 
		{
			rigidbody.drag = airResistance;
		}

		// Forward braking keeps airResistance drag. At zero or backward speed, drag is cleared and
		// only the brake push acts.
		if (brake > 0) {
			rigidbody.drag = airResistance;
			if (vel > 0) 
			{
				rigidbody.AddRelativeForce(new Vector3(0, 0, -actualBrakeForce));
			}
			else
			{
				rigidbody.drag = 0f;
				rigidbody.AddRelativeForce(new Vector3(0, 0, -actualBrakeForce));
			}
		} 
		else if (v != 0)
		{
			if (rigidbody.drag > 0)
			{
				rigidbody.drag = 0;
			}
			// Input inside the keyboard dead zone adds no thrust, although drag was already
			// cleared above.
			if (v > InputController.keyboardDeadZone) 
			{
				rigidbody.AddRelativeForce(new Vector3(0, 0, actualAcceleration));
			} 
			else if (v < -InputController.keyboardDeadZone)
			{
				rigidbody.AddRelativeForce(new Vector3(0, 0, -actualAcceleration));
			}
		}

		// At vel 125 of 250 the curve gives 0.65, so full input h = 1 with maxSteerAngle 20
		// targets 13 degrees.
		wheelAngle = velSteerCurve.Evaluate(vel/maxSpeed ) * maxSteerAngle * h ;

		// LerpAngle moves from the left wheel's current yaw toward the target by turnSpeed ×
		// deltaTime and handles the 0/360 wrap of localEulerAngles. Both front wheels take the
		// same result.
		var angle = Mathf.LerpAngle(frontLeftWheel.transform.localEulerAngles.y,
		                            wheelAngle,	turnSpeed * Time.deltaTime);
		frontLeftWheel.transform.localEulerAngles = new Vector3(0, angle, 0);
		frontRightWheel.transform.localEulerAngles = new Vector3(0, angle, 0);
	}

	/// <summary>
	/// In the editor view, draws a small sphere at the center of mass and a 20-unit ray along the
	/// velocity direction.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position+rigidbody.centerOfMass,0.1f);
		Debug.DrawRay(transform.position, rigidbody.velocity.normalized * 20, Color.green);
	}

	/// <summary>
	/// Front-wheel friction values: the fwd fields feed forwardFriction and the side fields feed
	/// sidewaysFriction.
	/// </summary>
	[System.Serializable]
	public class fwdWhellcurveOption
	{
		public float fwdExtremumSlip = 1.0f;
		public float fwdExtremumValue = 600.0f;
		public float fwdAsymptoteSlip = 2.0f;
		public float fwdAsymptoteValue = 300.0f;
		[Range(0.01f, 1000.0f)]
		public float fwdStiffness = 1f;
		
		public float sideExtremumSlip = 1.0f;
		public float sideExtremumValue = 1000.0f;
		public float sideAsymptoteSlip = 2.0f;
		public float sideAsymptoteValue = 500.0f;
		[Range(0.01f, 2000.0f)]
		public float sideStiffness = 1;
	}
	
	[System.Serializable]
	public class backWhellcurveOption
	{
		public float fwdExtremumSlip = 1.0f;
		public float fwdExtremumValue = 600.0f;
		public float fwdAsymptoteSlip = 2.0f;
		public float fwdAsymptoteValue = 300.0f;
		[Range(0.01f, 1000.0f)]
		public float fwdStiffness = 1f;
		
		public float sideExtremumSlip = 1.0f;
		public float sideExtremumValue = 1000.0f;
		public float sideAsymptoteSlip = 2.0f;
		public float sideAsymptoteValue = 500.0f;
		[Range(0.01f, 2000.0f)]
		public float sideStiffness = 1;
	}
}
