using UnityEngine;

/// <summary>
/// Drives a computer kart. Each frame it follows waypoints, and its raycast sensors can override
/// steering to dodge karts, avoid oil or head for turbo pads. Its top speed also tracks the gap to
/// the player's race position. Race karts, whose speed StartLevel sets, hold that speed instead (times
/// multPursuitSpeed behind the player) and take the turbo, oil, slow, grass and slope messages.
/// </summary>
public class AICarv3 : MonoBehaviour {
	#region Global Variables
	// Whellcollider Curve Options
	[System.Serializable]
	public class fwdWhellcurveOption{
		public float fwdExtremumSlip = 1f;
		public float fwdExtremumValue = 20000f;
		public float fwdAsymptoteSlip = 2f;
		public float fwdAsymptoteValue = 10000f;
		[Range(0.01f,1000f)]
		public float fwdStiffness = 1f;
		public float sideExtremumSlip = 1f;
		public float sideExtremumValue = 20000f;
		public float sideAsymptoteSlip = 2f;
		public float sideAsymptoteValue = 10000f;
		[Range(0.01f,2000f)]
		public float sideStiffness = 1f;
	}
	
	[System.Serializable]
	public class backWhellcurveOption{
		public float fwdExtremumSlip = 1f;
		public float fwdExtremumValue = 20000f;
		public float fwdAsymptoteSlip = 2f;
		public float fwdAsymptoteValue = 10000f;
		[Range(0.01f,1000f)]
		public float fwdStiffness = 1f;
		public float sideExtremumSlip = 1f;
		public float sideExtremumValue = 20000f;
		public float sideAsymptoteSlip = 2f;
		public float sideAsymptoteValue = 10000f;
		[Range(0.01f,2000f)]
		public float sideStiffness = 1f;
	}

	public fwdWhellcurveOption fwdWheelcurveOptions = new fwdWhellcurveOption();
	public backWhellcurveOption backWheelcurveOptions = new backWhellcurveOption();
	
	// Posicion del coche
	private int IACarPosition	= 8;
	private int PlayerPosition	= 8;

	// Velocidad, aceleracion y centro de masa
	public Vector3 centerOfMass = Vector3.zero;
	[Range(1, 300)]
	public float maxSpeed = 100;				// Velocidad del coche
	[Range(1, 100)]
	public float acceleration = 100;			// Aceleración del coche
	private float actualAcceleration;			// Aceleración actual del vehículo
	private float motorForce;
	
	// Ruedas
	public float maxSteerAngle = 30;
	private float steerAngle;
	public WheelCollider frontLeftWheel;
	public WheelCollider frontRightWheel;
	public WheelCollider backLeftWheel;
	public WheelCollider backRightWheel;
	
	// Puntos de ruta
	public float capturingRange = 20;
	public GameObject waypointContainer;
	private Transform[] waypoints;
	public int currentWaypoint;
	
	// Sensores y comunicación con ellos
	float turboBoostForce = 500;
	float turboTime = 2;
	float turboMultiplier = 1.2f;
	float oilTime = 1;
	public Vector3 sensorsCenterPosition = Vector3.zero;
	public Transform sensorCenter;
	public Transform sensorLeft;
	public Transform sensorRight;
	public Transform sensorCenterLeft;
	public Transform sensorCenterRight;
	public float maxDistanceSensors = 10f;
	public float maxDistanceCenterSensors = 28f;
	private RaycastHit hitCenter;
	private RaycastHit hitLeft;
	private RaycastHit hitRight;
	private RaycastHit hitCenterLeft;
	private RaycastHit hitCenterRight;
	private bool hittedCenter;
	private bool hittedLeft;
	private bool hittedRight;
	private bool hittedCenterLeft;
	private bool hittedCenterRight;
	private float distanceSensors;
	private float distanceCenterSensors;
	
	//Velocidad
	private int velocity;
	
	//Nombre del coche
	public string nombre = "IA";
	
	// Se añadió para corregir bug en rotación de ruedas al poner físixca en interpolación
	public bool updateWheelsAllways;
	
	private GUIPositioner carsPositioner;
	
	// Enum para la dirección
	public enum Sense {Right, Left};
	private int senseInt = 1;

	private int degreesPerSecond = 720;
	
	// Variables para el ataque Oil y Turbo
	public float oilChance = 0.3f;
	private float internalOilChance = 2f;
	public float maxOilTurn = 0.23f;
	public float OilTime = 0.25f;
	public float turboChance = 0.3f;
	private float internalTurboChance = 2f;
	public float maxTurboTurn = 0.28f;
	public float TurboTime = 0.25f;
	
