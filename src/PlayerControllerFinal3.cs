/*
 * Drives a four-wheeled rigidbody by pushing it with forces, reading throttle, steering and brake
 * from an NGUI_SelectInput found in the scene. Start applies the inspector's wheel and suspension
 * settings to the four WheelColliders, and it needs centerOfMass and the input object to exist.
 * Each Update samples the input and the forward speed in km/h, works out acceleration and brake
 * amounts, and eases the front wheels toward a speed-scaled steer angle. FixedUpdate then turns
 * those stored values into relative forces and drag. The wheels here only steer and carry
 * suspension; no motor or brake torque is set on them.
 */
using UnityEngine;

public class PlayerControllerFinal3 : MonoBehaviour {
	
	/// <summary>
	/// In km/h, the same unit as vel. It is also the speed at which acceleration cuts out, and the
	/// scale for the steering curve's input.
	/// </summary>
	[Range(1, 300)]
	public float maxSpeed = 100.0f;
	[Range(1, 100)]
	public float acceleration = 100.0f;
	[Range(1, 100)]
	public float brakeForce = 100.0f;
	/// <summary>
	/// Rigidbody drag used while coasting and while braking forwards; it is still serialized though
	/// hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public float airResistance = 0.2f;
	public float maxSteerAngle = 20.0f;
	/// <summary>
	/// Steering speed; see how Update divides it by the remaining angle.
	/// </summary>
	[Range(0.0f, 20.0f)]
	public float controlCar = 3.0f;
	/// <summary>
	/// Required: Start dereferences it, and its localPosition becomes the rigidbody's center of
	/// mass.
	/// </summary>
	public Transform centerOfMass = null;
	/// <summary>
	/// Maps vel / maxSpeed to a steering multiplier. By default full lock at rest falls to 0.3 of
	/// maxSteerAngle at maxSpeed, which is 20 down to 6 degrees.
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
	/// Suspension settings shared by all four wheels.
	/// </summary>
	[System.Serializable]
	public class suspensionOption
	{
		
		[Range(0.01f, 3.0f)]
		public float suspensionDistance = 0.2f;
		[Range(1, 50000)]
		public int suspensionSpring = 20000;
		[Range(0, 1000)]
		public int springDamper = 50;
		
	}
	
	/// <summary>
	/// Forward and sideways friction curves for the front pair of wheels.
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
	/// Same layout, applied to the rear pair.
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
	/// Copies the inspector settings onto all four WheelColliders: the same radius, mass and
	/// suspension on every wheel, the front curves on the front pair and the rear curves on the
	/// rear pair. Called from Start, and every frame when updateWheelsAllways is set.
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
		
		// JointSpring and WheelFrictionCurve are structs, so the front wheels already hold their
		// own copies, and reusing f and f1 for the rear leaves them unchanged.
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
		// Throws if no object of that name with an NGUI_SelectInput exists; Update and FixedUpdate
		// read it every frame.
		InputController = GameObject.Find("NGUI_InputControls").GetComponent<NGUI_SelectInput>();

