using UnityEngine;

/// <summary>
/// Drives the player's kart, of the family of PlayerControllerFinal3 and 4: Update reads the input
/// (NGUI_SelectInput, or the keyboard on PC and in testing) and works out the amounts, FixedUpdate
/// pushes the rigidbody forward and turns it with the steering. It also takes the track effects
/// sent by SendMessage (turbo, oil spin, slow down, grass), counts the waypoints passed, and gives
/// the player's race position.
/// </summary>
public class PlayerControllerFinal1 : MonoBehaviour {

	[Range(1, 300)]
	public float maxSpeed = 100.0f;
	[Range(1, 100)]
	public float acceleration = 100.0f;
	[Range(1, 100)]
	public float brakeForce = 100.0f;
	[HideInInspector]
	public float airResistance = 0.2f;
	public float maxSteerAngle = 20.0f;
	// Degrees of steering per second, in units of maxSteerAngle: 3 reaches full lock in 1/3 s.
	[Range(0.0f, 20.0f)]
	public float controlCar = 3.0f;
	// Distance between the axles; the kart turns like a car, at speed * tan(angle) / wheelBase.
	public float wheelBase = 4.0f;
	public AnimationCurve velSteerCurve = new AnimationCurve(new Keyframe(0, 1.0f), new Keyframe(1, 0.3f));

	// Sonidos del kart (SoundManager y WheelAlignmentBasic los usan)
	public AudioSource engineAS;
	public AudioSource effectsAS;
	public AudioSource slipAS;

	// Puntos de ruta: LapCounter hands them to the AI controller when the player finishes.
	public GameObject waypointContainer;
	public int currentWaypoint = 0;
	public float capturingRange = 20;

	// Efectos (los valores los mandan TurboMode, OilMode, las armas...)
	public float turboBoostForce = 500;
	public float grassMultiplier = 0.8f;
	public int degreesPerSecond = 720;

	#region messages
	public void SetTurboTime(float _time){ turboTime = _time; }
	public void SetTurboMultiplier(float _boost){ turboMultiplier = _boost; }
	public void SetOilTime(float _time){ oilTime = _time; }
	public void SetSlowTime(float _time){ slowTime = _time; }
	public void SetSlowMultiplier(float _mult){ slowMultiplier = _mult; }

	// Both controllers sit on every kart and get these messages; only the enabled one reacts.
	public void SetTurbo(bool _active){
		if(!enabled) return;
		isInTurboMode = _active;
		if(isInTurboMode){
			// The top speed is raised by turboMultiplier until turboTime has passed, and a push
			// that shrinks near the new top speed starts it off (like AICarv3).
			internalTurboTime = Time.time + turboTime;
			rigidbody.AddRelativeForce(0, 0, turboBoostForce * (1 - vel / (maxSpeed * turboMultiplier)), ForceMode.Acceleration);
		}
	}

	public void SetOilMode(bool _active){
		if(!enabled) return;
		if(_active && !isInOilMode){
			// The heading is saved and given back when the spin ends.
			RotationOrig = transform.rotation;
		}else if(!_active && isInOilMode){
			transform.rotation = RotationOrig;
		}
		isInOilMode = _active;
		internalOilTime = Time.time + oilTime;
	}

	public void SetSlowMode(bool _active){
		if(!enabled) return;
		isInSlowMode = _active;
		if(isInSlowMode){
			internalSlowTime = Time.time + slowTime;
			rigidbody.velocity *= slowMultiplier;
		}
	}

	// BrekingGrass: on grass the top speed drops to grassMultiplier, except during a turbo.
	public void SetGrassZoneMode(bool _active){
		if(enabled) isInGrassZone = _active;
	}

	// SlopeDetector: at the end of a slope Y is frozen again once a wheel touches the ground.
	public void ReactivateFreezeYWhenGrounded(){ if(enabled) freezeYWhenGrounded = true; }

	// SlopeDetector sends it to computer karts only; the player's kart has no obstacle detector.
	public void DeactivateObstacleDetector(bool _deactivate){}
	#endregion

	#region public methods
	public bool IsTurboActive(){ return isInTurboMode; }
	public bool IsInOilMode(){ return isInOilMode; }
	public float GetHorizontalAxis(){ return h; }
	public float GetBrake(){ return brake; }