	private bool isStopCarMode;
	
	private bool canGoTowaypoint = true;
	
	private bool isInGrassZone;
	
	private float maxSpeedOrig;
	
	private float accelerationOrig;
	
	private float maxSpeedTarget;
	
	private float accelerationTarget;
	
	private bool isInTurboMode;
	
	private float internalTurboTime;
	
	private bool isInOilMode;
	
	private Sense sense;
	
	private float internalOilTime;
	
	private bool isInInmunityMode;
	
	private float internalIAOilTime = 0;
	
	private Quaternion RotationOrig;
	
	private float internalIATurboTime = 0;
	
	private float DestAngle;	
	
	// Karts de carrera: StartLevel y AIManager ponen speed (km/h). Con speed 0 el kart conduce como arriba.
	public float speed;
	public float multPursuitSpeed = 1;
	public float waypointFollower = 5;
	public float deactivateTimeSensors;
	public AudioSource engineAS;
	public AudioSource effectsAS;
	public AudioSource slipAS;
	private float slowTime = 2;
	private float slowMultiplier = 0.6f;
	private float internalSlowTime;
	private float internalSensorsTime;
	private bool isObstacleDetectorOff;
	#endregion
	
	#region IA Functions
	
	//Metodo para setear valores de los Whellcolliders en caso que IA tenga efecto de Oil
	void SetOilWheelColliderData(){
		// Default friction curves are all zero, so every wheel loses grip while the oil effect
		// lasts.
		WheelFrictionCurve fwdExtremeWheelFrictionCurve = new WheelFrictionCurve();
		WheelFrictionCurve ExtremeWheelFrictionCurve = new WheelFrictionCurve();
		
		frontLeftWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		frontLeftWheel.sidewaysFriction = ExtremeWheelFrictionCurve;
		frontRightWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		frontRightWheel.sidewaysFriction = ExtremeWheelFrictionCurve;
		backLeftWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		backLeftWheel.sidewaysFriction = ExtremeWheelFrictionCurve;
		backRightWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		backRightWheel.sidewaysFriction = ExtremeWheelFrictionCurve;	
		
	}
	
	//Metodo para actualizar valores de los Whellcolliders en caso que IA no tenga efecto de Oil
	void UpdateWheelColliderData(){
		// WheelFrictionCurve is a struct, so the front wheels keep their own copies when these
		// locals are reused for the rear set.
		WheelFrictionCurve fwdExtremeWheelFrictionCurve = new WheelFrictionCurve();
		fwdExtremeWheelFrictionCurve.extremumSlip = fwdWheelcurveOptions.fwdExtremumSlip;
		fwdExtremeWheelFrictionCurve.extremumValue = fwdWheelcurveOptions.fwdExtremumValue;
		fwdExtremeWheelFrictionCurve.asymptoteSlip = fwdWheelcurveOptions.fwdAsymptoteSlip;
		fwdExtremeWheelFrictionCurve.asymptoteValue = fwdWheelcurveOptions.fwdAsymptoteValue;
		fwdExtremeWheelFrictionCurve.stiffness = fwdWheelcurveOptions.fwdStiffness;
		
		WheelFrictionCurve ExtremeWheelFrictionCurve = new WheelFrictionCurve();
		ExtremeWheelFrictionCurve.extremumSlip = fwdWheelcurveOptions.sideExtremumSlip;
		ExtremeWheelFrictionCurve.extremumValue = fwdWheelcurveOptions.sideExtremumValue;
		ExtremeWheelFrictionCurve.asymptoteSlip = fwdWheelcurveOptions.sideAsymptoteSlip;
		ExtremeWheelFrictionCurve.asymptoteValue = fwdWheelcurveOptions.sideAsymptoteValue;
		ExtremeWheelFrictionCurve.stiffness = fwdWheelcurveOptions.sideStiffness;
		
		frontLeftWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		frontLeftWheel.sidewaysFriction = ExtremeWheelFrictionCurve;
		frontRightWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		frontRightWheel.sidewaysFriction = ExtremeWheelFrictionCurve;
		
		fwdExtremeWheelFrictionCurve.extremumSlip = backWheelcurveOptions.fwdExtremumSlip;
		fwdExtremeWheelFrictionCurve.extremumValue = backWheelcurveOptions.fwdExtremumValue;
		fwdExtremeWheelFrictionCurve.asymptoteSlip = backWheelcurveOptions.fwdAsymptoteSlip;
		fwdExtremeWheelFrictionCurve.asymptoteValue = backWheelcurveOptions.fwdAsymptoteValue;
		fwdExtremeWheelFrictionCurve.stiffness = backWheelcurveOptions.fwdStiffness;
		
		ExtremeWheelFrictionCurve.extremumSlip = backWheelcurveOptions.sideExtremumSlip;
		ExtremeWheelFrictionCurve.extremumValue = backWheelcurveOptions.sideExtremumValue;
		ExtremeWheelFrictionCurve.asymptoteSlip = backWheelcurveOptions.sideAsymptoteSlip;
		ExtremeWheelFrictionCurve.asymptoteValue = backWheelcurveOptions.sideAsymptoteValue;
		ExtremeWheelFrictionCurve.stiffness = backWheelcurveOptions.sideStiffness;
		
		backLeftWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		backLeftWheel.sidewaysFriction = ExtremeWheelFrictionCurve;
		backRightWheel.forwardFriction = fwdExtremeWheelFrictionCurve;
		backRightWheel.sidewaysFriction = ExtremeWheelFrictionCurve;
		
	}
	
