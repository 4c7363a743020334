/*
 * Moves a car with a single rigidbody and no wheel colliders. Update first derives flat velocity,
 * sideways slip, engine force, turn torque and a grip impulse from the current state, then reads
 * the Horizontal and Vertical axes, so each frame's forces use the previous frame's input.
 * FixedUpdate applies the stored forces, while LateUpdate spins and steers the visual wheel
 * transforms and sets the engine sound pitch from speed.
 */
using UnityEngine;

public class PlayerControllerBasic : MonoBehaviour
{
	
	Vector3 accel;
	private float deviceAccelSensitivity = 2f;
	public float throttle;
	Vector3 myRight;
	private float deadZone = 0.001f;
	Vector3 velo;
	Vector3 flatVelo;
	Vector3 relativeVelocity;
	Vector3 dir;
	Vector3 flatDir;
	Vector3 carUp;
	Transform carTransform;
	Rigidbody carRigidbody;
	
	Vector3 engineForce;
	Vector3 turnVec;
	Vector3 imp;
	float rev;
	float actualTurn;
	float carMass;
	public float actualGrip;
	public float horizontal;
	
	public float power = 100.0f;
	public float maxSpeed = 50.0f;
	public float carGrip = 70.0f;
	public float turnSpeed = 3.0f;
	
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;
	
	public Transform LFWheelTransform;
	public Transform RFWheelTransform;
	/// <summary>
	/// Filled by SetUpWheels in the order front-left, back-left, front-right, back-right; all four
	/// spin by the same amount.
	/// </summary>
	Transform[] wheelTransform = new Transform[4];
	
	/// <summary>
	/// Flat speed in m/s above which FixedUpdate applies turn torque and sideways grip.
	/// </summary>
	float maxSpeedToTurn = 0.2f;
	float slideSpeed;
	public float mySpeed;
	
	
	Vector3 carRight;
	Vector3 carFwd;
	Vector3 tempVec;
	Vector3 rotationAmount;
	
	
	
	
	// Use this for initialization
	void Start ()
	{
		Initialize();
	}
	
	/// <summary>
	/// carUp is read only here, so turn torque uses the car's starting up direction; the centre of
	/// mass is set 0.7 below and 0.35 ahead of the origin.
	/// </summary>
	void Initialize()
	{
		carTransform = transform;
		carRigidbody = rigidbody;
		carUp = carTransform.up;
		carMass = rigidbody.mass;
		carFwd = Vector3.forward;
		carRight = Vector3.right;
		SetUpWheels();
		carRigidbody.centerOfMass = new Vector3(0f,-0.7f,0.35f);
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
		CarPhysicsUpdate();
		CheckInput();
	}
	
	void LateUpdate()
	{
		RotateVisualWheels();
		EngineSound();
	}
	
	void SetUpWheels()
	{
		// If any wheel is unassigned, this logs a message and pauses the editor with Debug.Break;
		// the array is filled only when all four are set.
		if (frontLeftWheel == null || frontRightWheel == null || backLeftWheel == null || backRightWheel == null)
		{
			Debug.Log("Wheels missing, drag the wheels in the inspector plis");
			Debug.Break();
		}
		
		
		else 
		{
			wheelTransform[0] = frontLeftWheel;
			wheelTransform[1] = backLeftWheel;
			wheelTransform[2] = frontRightWheel;
			wheelTransform[3] = backRightWheel;	
		}
		
		
	}
	
