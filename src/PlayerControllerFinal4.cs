/*
 * Drives a four-wheeled rigidbody through its WheelColliders, reading throttle, steering and brake
 * from an NGUI_SelectInput found in the scene. Start applies the inspector's wheel and suspension
 * settings, and it needs centerOfMass and the input object to exist. Each Update samples the input
 * and the forward speed in km/h, works out motor and brake torques scaled by the body's mass, and
 * eases the front wheels toward a speed-scaled steer angle. FixedUpdate then writes those torques
 * to all four wheels and sets drag. Brake and motor torque can both be nonzero in one step when
 * both inputs are held.
 */
using UnityEngine;

public class PlayerControllerFinal4 : MonoBehaviour {

	/// <summary>
	/// In km/h, matching vel. It is the speed where motor torque drops to 0, and it scales the
	/// steering curve's input.
	/// </summary>
	[Range(1, 300)]
	public float maxSpeed = 100.0f;
	[Range(1, 100)]
	public float acceleration = 100.0f;
	[Range(1, 100)]
	public float brakeForce = 100.0f;
	/// <summary>
	/// Rigidbody drag, used only while there is neither throttle nor brake input.
	/// </summary>
	[HideInInspector]
	public float airResistance = 0.2f;
	public float maxSteerAngle = 20.0f;
	/// <summary>
	/// Steering rate in degrees per second, because Update divides it by the remaining angle.
	/// </summary>
	[Range(0.0f, 20.0f)]
	public float controlCar = 3.0f;
	/// <summary>
	/// Must be assigned: Start reads its localPosition as the rigidbody's center of mass.
	/// </summary>
	public Transform centerOfMass = null;
	/// <summary>
	/// Steering multiplier against vel / maxSpeed; the defaults give 20 degrees of lock at rest and
	/// 6 degrees at maxSpeed.
	/// </summary>
	public AnimationCurve velSteerCurve = new AnimationCurve(new Keyframe(0, 1.0f), new Keyframe(1, 0.3f));
	
	[Range(0.1f, 3.0f)]
	public float wheelRadious = 1.45f;
	[Range(0.1f, 5.0f)]
	public float wheelMass = 1.0f;

	public WheelCollider frontLeftWheel;
	public WheelCollider frontRightWheel;
	public WheelCollider backLeftWheel;
	public WheelCollider backRightWheel;

	#region wheel_suspension_curves
	/// <summary>
	/// Suspension spring, damper and travel applied to every wheel.
	/// </summary>
	[System.Serializable]
	public class suspensionOption
	{
		
		[Range(0.1f, 3.0f)]
		public float suspensionDistance = 0.2f;
		[Range(1, 50000)]
		public int suspensionSpring = 20000;
		[Range(0, 1000)]
		public int springDamper = 50;
		
	}
	
	/// <summary>
	/// Front wheels' forward and sideways friction curves.
	/// </summary>
	[System.Serializable]
	public class fwdWhellcurveOption
	{
		
		public float fwdExtremumSlip = 1.0f;
		public float fwdExtremumValue = 1000.0f;
		public float fwdAsymptoteSlip = 2.0f;
		public float fwdAsymptoteValue = 500.0f;
		[Range(0.01f, 1000.0f)]
		public float fwdStiffness = 1.0f;
		
		public float sideExtremumSlip = 1.0f;
		public float sideExtremumValue = 1000.0f;
		public float sideAsymptoteSlip = 2.0f;
		public float sideAsymptoteValue = 500.0f;
		[Range(0.01f, 2000.0f)]
		public float sideStiffness = 1.0f;
		
	}
	
	/// <summary>
	/// Rear wheels' friction curves, with the same fields as the front ones.
	/// </summary>
	[System.Serializable]
	public class backWhellcurveOption
	{
		
		public float fwdExtremumSlip = 1.0f;
		public float fwdExtremumValue = 1000.0f;
		public float fwdAsymptoteSlip = 2.0f;
		public float fwdAsymptoteValue = 500.0f;
		[Range(0.01f, 1000.0f)]
		public float fwdStiffness = 1.0f;
		
		public float sideExtremumSlip = 1.0f;
		public float sideExtremumValue = 1000.0f;
		public float sideAsymptoteSlip = 2.0f;
		public float sideAsymptoteValue = 500.0f;
		[Range(0.01f, 2000.0f)]
		public float sideStiffness = 1.0f;
		
	}
	
	public suspensionOption suspensionOptions = new suspensionOption();
	public fwdWhellcurveOption fwdWheelcurveOptions = new fwdWhellcurveOption();
	public backWhellcurveOption backWheelcurveOptions = new backWhellcurveOption();
	
	#endregion
	