	//Metodo llamado por los diversos obstaculos (GrasZone) para activar el debuf del pasto 
	public void SetGrassZoneModeIA(bool _active){
		// Grass is ignored during turbo so the slowdown never cuts into a boost.
		if(!enabled){
			return;
		}
		
		if(isInTurboMode){
			return;
		}
		
		isInGrassZone = _active;
		
		if(isInGrassZone){
			// Speed and acceleration drop to 80%: a maxSpeedOrig of 100 gives 80. Both are restored
			// when leaving the zone.
			maxSpeed = maxSpeedTarget = maxSpeedOrig * 0.8f;
			acceleration = accelerationTarget = accelerationOrig * 0.8f;
		}else{			
			//RESET Parameters
			maxSpeed = maxSpeedOrig;
			acceleration = accelerationOrig;
			
			maxSpeedTarget = maxSpeedOrig;
			accelerationTarget = accelerationOrig;
		}
	}
	
	// Metodo llamado para activar el modo Turbo
	public void SetTurboIA(bool _active){
		if(!enabled){
			return;
		}
		
		isInTurboMode = _active;
		
		if(isInTurboMode){
			// The boost ends turboTime seconds from now, 2 by default. Update ends it once
			// Time.time passes this.
			internalTurboTime = turboTime + Time.time;
			
			maxSpeed = maxSpeedOrig * turboMultiplier;
			// The push shrinks as the kart nears the new cap. At 60 km/h with a cap of 100×1.2 =
			// 120, the force is 500×0.5 = 250. At or above the cap there is none.
			rigidbody.AddRelativeForce (0, 0, turboBoostForce * Mathf.Max(0, 1 - velocity / maxSpeed),ForceMode.Acceleration);
		}else{
			internalTurboTime = Time.deltaTime;
			maxSpeed = maxSpeedOrig;
		}
	}
	
	public void SetTurboTimeIA(float _time){
		turboTime = _time;
	}
	
	public void SetTurboMultiplierIA(float _boost){
		turboMultiplier = _boost;
	}
	
	// Metodo llamado para activar el modo Oil
	public void SetOilModeIA(bool _active){
		if(!enabled){
			return;
		}
		
		isInOilMode = _active;

		// Parameters Control
		if(isInOilMode){
			// The spin runs for oilTime seconds. At 720 degrees per second, a 1 second spin is two
			// full turns.
			internalOilTime = Time.time + oilTime;
			SetOilWheelColliderData();
			// The heading is saved here and restored when the effect ends, so the spin leaves the
			// kart facing its old direction.
			RotationOrig = transform.rotation;
		}else{
			internalOilTime = 0;
			UpdateWheelColliderData();
			transform.rotation = RotationOrig;
		}
		
	}//End SetOilMode
	
	public void SetOilTimeIA(float _time){
		oilTime = _time;
	}
	
	public void StopCarIA(){
		isStopCarMode = true;

		// Reverse force is only applied above 100 km/h, and grows with the gap to the cap. Stop mode
		// also freezes the position lookups in Update.
		if(velocity > 100)
		rigidbody.AddRelativeForce (0, 0, -turboBoostForce * Mathf.Abs(1 - velocity / maxSpeed),ForceMode.Acceleration);
		
	}
	
	//Metodo de uso externo para obtener la posisción del Colisionador
	public int GetIACarPosition(){
		return IACarPosition;
	}
	
	//Metodo de uso externo para obtener la posison del player
	public int GetPlayerCarPosition(){
		return PlayerPosition;
	}
	