	void RotateVisualWheels()
	{
		Vector3 transformLF = LFWheelTransform.localEulerAngles;
		// Front visuals turn up to 30 degrees either way, straight from the raw axis and not from
		// the physics turn.
		transformLF.y = horizontal * 30f;
		LFWheelTransform.localEulerAngles = transformLF;
		
		Vector3 transformRF = RFWheelTransform.localEulerAngles;
		transformRF.y = horizontal * 30f;
		RFWheelTransform.localEulerAngles = transformRF;
		
		// Spin in degrees per frame from forward speed: at 10 m/s and a 0.02 s frame, 10 * 1.6 *
		// 0.02 * 57.3 gives about 18.3 degrees about the local x axis.
		rotationAmount = (carRight * (relativeVelocity.z * 1.6f * Time.deltaTime * Mathf.Rad2Deg));
		
		wheelTransform[0].Rotate(rotationAmount);
		wheelTransform[1].Rotate(rotationAmount);
		wheelTransform[2].Rotate(rotationAmount);
		wheelTransform[3].Rotate(rotationAmount);
		
	}
	
	void CheckInput()
	{
		horizontal = Input.GetAxis("Horizontal");
		throttle = Input.GetAxis("Vertical");
	}
	
	void CarPhysicsUpdate()
	{
		myRight = carTransform.right;
		
		velo = carRigidbody.velocity;
		tempVec = new Vector3(velo.x,0,velo.z);
		flatVelo = tempVec;
		dir = transform.TransformDirection(carFwd);
		tempVec = new Vector3(dir.x,0,dir.z);
		flatDir = Vector3.Normalize(tempVec);
		relativeVelocity = carTransform.InverseTransformDirection(flatVelo);
		
		slideSpeed = Vector3.Dot(myRight,flatVelo);
		mySpeed = flatVelo.magnitude;
		
		rev = Mathf.Sign(Vector3.Dot(flatVelo,flatDir));//if we drive backwards, the turn is reversed
		
		//add acceleration but only on the horizontal plane of the wheels
		engineForce = flatDir * power * throttle * carMass;
		
		// Mathf.Sign returns 1 for zero, so rev is -1 only when the car moves against its facing,
		// and only then is steering mirrored.
		actualTurn = horizontal;
		if (rev < 0.1f)
			actualTurn = -actualTurn;
		
		turnVec = carUp * turnSpeed * actualTurn * carMass * 800f;
		// Grip blends from 100 at rest to carGrip at 50 m/s, with t clamped at 1; at 25 m/s and
		// carGrip 70 it is 85.
		actualGrip = Mathf.Lerp(100f, carGrip, mySpeed * 0.02f);
		
		// Points opposite the sideways speed and scales with mass and grip, so it pushes back
		// against lateral sliding.
		imp = myRight * (-slideSpeed * carMass * actualGrip);
		
	}
	
	void SlowVelocity()
	{
		carRigidbody.AddForce(-flatVelo * 0.8f);
	}
	
	void EngineSound()
	{
		// Pitch by speed band: 20 m/s gives 0.8, 35 gives 0.775 and 60 gives 0.81, with a cap of
		// 2.
		audio.pitch = 0.3f + mySpeed * 0.025f;
		if (mySpeed > 49f)
			audio.pitch = 0.15f + mySpeed * 0.011f;
		else if (mySpeed > 40f)
			audio.pitch = 0.2f + mySpeed * 0.013f;
		else if (mySpeed > 30f)
			audio.pitch = 0.25f + mySpeed * 0.015f;
		if (audio.pitch > 2f)
			audio.pitch = 2f;
	}
	
	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime is the fixed step; since engineForce includes mass,
		// full throttle at 0.02 s gives 100 * 0.02 = 2 m/s² of acceleration.
		if (mySpeed < maxSpeed)
			carRigidbody.AddForce(engineForce * Time.deltaTime);
		
		// Below maxSpeedToTurn the early return also skips the grip force, so a nearly stopped car
		// gets no sideways correction.
		if (mySpeed > maxSpeedToTurn)
			carRigidbody.AddTorque(turnVec * Time.deltaTime);
		else if (mySpeed < maxSpeedToTurn)
			return;
		
		
		//sliding effect on the turns
		carRigidbody.AddForce(imp * Time.deltaTime);
		
	}
	
	
}
