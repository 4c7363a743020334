/*
 * Turns the chosen control scheme into steering, throttle, brake and fire values that the Get
 * methods return. Start picks the scheme, taking it from the Singleton settings when they exist,
 * and shows only that scheme's on-screen controls. Update then fills the fields from the keyboard,
 * accelerometer, wheel joystick or side buttons. In every scheme throttle is held at 1 and drops
 * to 0 while brake is pressed.
 */
using UnityEngine;

public class NGUI_SelectInput : MonoBehaviour {
	
	[CommentAttribute("Opciones del Generales", "Propiedades del control tactil", "Color.magenta", 5)]
	public int Comment0;
	public InputTypes UserInput;
	
	[CommentAttribute("Opciones del Acelerometro", "Propiedades de los botones usando el acelerometro", "Color.magenta", 5)]
	public int Comment1;
	public GameObject Acel_Object;
	public NGUI_Button FireButton;
	public NGUI_Button BrakeButton;

	[CommentAttribute("Opciones del Volante", "Propiedades de los botones usando el volante", "Color.magenta", 5)]
	public int Comment2;
	public GameObject Joystick_Object;
	public EasyJoystick WheelJoystick;
	public NGUI_Button FireButton1;
	public NGUI_Button BrakeButton1;
	
	[CommentAttribute("Opciones de los botones laterales", "Propiedades de los botones usando los botones laterales", "Color.magenta", 5)]
	public int Comment3;
	public GameObject SideButtons_Object;
	public NGUI_Button FireButton2;
	public NGUI_Button BrakeButton2;
	public NGUI_Button rightButton;
	public NGUI_Button leftButton;

	private float horizontalAxis;
	private float horizontalAxisAux;
	private float verticalAxis;
	private float brake;
	private float fire;
	
	[HideInInspector]
	public float keyboardDeadZone = 0.1f;
	public float accelDeadZone = 0.001f;
	public float accelSensitivity = 4f;
	public float joystickSensitivity = 2f;
	public float joystickResponse = 3f; 
	[LabelAttribute("Button Ratio", "Velocidad de actualizacion del valor del boton al pulsarlo. Se usa porque internamente se " +
		"hace una interpolacion en vez de asignar valores 1/-1 directamente al pulsar el boton.", "Color.blue", true)]
	public float buttonRatio = 4f;
	
	public enum InputTypes
	{
		PC,
		Acelerometer,
	    Joystick,
	    SideButtons
	}

	// Returns the current steering value (-1 -> 1) depending on the eInputDevice used.
	public float GetHorizontal()
	{
		return horizontalAxis;
	}
	
	// Returns the accelerate factor depending on the eInputDevice used.
	public float GetVertical()
	{
		return verticalAxis;
	}
	
	// Returns the Brake factor depending of the eInputDevice used
	public float GetBrake()
	{
		return brake;
	}
	
	public float GetFire()
	{
		return fire;
	}
	
	void Start()
	{
		//Esto sobreescribira la tipo de Input que tengona, si existe el singleton sobreescribir, si no pues con la que tenga el cotnrol manualmente.
		if(Singleton.GetInstance() != null)
		{
			// isTesting forces PC input and keeps the Inspector sensitivities. Otherwise the
			// stored choice is cast by integer order, so stored values 0 to 3 map to PC,
			// Acelerometer, Joystick and SideButtons.
			if(Singleton.GetInstance().isTesting)
			{
				UserInput = InputTypes.PC;
			}else{
				UserInput = (InputTypes)Singleton.GetInstance().userInputChoice;
				accelSensitivity = Singleton.GetInstance().acelerometerSensivity;
				joystickSensitivity = Singleton.GetInstance().wheelSensivity;
			}
		}
			
		// PC disables all three touch-control roots, and every touch scheme leaves only its own
		// root active.
		switch (UserInput)
		{
			case InputTypes.PC:	
				Acel_Object.SetActive(false);
				SideButtons_Object.SetActive(false);
				Joystick_Object.SetActive(false);
				break;
			case InputTypes.Acelerometer:
				Acel_Object.SetActive(true);
				SideButtons_Object.SetActive(false);
				Joystick_Object.SetActive(false);
				break;
			case InputTypes.Joystick:
				Acel_Object.SetActive(false);
				SideButtons_Object.SetActive(false);
				Joystick_Object.SetActive(true);
				break;
			case InputTypes.SideButtons:
				Acel_Object.SetActive(false);
				SideButtons_Object.SetActive(true);
				Joystick_Object.SetActive(false);
				break;
			default:
				break;
		}
	}
	