	public bool IsTurboActive(){
		return isInTurboMode;
	}
	
	public float GetHorizontalAxis(){
		return steerAngle;
	}
	
	// Mensajes que reciben todos los karts (SendMessage); como en los metodos IA, solo reacciona si esta activo
	public void SetTurbo(bool _active){
		SetTurboIA(_active);
	}
	
	public void SetTurboTime(float _time){
		SetTurboTimeIA(_time);
	}
	
	public void SetTurboMultiplier(float _boost){
		SetTurboMultiplierIA(_boost);
	}
	
	public void SetOilMode(bool _active){
		SetOilModeIA(_active);
	}
	
	public void SetOilTime(float _time){
		SetOilTimeIA(_time);
	}
	
	public void SetGrassZoneMode(bool _active){
		SetGrassZoneModeIA(_active);
	}
	
	public void SetSlowMode(bool _active){
		if(enabled){
			internalSlowTime = _active ? Time.time + slowTime : 0;
		}
	}
	
	public void SetSlowTime(float _time){
		slowTime = _time;
	}
	
	public void SetSlowMultiplier(float _multiplier){
		slowMultiplier = _multiplier;
	}
	
	public void DeactivateObstacleDetector(bool _deactivate){
		isObstacleDetectorOff = _deactivate;
	}
	
	// Sin comprobar el suelo: el kart vuelve a fijar Y en cuanto acaba la rampa.
	public void ReactivateFreezeYWhenGrounded(){
		if(enabled){
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
		}
	}
	
	void UpdateCarEnginePitch(){
		float pitch;
		float enginePitch;
		// velocity is in whole km/h. Pitch runs from 1 to 2 and saturates at 150 km/h in either
		// direction, so 75 km/h gives 1.5.
		pitch = Mathf.Clamp01(Mathf.Abs(velocity / 150f));
		enginePitch = 0f;
		GetComponent<AudioSource>().pitch = 1+ (pitch + enginePitch);
	}
	
	#endregion
	
	#region Unity Functions
	void Start(){
		if(rigidbody.centerOfMass != centerOfMass){
			rigidbody.centerOfMass = centerOfMass;
		}
		
		// A GUIPositioner on an object tagged TrackLogic must exist before this kart starts.
		carsPositioner = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<GUIPositioner>();
		
		GetWaypoints();
		
		// Base speed for rubber-banding, turbo and grass. It is captured once, so later edits to
		// maxSpeed in the inspector do not change it.
		maxSpeedOrig = maxSpeed;
		accelerationOrig = acceleration;
		internalSensorsTime = Time.time + deactivateTimeSensors;
	}
	
	void Update(){
		// IA Controller
		if(!isStopCarMode){
			// Positions stop updating in stop mode, so the speed adjustment below keeps using the
			// last positions.
			IACarPosition = carsPositioner.GetTempPosition(GetComponent<PlayerPositioner>());
			PlayerPosition = carsPositioner.GetPlayerTempPosition();
		}
		
		// Actualiza velocidad del carro comparándolo si puede aventajar al jugador
		if(IACarPosition > PlayerPosition){
			// The cap is 20 below base for each place of gap, and never below 1. With base 100, kart
			// 5th and player 3rd, the cap is 60; with kart 2nd and player 5th, it is 100 + 20×(−3) =
			// 40; five or more places apart, it is 1. Equal positions leave maxSpeed as it was. This
			// runs every frame and overwrites any turbo cap while the positions differ.
			maxSpeed = Mathf.Max(maxSpeedOrig - 20*(IACarPosition - PlayerPosition), 1);
		}else if(IACarPosition < PlayerPosition){
			maxSpeed = Mathf.Max(maxSpeedOrig + 20*(IACarPosition - PlayerPosition), 1);
		}
		
		// Metodo necesario para que el AI vuelva a la normalidad despues del Boost
		if (isInTurboMode && Time.time >= internalTurboTime){
			SetTurboIA(false);
		}
		
		// Metodo necesario para que el AI se este girando durante OilTime, iniciando para que al terminar 
		// normalize su camara
		if ( (isInOilMode && (Time.time >= internalOilTime) ) ) {
			// Ends the spin and restores the saved rotation.
			SetOilModeIA(false);
		} else if ( isInOilMode && (Time.time < internalOilTime) ) {
				if(sense == Sense.Left){
					senseInt = -1;
				}
			// Turns at degreesPerSecond, 720 by default, to the right unless sense is Left.
			Vector3 tempAngle = transform.localEulerAngles;
			tempAngle.y += degreesPerSecond * senseInt * Time.deltaTime;
			transform.localEulerAngles = tempAngle;
			
		}
		
		// Metodo para normalisar las variables por Script
		if(Time.time > internalIAOilTime || isInOilMode){
			// 2 marks the chance as not yet rolled, since rolls lie in 0..1. Outside an active
			// avoidance window this runs every frame, so a failed roll is tried again next frame.
			internalOilChance = 2f;
			internalIAOilTime = 0;
		}
		
		if(Time.time > internalIATurboTime || isInTurboMode){
			internalTurboChance = 2f;
			internalIATurboTime = 0;
		}
		
		// The center of mass is re-applied here so inspector changes take effect at runtime.
		if(rigidbody.centerOfMass != centerOfMass){
			rigidbody.centerOfMass = centerOfMass;
		}
		
		// Not while on oil, whose curves have no grip until SetOilModeIA restores them.
		if(updateWheelsAllways && !isInOilMode){
			UpdateWheelColliderData();	
		}
		
		// Pitch uses the previous frame's velocity, which is refreshed after this call.
		UpdateCarEnginePitch();
		
		// Almacena velocidad actual del vehículo
		velocity = Mathf.FloorToInt(transform.InverseTransformDirection(rigidbody.velocity).z * 3.6f);
		
		// Metodos para administrar los sensores, la rotación del coche	
		CalculateDistanceSensors();
		RayCastSensors();
		// The order matters. This step resets canGoTowaypoint. The oil and turbo steps then return
		// early once an earlier step has taken over steering, and waypoint steering runs only if
		// none did.
		if(!isObstacleDetectorOff && Time.time >= internalSensorsTime){
			AvoidOtherVehicles();
		}else{
			canGoTowaypoint = true;
		}
		AvoidOilSpots();
		GetTurboSpots();
		if(canGoTowaypoint){
			NavigateTowardsWaypoint();
		}
		
		
	}// End update
	