	// Race place of the player's kart (id 0) as the GUIPositioner of the TrackLogic object sorts it.
	public int GetPlayerCarPosition(){
		if(carsPositioner == null){
			carsPositioner = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<GUIPositioner>();
		}
		return carsPositioner.GetPlayerTempPosition();
	}

	// StartLevelMP, new race: every effect ends and the waypoints start again.
	public void ResetPlayerController(){
		isInTurboMode = isInOilMode = isInSlowMode = isInGrassZone = freezeYWhenGrounded = false;
		h = v = brake = currentAngle = 0f;
		currentWaypoint = 0;
		waypoints = null;
	}
	#endregion

	#region stardard unity methods
	/// <summary>
	/// Without an object "NGUI_InputControls" the keyboard is read, as NGUI_SelectInput does on PC.
	/// </summary>
	void Start()
	{
		GameObject inputObject = GameObject.Find("NGUI_InputControls");
		if(inputObject) InputController = inputObject.GetComponent<NGUI_SelectInput>();
		Singleton singleton = Singleton.GetInstance();
		isTesting = singleton != null && singleton.isTesting;
		wheels = GetComponentsInChildren<WheelCollider>();
		topSpeed = maxSpeed;
	}

	void Update()
	{
		// Forward speed in km/h, floored, negative when rolling backwards.
		vel = Mathf.FloorToInt(transform.InverseTransformDirection(rigidbody.velocity).z * 3.6f);

		if(InputController == null || isTesting || InputController.UserInput == NGUI_SelectInput.InputTypes.PC){
			// Igual que NGUI_SelectInput en PC: siempre acelera, y frenar quita el acelerador.
			brake = Input.GetButton("Jump") ? 1 : 0;
			v = brake == 1f ? 0f : 1f;
			h = Input.GetAxis("Horizontal");
		}else{
			h = InputController.GetHorizontal();
			v = InputController.GetVertical();
			brake = InputController.GetBrake();
		}

		// Effects end when their time is up.
		if(isInTurboMode && Time.time >= internalTurboTime) isInTurboMode = false;
		if(isInSlowMode && Time.time >= internalSlowTime) isInSlowMode = false;
		if(isInOilMode){
			if(Time.time >= internalOilTime){
				SetOilMode(false);
			}else{
				// Spins at degreesPerSecond: two full turns in a second by default.
				transform.Rotate(0, degreesPerSecond * Time.deltaTime, 0);
			}
		}

		// Top speed of this moment. With the defaults, a 2x turbo gives 200, grass 80, slow 0.6 60.
		topSpeed = maxSpeed;
		if(isInTurboMode) topSpeed *= turboMultiplier;
		else if(isInGrassZone) topSpeed *= grassMultiplier;
		if(isInSlowMode) topSpeed *= slowMultiplier;

		//acceleration and break force    ACCELERATION (same maths as PlayerControllerFinal3)
		actualAcceleration = 0.0f;
		if(v != 0)
		{
			// 7.784 m/s2 at rest with the defaults, tapering to 0 at the top speed.
			float basicAcceleration = (topSpeed * 0.278f) * acceleration * 0.01f;
			actualAcceleration = basicAcceleration * 0.2f;
			float newAccelerationRatio = basicAcceleration * 0.08f + (((float)vel / topSpeed) * 0.5f);
			actualAcceleration = vel < topSpeed ? actualAcceleration * (1.0f - (vel / topSpeed)) + newAccelerationRatio : 0.0f;
		}

		actualBrakeForce = 0.0f;
		if(brake > 0)
		{
			// Grows with speed; below about -22 km/h it turns negative and pushes forward, capping reverse.
			float basicBrakeForce = (maxSpeed * 0.278f) * brakeForce * 0.01f;
			actualBrakeForce = basicBrakeForce * 0.33f;
			float newBreakForceRatio = basicBrakeForce * 0.08f + (float)vel / maxSpeed;
			actualBrakeForce = vel < maxSpeed ? actualBrakeForce * ((float)vel / maxSpeed) + newBreakForceRatio : actualBrakeForce + newBreakForceRatio;
		}

		// Full lock is 20 degrees at rest and 6 at maxSpeed with the default curve.
		wheelAngle = velSteerCurve.Evaluate(vel / maxSpeed) * maxSteerAngle * h;
		currentAngle = Mathf.MoveTowards(currentAngle, wheelAngle, controlCar * maxSteerAngle * Time.deltaTime);

		// El tono del motor sube con la velocidad: 1 parado, 2 a 150 km/h.
		if(engineAS) engineAS.pitch = 1 + Mathf.Clamp01(Mathf.Abs(vel / 150f));

		UpdateWaypoint();
	}