	#region wheel collder methods
	/// <summary>
	/// Pushes the inspector values onto the four colliders, splitting the friction curves between
	/// the front and rear pairs. Runs in Start, and on every Update while updateWheelsAllways is
	/// true.
	/// </summary>
	void UpdateWheelColliderData()
	{
		JointSpring sSpring = new JointSpring();
		sSpring.spring = suspensionOptions.suspensionSpring;
		sSpring.damper = suspensionOptions.springDamper;
		
		WheelFrictionCurve f = new WheelFrictionCurve();
		f.extremumSlip = fwdWheelcurveOptions.fwdExtremumSlip;
		f.extremumValue = fwdWheelcurveOptions.fwdExtremumValue;
		f.asymptoteSlip = fwdWheelcurveOptions.fwdAsymptoteSlip;
		f.asymptoteValue = fwdWheelcurveOptions.fwdAsymptoteValue;
		f.stiffness = fwdWheelcurveOptions.fwdStiffness;
		
		WheelFrictionCurve f1 = new WheelFrictionCurve();
		f1.extremumSlip = fwdWheelcurveOptions.sideExtremumSlip;
		f1.extremumValue = fwdWheelcurveOptions.sideExtremumValue;
		f1.asymptoteSlip = fwdWheelcurveOptions.sideAsymptoteSlip;
		f1.asymptoteValue = fwdWheelcurveOptions.sideAsymptoteValue;
		f1.stiffness = fwdWheelcurveOptions.sideStiffness;
		
		frontLeftWheel.radius = wheelRadious;
		frontLeftWheel.mass = wheelMass;
		frontLeftWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		frontLeftWheel.suspensionSpring = sSpring;
		frontLeftWheel.forwardFriction = f;
		frontLeftWheel.sidewaysFriction = f1;
		
		frontRightWheel.radius = wheelRadious;
		frontRightWheel.mass = wheelMass;
		frontRightWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		frontRightWheel.suspensionSpring = sSpring;
		frontRightWheel.forwardFriction = f;
		frontRightWheel.sidewaysFriction = f1;
		
		// Each assignment above stored a copy of the struct, so overwriting f and f1 here affects
		// only the rear wheels.
		f.extremumSlip = backWheelcurveOptions.fwdExtremumSlip;
		f.extremumValue = backWheelcurveOptions.fwdExtremumValue;
		f.asymptoteSlip = backWheelcurveOptions.fwdAsymptoteSlip;
		f.asymptoteValue = backWheelcurveOptions.fwdAsymptoteValue;
		f.stiffness = backWheelcurveOptions.fwdStiffness;
		
		f1.extremumSlip = backWheelcurveOptions.sideExtremumSlip;
		f1.extremumValue = backWheelcurveOptions.sideExtremumValue;
		f1.asymptoteSlip = backWheelcurveOptions.sideAsymptoteSlip;
		f1.asymptoteValue = backWheelcurveOptions.sideAsymptoteValue;
		f1.stiffness = backWheelcurveOptions.sideStiffness;
		
		backLeftWheel.radius = wheelRadious;
		backLeftWheel.mass = wheelMass;
		backLeftWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		backLeftWheel.suspensionSpring = sSpring;
		backLeftWheel.forwardFriction = f;
		backLeftWheel.sidewaysFriction = f1;
		
		backRightWheel.radius = wheelRadious;
		backRightWheel.mass = wheelMass;
		backRightWheel.suspensionDistance = suspensionOptions.suspensionDistance;
		backRightWheel.suspensionSpring = sSpring;
		backRightWheel.forwardFriction = f;
		backRightWheel.sidewaysFriction = f1;
	}
	#endregion
	
	#region stardard unity methods
	void Start()
	{
		rigidbody.centerOfMass = centerOfMass.localPosition;
		// Throws if that object or its NGUI_SelectInput is missing, and every later frame depends
		// on it.
		InputController = GameObject.Find("NGUI_InputControls").GetComponent<NGUI_SelectInput>();
		
		UpdateWheelColliderData();
	}

	/// <summary>
	/// Reapplies the wheel settings each frame so inspector tweaks show while playing.
	/// </summary>
	public bool updateWheelsAllways = false;
	