		UpdateWheelColliderData();
	}

	/// <summary>
	/// Lets inspector changes to the wheel settings take effect while playing.
	/// </summary>
	public bool updateWheelsAllways = false;

	void Update()
	{
		if(updateWheelsAllways) UpdateWheelColliderData();

		// Signed forward speed in km/h, floored toward negative infinity: 10 m/s gives 36, and
		// -0.5 m/s gives -2.
		vel = Mathf.FloorToInt(transform.InverseTransformDirection(rigidbody.velocity).z * 3.6f);

		// Inputs are kept in fields because FixedUpdate acts on the values from the latest Update.
		h = InputController.GetHorizontal();
		v = InputController.GetVertical();
		brake = InputController.GetBrake();

		//acceleration and break force    ACCELERATION
		actualAcceleration = 0.0f;
		// maxSpeed * 0.278 is maxSpeed in m/s, so with maxSpeed and acceleration both at 100 the
		// base is 27.8.
		if(v!=0)
		{
			//BASIC acceleration 
			float basicAcceleration = (maxSpeed * 0.278f) * acceleration * 0.01f;
			actualAcceleration = basicAcceleration*0.2f;
			float newAccelerationRatio = basicAcceleration * 0.08f + (((float)vel / maxSpeed) * 0.5f);
			// Tapers off as the speed, forwards or in reverse, nears maxSpeed and is 0 from maxSpeed
			// up. With the defaults, at vel 0 it is 5.56 * 1 + 2.224 = 7.784, and at vel 50 it is
			// 5.56 * 0.5 + 2.474 = 5.254.
			actualAcceleration = Mathf.Abs(vel) < maxSpeed ? actualAcceleration * (1.0f - ((Mathf.Abs(vel) / maxSpeed))) + newAccelerationRatio : 0.0f;
		}
		
		// Stays 0 unless brake is positive.
		actualBrakeForce = 0.0f;
		if(brake > 0)
		{
			float basicBrakeForce = (maxSpeed * 0.278f) * brakeForce * 0.01f;
			actualBrakeForce = basicBrakeForce*0.33f;
			float newBreakForceRatio = basicBrakeForce * 0.08f + (float)vel / maxSpeed;
			// Grows with speed and keeps growing from maxSpeed up. With the defaults, vel 50 gives
			// 9.174 * 0.5 + 2.724 = 7.311, vel 100 gives 9.174 + 3.224 = 12.398, while vel 0 gives
			// only 2.224.
			actualBrakeForce = vel < maxSpeed ? actualBrakeForce * ((float)vel / maxSpeed) + newBreakForceRatio : actualBrakeForce + newBreakForceRatio;
		}

		// vel / maxSpeed is a float division because maxSpeed is a float. h scales the result, so
		// h of -0.5 at rest gives -10 degrees with the defaults.
		wheelAngle = velSteerCurve.Evaluate(vel / maxSpeed) * maxSteerAngle * h;
		// Only the left wheel is read, since both front wheels are always set to the same angle.
		float wheelSteerAngle = frontLeftWheel.steerAngle;
		
		float dif = Mathf.Abs(wheelSteerAngle - wheelAngle);
		// time * deltaTime is the fraction of the remaining gap that LerpAngle covers, so the
		// wheels turn at controlCar degrees per second. At 3 with deltaTime 0.02 they move 0.06
		// degrees a frame. Once the gap is no more than controlCar * deltaTime, LerpAngle clamps
		// the fraction to 1 and lands on the target.
		float time = controlCar / dif;
		
		currentAngle = Mathf.LerpAngle(frontLeftWheel.steerAngle, wheelAngle, time * Time.deltaTime);
		
		frontLeftWheel.steerAngle = currentAngle;
		frontRightWheel.steerAngle = currentAngle;
	}
	
	/// <summary>
	/// Turns the amounts from Update into accelerations along the car's local z axis.
	/// ForceMode.Acceleration ignores mass, so 7.784 adds 7.784 m/s² whatever the car weighs.
	/// </summary>
	void FixedUpdate(){
		// Coasting: only air resistance slows the car.
		if(brake == 0 && v == 0){
			rigidbody.drag = airResistance;
		}

		if(brake > 0){
			rigidbody.drag = airResistance;

			// Moving forwards, drag and the backward push both slow the car. At a standstill or in
			// reverse, drag is removed and the same backward push speeds it up in reverse.
			if(vel>0){
				rigidbody.AddRelativeForce(0, 0, -actualBrakeForce, ForceMode.Acceleration);
			}else{
				rigidbody.drag = 0;
				rigidbody.AddRelativeForce(0, 0, -actualBrakeForce, ForceMode.Acceleration);
			}
			// Braking overrides throttle for this step.
			return;
		}

		if(v != 0)
		{
			// Any throttle, even inside the dead zone, removes drag.
			if(rigidbody.drag > 0)
			{
				rigidbody.drag = 0;
			}

			// Throttle within ±keyboardDeadZone applies no force.
			if (v > InputController.keyboardDeadZone) {
				rigidbody.AddRelativeForce(0.0f, 0.0f, actualAcceleration, ForceMode.Acceleration);
			}
			else if (v < -InputController.keyboardDeadZone) {
				rigidbody.AddRelativeForce(0.0f, 0.0f, -actualAcceleration, ForceMode.Acceleration);
			}
		}

	}
	
	/// <summary>
	/// Draws a 0.1 sphere at the position offset by the center of mass, and a 20-unit green ray
	/// along the velocity direction.
	/// </summary>
	void OnDrawGizmos(){
		Gizmos.DrawSphere(transform.position + rigidbody.centerOfMass, 0.1f);	
		Debug.DrawRay(transform.position, rigidbody.velocity.normalized * 20, Color.green);
	}
	#endregion

	#region private variables
	/// <summary>
	/// Written in Update and read in FixedUpdate.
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
