/*
 * Reads driving input through on-screen Joystick controls or the keyboard. Start shows the control
 * root for the chosen scheme, and FixedUpdate refreshes steering, throttle and brake each physics
 * step for the Get methods to return. Throttle comes from a held button or the Vertical axis
 * rather than a constant, and fire is not tracked.
 */
using UnityEngine;

public class SelectInput : MonoBehaviour {
	
	public InputTypes UserInput;
	
	public GameObject Acel_Object;
	public Joystick AcelButton;
	public Joystick BrakeButton;

	public GameObject Joystick_Object;
	public Joystick WheelJoystick;
	public Joystick AcelButton1;
	public Joystick BrakeButton1;
	private float horizontalAxis;
	private float verticalAxis;
	private float brake;
	
	public float keyboardDeadZone = 0.1f;
	public float accelDeadZone = 0.001f;
	public float accelSensitivity = 0.2f;
	public float joystickSensitivity = 0.5f;
	
	public enum InputTypes
	{
		PC,
		Acelerometer,
	    Joystick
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
	
	void Start()
	{
		switch (UserInput)
		{
			case InputTypes.PC:	
				Acel_Object.SetActive(false);
				Joystick_Object.SetActive(false);
				break;
			case InputTypes.Acelerometer:
				Acel_Object.SetActive(true);
				Joystick_Object.SetActive(false);
				break;
			case InputTypes.Joystick:
				Acel_Object.SetActive(false);
				Joystick_Object.SetActive(true);
				break;
			default:
				break;
		}
	}
	
	void FixedUpdate()
	{
		switch (UserInput)
		{
			case InputTypes.PC:
            {
                verticalAxis = Input.GetAxis("Vertical");
				horizontalAxis = Input.GetAxis("Horizontal");
				brake = Input.GetButton("Jump") ? 1 : 0 ;
                break;
			}
			case InputTypes.Acelerometer:
            { 
				// The raw acceleration is scaled without being normalized or clamped, so with 0.2
				// an x reading of 0.5 gives 0.1 steering, and steering is not bounded to plus or
				// minus 1.
				Vector3 accelVector = Input.acceleration * accelSensitivity;
				horizontalAxis = (accelVector.x > accelDeadZone || accelVector.x < -accelDeadZone) ? accelVector.x : 0;
				verticalAxis = AcelButton.IsFingerDown()? 1 : 0 ;
				brake = BrakeButton.IsFingerDown()? 1 : 0 ;
				break;
			}
			case InputTypes.Joystick:
            {
				// Here steering is scaled and clamped but not eased, so it follows the stick
				// directly; with 0.5, a position.x of 1 gives 0.5 steering.
				horizontalAxis = Mathf.Clamp(WheelJoystick.position.x * joystickSensitivity, -1 , 1);
				verticalAxis = AcelButton1.IsFingerDown()? 1 : 0 ;
				brake = BrakeButton1.IsFingerDown()? 1 : 0 ;
				break;
			}
			default:
                {
                    break;
                }
		}

	}
	
	
}