	void FixedUpdate(){
		// Karts de carrera: van hacia donde miran a la velocidad pedida (en un segundo), sin depender del suelo.
		if(speed > 0 && !isInOilMode){
			float targetSpeed = speed;
			if(IACarPosition > PlayerPosition){
				targetSpeed *= multPursuitSpeed;
			}
			if(isInTurboMode){
				targetSpeed *= turboMultiplier;
			}else if(isInGrassZone){
				targetSpeed *= 0.8f;
			}
			if(Time.time < internalSlowTime){
				targetSpeed *= slowMultiplier;
			}
			Vector3 localVelocity = transform.InverseTransformDirection(rigidbody.velocity);
			localVelocity.x = 0;
			localVelocity.z = Mathf.MoveTowards(localVelocity.z, targetSpeed / 3.6f, targetSpeed / 3.6f * Time.deltaTime);
			rigidbody.velocity = transform.TransformDirection(localVelocity);
			// Las ruedas vuelven al frente: tras el aceite seguirían giradas y el kart giraria con ellas.
			frontLeftWheel.transform.localEulerAngles = Vector3.zero;
			frontRightWheel.transform.localEulerAngles = Vector3.zero;
			return;
		}
		
		// Aplica la fuerza motora
		motorForce = Mathf.Clamp(-(2*velocity^2)+maxSpeed, -maxSpeed, maxSpeed);
			
		// Motor force is clamped to plus or minus maxSpeed.
		if(!isStopCarMode){
			rigidbody.AddRelativeForce(0, 0, motorForce);
		} else if(velocity > 0){
			// Stop-mode braking example: at 50 km/h with a cap of 100, the force is −(50×0.5)×10 =
			// −250; above the cap it still brakes, −(150×0.5)×10 = −750 at 150 km/h.
			rigidbody.AddRelativeForce(0, 0, -(velocity * Mathf.Abs(1 - velocity / maxSpeed)) * 10);
		}

		// Aplica un ángulo de viraje a las ruedas
		float runtimeMaxSteerAngle = maxSteerAngle;
			
		// Duplica ángulo de viraje cuándo se está a baja velocidad (estilo arcade)
		if(Mathf.Abs(velocity) < 10){
			// Below 10 km/h the visual steer limit doubles, for example from 30 to 60 degrees.
			runtimeMaxSteerAngle *= 2;
		}
		
		// Rotación de las llantas.
		frontLeftWheel.transform.localEulerAngles = new Vector3(0,steerAngle * runtimeMaxSteerAngle,0);
		frontRightWheel.transform.localEulerAngles = new Vector3(0,steerAngle * runtimeMaxSteerAngle,0);
		
		#endregion
		
	} // End FixedUpdate
	