	void Update()
	{
		switch (UserInput)
		{
			case InputTypes.PC:
            {	
               	verticalAxis = 1f;
				horizontalAxis = Input.GetAxis("Horizontal");
				brake = Input.GetButton("Jump") ? 1 : 0 ;
				fire = Input.GetButton("Fire1") ? 1 : 0 ;
				if(brake == 1f) verticalAxis = 0f;
                break;
			}
			case InputTypes.Acelerometer:
            { 
				verticalAxis = 1f;
				// Normalized acceleration is scaled by sensitivity: with 4, an x share of 0.2
				// gives 0.8 steering, and 0.3 gives 1.2, which is clamped to 1. Values within plus
				// or minus accelDeadZone become 0.
				Vector3 accelVector = (Input.acceleration.normalized * accelSensitivity);
				horizontalAxis = (accelVector.x > accelDeadZone || accelVector.x < -accelDeadZone) ? accelVector.x : 0;
				horizontalAxis = Mathf.Clamp(horizontalAxis, -1f, 1f);
				fire = FireButton.isBeingPressed? 1 : 0 ;
				brake = BrakeButton.isBeingPressed? 1 : 0 ;
				if(brake == 1f) verticalAxis = 0f;
				break;
			}
			case InputTypes.Joystick:
            {
				verticalAxis = 1f;
				// Wheel x is scaled and clamped to plus or minus 1, and horizontalAxis then eases
				// toward it by joystickResponse times deltaTime, so steering trails the wheel
				// instead of jumping.
				horizontalAxisAux = Mathf.Clamp(WheelJoystick.JoystickValue.x * joystickSensitivity, -1 , 1);
				horizontalAxis = Mathf.Lerp(horizontalAxis, horizontalAxisAux, joystickResponse*Time.deltaTime);
				fire = FireButton1.isBeingPressed? 1 : 0 ;
				brake = BrakeButton1.isBeingPressed? 1 : 0 ;
				if(brake == 1f) verticalAxis = 0f;
				break;
			}
			case InputTypes.SideButtons:
			{
				verticalAxis = 1f;
				brake = BrakeButton2.isBeingPressed? 1 : 0 ;
				if(brake == 1f) verticalAxis = 0f;
				// Right wins when both side buttons are held. With neither held the target is 0,
				// and steering eases back to centre.
				horizontalAxisAux = 0f;
				if(rightButton.isBeingPressed)
				{
					horizontalAxisAux = 1f;
				}else if(leftButton.isBeingPressed)
				{
					horizontalAxisAux = -1f;
				}
				
				horizontalAxis = Mathf.Lerp(horizontalAxis, horizontalAxisAux, buttonRatio*Time.deltaTime);
				// While a button is held and steering is within 0.1 of full lock, it snaps to
				// exactly plus or minus 1, because Lerp only approaches the target; 0.93 becomes
				// 1.
				if(horizontalAxisAux != 0f && 1f-Mathf.Abs(horizontalAxis) < 0.1f)
					horizontalAxis = (horizontalAxis < 0f) ? -1 : 1;
				fire = FireButton2.isBeingPressed? 1 : 0 ;
				break;
			}
			default:
                {
                    break;
                }
		}

	}
	
	
}