	void Update()
	{
		if(updateWheelsAllways) UpdateWheelColliderData();

		// Local forward speed in km/h, floored: 10 m/s becomes 36, and -0.5 m/s becomes -2.
		vel = Mathf.FloorToInt(transform.InverseTransformDirection(rigidbody.velocity).z * 3.6f);
		
		// Kept in fields so FixedUpdate uses the input from the most recent Update.
		h = InputController.GetHorizontal();
		v = InputController.GetVertical();
		brake = InputController.GetBrake();
		
		//acceleration and break force    ACCELERATION
		actualAcceleration = 0.0f;
		// maxSpeed * 0.278 converts km/h to m/s, giving 27.8 with the defaults, of which a fifth,
		// 5.56, is the part that fades with speed.
		if(v!=0)
		{
			//BASIC acceleration 
			float basicAcceleration = (maxSpeed * 0.278f) * acceleration * 0.01f;
			actualAcceleration = basicAcceleration*0.2f;
			float newAccelerationRatio = basicAcceleration * 0.08f + (((float)vel / maxSpeed) * 0.5f);
			// Tapers to 0 at maxSpeed, forwards or in reverse: 7.784 at rest and 5.254 at vel 50
			// with the defaults.
			// Torque, unlike ForceMode.Acceleration, depends on mass, so the result is then scaled
			// by a tenth of the mass. With a mass of 100, 7.784 becomes 77.84.
			actualAcceleration = Mathf.Abs(vel) < maxSpeed ? actualAcceleration * (1.0f - ((Mathf.Abs(vel) / maxSpeed))) + newAccelerationRatio : 0.0f;

			//Nuevo...
			actualAcceleration = actualAcceleration * (rigidbody.mass * 0.1f);
		}
		
		// Stays 0 without positive brake input, and FixedUpdate then writes a brake torque of 0.
		actualBrakeForce = 0.0f;
		if(brake > 0)
		{
			float basicBrakeForce = (maxSpeed * 0.278f) * brakeForce * 0.01f;
			actualBrakeForce = basicBrakeForce*0.33f;
			float newBreakForceRatio = basicBrakeForce * 0.08f + (float)Mathf.Abs(vel) / maxSpeed;
			// Grows with speed, forwards or in reverse, from 2.224 at rest to 7.311 at vel 50 or -50
			// and 12.398 at maxSpeed with the defaults. It is then scaled by a tenth of the mass,
			// like the motor torque.
			actualBrakeForce = Mathf.Abs(vel) < maxSpeed ? actualBrakeForce * ((float)Mathf.Abs(vel) / maxSpeed) + newBreakForceRatio : actualBrakeForce + newBreakForceRatio;

			//Nuevo...
			actualBrakeForce = actualBrakeForce * (rigidbody.mass * 0.1f);
		}
		
		// Float division, since maxSpeed is a float; full right input at rest asks for 20 degrees
		// with the defaults.
		wheelAngle = velSteerCurve.Evaluate(vel / maxSpeed) * maxSteerAngle * h;
		float wheelSteerAngle = frontLeftWheel.steerAngle;
		
		float dif = Mathf.Abs(wheelSteerAngle - wheelAngle);
		// The fraction moves the wheels controlCar * deltaTime degrees a frame: 3 * 0.02 is 0.06.
		// A zero gap makes it infinite, and LerpAngle clamps it to 1, landing on the target.
		float time = controlCar / dif;
		
		currentAngle = Mathf.LerpAngle(frontLeftWheel.steerAngle, wheelAngle, time * Time.deltaTime);
		
		frontLeftWheel.steerAngle = currentAngle;
		frontRightWheel.steerAngle = currentAngle;
	}
	
	void FixedUpdate(){
		// Any brake or throttle input, even inside the dead zone, sets drag to 0.
		if(v == 0 && brake == 0)
		{
			rigidbody.drag = airResistance;
		}else{
			rigidbody.drag = 0;
		}

		// WheelCollider keeps the last brakeTorque it was given, so both branches write all four
		// wheels every step; without the else, a released brake would keep braking.
		if(brake > 0){ // BRAKE
			frontLeftWheel.brakeTorque = actualBrakeForce;
			frontRightWheel.brakeTorque = actualBrakeForce;
			backLeftWheel.brakeTorque = actualBrakeForce;
			backRightWheel.brakeTorque = actualBrakeForce;
		}else if(brake <=0){
			frontLeftWheel.brakeTorque = 0f;
			frontRightWheel.brakeTorque = 0f;
			backLeftWheel.brakeTorque = 0f;
			backRightWheel.brakeTorque = 0f;
		}
		
		// All four wheels are driven, and a negative torque drives backwards. No throttle, or
		// throttle inside the dead zone, releases the motor.
		if(Mathf.Abs(v) <= InputController.keyboardDeadZone)
		{
			frontLeftWheel.motorTorque = 0;
			frontRightWheel.motorTorque = 0;
			backLeftWheel.motorTorque = 0;
			backRightWheel.motorTorque = 0;
		}
		else if(v != 0){ //Acceleration
			// The same magnitude either way: positive throttle beyond the dead zone drives
			// forwards, negative drives backwards.
			if(v > InputController.keyboardDeadZone){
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
		
	}

	/// <summary>
	/// Draws a 0.1 sphere at the position offset by the center of mass, and a green ray 20 units
	/// long along the direction of travel.
	/// </summary>
	void OnDrawGizmos(){
		Gizmos.DrawSphere(transform.position + rigidbody.centerOfMass, 0.1f);	
		Debug.DrawRay(transform.position, rigidbody.velocity.normalized * 20, Color.green);
	}
	#endregion
	
	#region private variables
	/// <summary>
	/// Written in Update and consumed in FixedUpdate.
	/// </summary>
	int vel;
	float actualAcceleration;
	float actualBrakeForce;
	float wheelAngle;
	float currentAngle;
	float v;
	float h;
	float brake;
	NGUI_SelectInput InputController;
	#endregion
}