	void FixedUpdate(){
		// Air resistance when coasting, braking, spinning, or above the top speed (after a turbo,
		// on grass, slowed), so the kart falls back to it.
		rigidbody.drag = (v == 0 || brake > 0 || isInOilMode || vel > topSpeed) ? airResistance : 0f;

		if(freezeYWhenGrounded && IsGrounded()){
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
			freezeYWhenGrounded = false;
		}

		// On oil the kart only spins and slides.
		if(isInOilMode) return;

		// The kart turns like a car on its wheels, and its velocity turns with it (the tyres grip).
		float forwardSpeed = transform.InverseTransformDirection(rigidbody.velocity).z;
		float yaw = forwardSpeed * Mathf.Tan(currentAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * Time.fixedDeltaTime;
		if(yaw != 0){
			transform.Rotate(0, yaw, 0);
			rigidbody.velocity = Quaternion.AngleAxis(yaw, transform.up) * rigidbody.velocity;
		}

		// Braking overrides throttle; at rest it pushes backwards (reverse).
		if(brake > 0){
			rigidbody.AddRelativeForce(0, 0, -actualBrakeForce, ForceMode.Acceleration);
		}else if(v > 0){
			rigidbody.AddRelativeForce(0.0f, 0.0f, actualAcceleration, ForceMode.Acceleration);
		}
	}
	#endregion

	#region private methods
	bool IsGrounded(){
		foreach(WheelCollider wheel in wheels) if(wheel.isGrounded) return true;
		return false;
	}

	// Como AICarv3: every Transform under the container except the container itself, in order.
	void GetWaypoints(){
		Transform[] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();
		waypoints = new Transform[potentialWaypoints.Length - 1];
		int i = 0;
		foreach(Transform waypoint in potentialWaypoints){
			if(waypoint != waypointContainer.transform){
				waypoints[i++] = waypoint;
			}
		}
	}

	// A waypoint counts as passed within capturingRange, or once the kart is nearer to the next
	// one than the waypoint itself is. Distances are flat (y ignored); the count wraps each lap.
	void UpdateWaypoint(){
		if(waypoints == null){
			if(waypointContainer == null) return;
			GetWaypoints();
		}
		if(waypoints.Length == 0) return;
		currentWaypoint = currentWaypoint % waypoints.Length;

		Vector3 target = waypoints[currentWaypoint].position;
		Vector3 next = waypoints[(currentWaypoint + 1) % waypoints.Length].position;
		if(FlatDistance(transform.position, target) < capturingRange || FlatDistance(transform.position, next) < FlatDistance(target, next)){
			currentWaypoint = (currentWaypoint + 1) % waypoints.Length;
		}
	}

	float FlatDistance(Vector3 a, Vector3 b){
		a.y = b.y;
		return Vector3.Distance(a, b);
	}
	#endregion

	#region private variables
	int vel;
	float topSpeed;
	float actualAcceleration;
	float actualBrakeForce;
	float wheelAngle;
	float currentAngle;
	float v;
	float h;
	float brake;
	NGUI_SelectInput InputController;
	GUIPositioner carsPositioner;
	WheelCollider[] wheels = new WheelCollider[0];
	Transform[] waypoints;
	bool isTesting;

	float turboTime = 2;
	float turboMultiplier = 1.2f;
	float oilTime = 1;
	float slowTime = 2;
	float slowMultiplier = 0.6f;
	bool isInTurboMode;
	bool isInOilMode;
	bool isInSlowMode;
	bool isInGrassZone;
	bool freezeYWhenGrounded;
	float internalTurboTime;
	float internalOilTime;
	float internalSlowTime;
	Quaternion RotationOrig;
	#endregion
}