	#region Waypoints functions
	void OnDrawGizmos(){
		Gizmos.DrawSphere(transform.position + rigidbody.centerOfMass,0.1f);
	}// End OnDrawGizmos()
	
	void OnGUI(){
		GUI.Label(new Rect(10, Screen.height - 20, 100, 100), currentWaypoint + "/" + waypoints.Length);
	}// End OnGUI()
	
	// Función que inicializa los puntos de ruta
	void GetWaypoints(){
		Transform[] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren includes the container itself, hence the minus one. At least one
		// child is needed, or the waypoint lookups below go out of range.
		waypoints = new Transform[potentialWaypoints.Length - 1];
		int i = 0;
		foreach(Transform waypoint in potentialWaypoints){
			if(waypoint != waypointContainer.transform){
				waypoints[i++] = waypoint;
			}
		}	
	}// End GetWaypoints()
	
	// Función para el manejo del viraje del vehiculo y desplazamiento por los puntos de ruta
	void NavigateTowardsWaypoint(){
		// The waypoint is flattened to the kart's height, so both steering and the capture
		// distance are measured in the horizontal plane.
		Vector3 relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z));
		// This is the sine of the bearing, in −1..1. A waypoint at local (10, 0, 10) gives
		// 10/14.14 ≈ 0.71.
		steerAngle = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
		if(speed > 0 && !isInOilMode){
			// Karts de carrera: giran hacia el punto de ruta a razon de waypointFollower por segundo (en aceite, el trompo manda).
			transform.Rotate(0, Mathf.Atan2(relativeWaypointPosition.x, relativeWaypointPosition.z) * Mathf.Rad2Deg * Mathf.Clamp01(waypointFollower * Time.deltaTime), 0);
		}else{
			transform.Rotate(new Vector3( 0, steerAngle, 0 ));
		}
		
		// The kart moves on to the next waypoint within capturingRange (20 by default) and wraps
		// to 0 for the next lap.
		if(relativeWaypointPosition.magnitude < capturingRange){
			currentWaypoint++;
			if(currentWaypoint >= waypoints.Length){
				currentWaypoint = 0;
			}
		}
	}// End NavigateTowardsWaypoint()
	
	// Función llamada para ajustar la distancia de los sensores en base a la velocidad del vehículo
	void CalculateDistanceSensors(){
		// Ray length grows with speed. With limits 10 and 28 at 50 km/h, the side rays are 5 and
		// the center rays are (50/28)×5 ≈ 8.9. At 100 km/h the center rays hit the cap of 28. Slow
		// or reversing karts get length 1.
		float distance = (float)velocity / maxDistanceSensors;
		distanceSensors = Mathf.Clamp(distance, 1, maxDistanceSensors);
		
		distanceCenterSensors = Mathf.Clamp(((float)velocity / maxDistanceCenterSensors) * distance, 1, maxDistanceCenterSensors);
	}// End CalculateDistanceSensors
	
	// Manejo de los rayos de los sensores
	void RayCastSensors(){
		Vector3 pos = transform.position;
		// Rays start from the kart center at the sensors' height plus sensorsCenterPosition, and
		// each points out through its sensor transform.
		pos.y = sensorLeft.position.y;
		
		// Center 
		Vector3 sensorCenterDirection = (sensorCenter.position - (pos + sensorsCenterPosition)).normalized;
		Debug.DrawRay(sensorCenter.position, sensorCenterDirection * distanceCenterSensors, Color.magenta);
		hittedCenter = false;
		
		// The center ray is allowed twice the drawn length.
		if(Physics.Raycast(sensorCenter.position, sensorCenterDirection * distanceCenterSensors, out hitCenter, distanceCenterSensors * 2)){
			
			Debug.DrawRay(sensorCenter.position, sensorCenterDirection * distanceCenterSensors, Color.red);
			hittedCenter = true;
		}//End If
		
		 // Left 
		Vector3 sensorLeftDirection = (sensorLeft.position - (pos + sensorsCenterPosition)).normalized;
		Debug.DrawRay(sensorLeft.position, sensorLeftDirection * distanceSensors, Color.blue);
		hittedLeft = false;
		
		if(Physics.Raycast(sensorLeft.position,   sensorLeftDirection * distanceSensors, out hitLeft, distanceSensors)){
			
			Debug.DrawRay(sensorLeft.position, sensorLeftDirection * distanceSensors, Color.red);
			hittedLeft = true;
			
		}
		
		// Right 
		Vector3 sensorRightDirection = (sensorRight.position - (pos + sensorsCenterPosition)).normalized;
		Debug.DrawRay(sensorRight.position, sensorRightDirection * distanceSensors, Color.blue);
		hittedRight = false;
		
		if(Physics.Raycast(sensorRight.position, sensorRightDirection * distanceSensors, out hitRight, distanceSensors)){
			
			Debug.DrawRay(sensorRight.position, sensorRightDirection * distanceSensors, Color.red);
			hittedRight = true;
			
		}//End If
		
		// Center Left 
		Vector3 sensorCenterLeftDirection = (sensorCenterLeft.position - (pos + sensorsCenterPosition)).normalized;
		Debug.DrawRay(sensorCenterLeft.position, sensorCenterLeftDirection * distanceCenterSensors, Color.blue);
		hittedCenterLeft = false;
		
		if(Physics.Raycast(sensorCenterLeft.position, sensorCenterLeftDirection * distanceCenterSensors, out hitCenterLeft, distanceCenterSensors)){
			
			Debug.DrawRay(sensorCenterLeft.position, sensorCenterLeftDirection * distanceCenterSensors, Color.red);
			hittedCenterLeft = true;
			
		}//End IF
		
		 // Center Right 
		Vector3 sensorCenterRightDirection = (sensorCenterRight.position - (pos + sensorsCenterPosition)).normalized;
		Debug.DrawRay(sensorCenterRight.position, sensorCenterRightDirection * distanceCenterSensors, Color.blue);
		hittedCenterRight = false;
		
		if(Physics.Raycast(sensorCenterRight.position, sensorCenterRightDirection * distanceCenterSensors, out hitCenterRight, distanceCenterSensors)){
			
			Debug.DrawRay(sensorCenterRight.position, sensorCenterRightDirection * distanceCenterSensors, Color.red);
			hittedCenterRight = true;
			
		}//End If
		
	}// End RayCastSensors
	
	// Función que maneja los eventos a causa de los impactos de los rayos de los sensores
	void AvoidOtherVehicles(){
		// Checks run in order and the last match wins, so a right-side kart overrides a left-side
		// one. A kart on the left steers right (+1).
		canGoTowaypoint = true;
		
		if(hittedLeft && hitLeft.collider.gameObject.tag == "KartCollider"){
			steerAngle = 1;
			canGoTowaypoint = false;
		}
		
		if(hittedRight && hitRight.collider.gameObject.tag == "KartCollider"){
			steerAngle = -1;
			canGoTowaypoint = false;
		}
		
		if(hittedCenterLeft && hitCenterLeft.collider.gameObject.tag == "KartCollider"){
			steerAngle = 1;
			canGoTowaypoint = false;
		}
		
		if(hittedCenterRight && hitCenterRight.collider.gameObject.tag == "KartCollider"){
			steerAngle = -1;
			canGoTowaypoint = false;
		}
	}// End AvoidOtherVehicles
	
	// Función que detecta y maneja el evento de si existe una pintura de aceite en el piso
	void AvoidOilSpots(){
		if(!canGoTowaypoint){
			return;
			
		}
		
		// Oil spots are matched by object name, not by tag.
		if(hittedCenter && hitCenter.collider.gameObject.name == "T_OilTest"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalOilChance == 2){
				// The roll is made once per window, so all five sensors share one outcome.
				internalOilChance = Random.Range(0.0f, 1f);
			}	
		
			// A passing roll steers away and opens an OilTime window, 0.25 s by default.
			if(internalOilChance <= oilChance){
				steerAngle = 1;
				canGoTowaypoint = false;
				internalIAOilTime = Time.time + OilTime;
			}
		}
		
		if(hittedLeft && hitLeft.collider.gameObject.name == "T_OilTest"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalOilChance == 2){
				internalOilChance = Random.Range(0.0f, 1f);
			}
			
			if(internalOilChance <= oilChance){
				steerAngle = 1;
				canGoTowaypoint = false;
				internalIAOilTime = Time.time + OilTime;
			}
		}
			
		
		if(hittedRight && hitRight.collider.gameObject.name == "T_OilTest"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalOilChance == 2){
				internalOilChance = Random.Range(0.0f, 1f);
			}
			
			if(internalOilChance <= oilChance){
				steerAngle = -1;
				canGoTowaypoint = false;
				internalIAOilTime = Time.time + OilTime;
			}
			
		}
			
		
		if(hittedCenterLeft && hitCenterLeft.collider.gameObject.name == "T_OilTest"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalOilChance == 2){
				internalOilChance = Random.Range(0.0f, 1f);
			}		
			
			if(internalOilChance <= oilChance){
				steerAngle = 1;
				canGoTowaypoint = false;
				internalIAOilTime = Time.time + OilTime;
			}
			
		}
		
			
		
		if(hittedCenterRight && hitCenterRight.collider.gameObject.name == "T_OilTest"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalOilChance == 2){
				internalOilChance = Random.Range(0.0f, 1f);
			}	
			
			if(internalOilChance <= oilChance){
				steerAngle = -1;
				canGoTowaypoint = false;
				internalIAOilTime = Time.time + OilTime;
			}
			
		}
		
		// During the window the waypoint steering stays off and the last steer value is kept.
		if(Time.time <= internalIAOilTime){
			canGoTowaypoint = false;
			
			if(steerAngle == 1){					
				// A full ±1 is scaled down with speed: 0.23×(1 − 50/100) = 0.115 at 50 km/h with a
				// cap of 100, and to 0 at or above the cap.
				steerAngle = maxOilTurn * Mathf.Max(0, 1 - velocity / maxSpeed);
			}else if(steerAngle == -1){
				steerAngle = -(maxOilTurn * Mathf.Max(0, 1 - velocity / maxSpeed));
			}
				
		}
		
	}// End AvoidOilSpots()
	
	// Función que maneja la consulta para la implementación de las zonas de Turbo
	void GetTurboSpots(){
		if(!canGoTowaypoint){
			return;
			
		}
		
		// Turbo pads are matched by name and steered toward, not away from.
		if(hittedCenter && hitCenter.collider.gameObject.name == "Turbo"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalTurboChance == 2){
				internalTurboChance = Random.Range(0, 1f);
			}
			
			if(internalTurboChance <= turboChance){
				Vector3 relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(hitCenter.transform.position.x, transform.position.y, hitCenter.transform.position.z));
				// Only the sign of DestAngle is used, to pick the turn direction.
				DestAngle = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
				canGoTowaypoint = false;
				internalIATurboTime = Time.time + TurboTime;
			}
			
		}
		
		if(hittedLeft && hitLeft.collider.gameObject.name == "Turbo"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalTurboChance == 2){
				internalTurboChance = Random.Range(0.0f, 1f);
			}	
			
			if(internalTurboChance <= turboChance){
				Vector3 relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(hitLeft.transform.position.x, transform.position.y, hitLeft.transform.position.z));
				DestAngle = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
				canGoTowaypoint = false;
				internalIATurboTime = Time.time + TurboTime;
			}
			
		}
			
		
		if(hittedRight && hitRight.collider.gameObject.name == "Turbo"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalTurboChance == 2){
				internalTurboChance = Random.Range(0, 1f);
			}	
			
			if(internalTurboChance <= turboChance){
				Vector3 relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(hitRight.transform.position.x, transform.position.y, hitRight.transform.position.z));
				DestAngle = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
				canGoTowaypoint = false;
				internalIATurboTime = Time.time + TurboTime;
			}
			
		}
			
		
		if(hittedCenterLeft && hitCenterLeft.collider.gameObject.name == "Turbo"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalTurboChance == 2){
				internalTurboChance = Random.Range(0, 1f);
			}	
			
			if(internalTurboChance <= turboChance){
				Vector3 relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(hitCenterLeft.transform.position.x, transform.position.y, hitCenterLeft.transform.position.z));
				DestAngle = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
				canGoTowaypoint = false;
				internalIATurboTime = Time.time + TurboTime;
			}
			
		}
		
			
		
		if(hittedCenterRight && hitCenterRight.collider.gameObject.name == "Turbo"){
			
			// Comprobacion de probabilidad de accionar efecto
			if(internalTurboChance == 2){
				internalTurboChance = Random.Range(0.0f, 1f);
			}			
			
			if(internalTurboChance <= turboChance){
				Vector3 relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(hitCenterRight.transform.position.x, transform.position.y, hitCenterRight.transform.position.z));
				DestAngle = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
				canGoTowaypoint = false;
				internalIATurboTime = Time.time + TurboTime;
			}
			
		}
		
		if(Time.time <= internalIATurboTime){
			canGoTowaypoint = false;
			
			// Example turn: 0.28×(1 − 60/100) = 0.112 at 60 km/h with a cap of 100; none at or above
			// the cap.
			steerAngle = maxTurboTurn * Mathf.Max(0, 1 - velocity / maxSpeed);
			
			if (DestAngle < 0){
				steerAngle = -steerAngle;
			}
				
		}
		
	}// End GetTurboSpots
	#endregion
}//End Class
