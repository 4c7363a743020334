/*
 * Turns the chosen control scheme into horizontal, vertical and brake values that other code reads
 * through the three getters. Start picks the scheme from the singleton's saved choice, or PC when
 * testing, and shows only that scheme's control object. Update then reads the matching device
 * every frame.
 */
using UnityEngine;

public class EasyTouch_SelectInput : MonoBehaviour {
	
	//Enum Setting Input 
	public enum InputTypes {PC,Acelerometer,Joystick,SideButtons};	
	/// <summary>
	/// Set in the inspector, but Start overwrites it whenever the singleton instance exists.
	/// </summary>
	public InputTypes UserInput;
	
	//Objects to Deactivate
	public GameObject Acel_Object;
	public GameObject Joystick_Object;
	public GameObject SideButtons_Object;
	
	//Controls in Objects	//Accelerometer	
	public EasyButton AcelButton;	
	public EasyButton BrakeButton;

	//Joystick
	public EasyJoystick WheelJoystick;
	public EasyButton AcelButton1;	
	public EasyButton BrakeButton1;

	//Side Buttons
	public EasyButton stopButton;	
	public EasyButton rightButton;
	public EasyButton leftButton;
	
	//Ouput Value
	private float horizontalAxis;
	private float verticalAxis;
	private float brake;//0,1

	//Parameters
	public float keyboardDeadZone = 0.1f;
	public float accelDeadZone = 0.001f;
	public float accelSensitivity = 0.2f;
	public float joystickSensitivity = 0.5f;
	
	// Getter methods
	public float GetHorizontal(){
		return horizontalAxis;
	}
	
	public float GetVertical(){
		return verticalAxis;
	}
	
	public float GetBrake(){
		return brake;
	}
	
	// Use this for initialization
	void Start () {
		if(Singleton.GetInstance() != null){
			if(Singleton.GetInstance().isTesting){
				UserInput = InputTypes.PC;
			}else{
				// The saved integer is cast straight to the enum, so it must follow the order PC,
				// Acelerometer, Joystick, SideButtons: 2 means Joystick.
				UserInput = (InputTypes)Singleton.GetInstance().userInputChoice;
			}
		}
		//Set Controls
		switch(UserInput){
			case InputTypes.PC :
				//Deactivate Objects
				Acel_Object.SetActive(false);
				SideButtons_Object.SetActive(false);
				Joystick_Object.SetActive(false);				
				break;
				
			case InputTypes.Acelerometer:
				//Deactivate Objects
				Acel_Object.SetActive(true);
				SideButtons_Object.SetActive(false);
				Joystick_Object.SetActive(false);
				break;
				
			case InputTypes.Joystick :
				//Deactivate Objects
				Acel_Object.SetActive(false);
				SideButtons_Object.SetActive(false);
				Joystick_Object.SetActive(true);
				break;
			
			case InputTypes.SideButtons :
				//Deactivate Objects
				Acel_Object.SetActive(false);
				SideButtons_Object.SetActive(true);
				Joystick_Object.SetActive(false);
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch(UserInput){
			case InputTypes.PC :
				//PC Values				
				verticalAxis = Input.GetAxis("Vertical");
				horizontalAxis = Input.GetAxis("Horizontal");
				// Brake is 1 only while the Jump button is held.
				brake = (Input.GetButton("Jump") ? 1 : 0);
				break;
				
			case InputTypes.Acelerometer:
				//Acelerometer Values
				Vector3 accel = Input.acceleration * accelSensitivity;
				// Tilt is scaled before the dead zone test. With sensitivity 0.2, a raw x of 0.004
				// gives 0.0008, which is below 0.001, so steering is 0.
				horizontalAxis =  (accel.x > accelDeadZone || accel.x < -accelDeadZone ? accel.x : 0);
				verticalAxis = (AcelButton.buttonState == EasyButton.ButtonState.Press ? 1 : 0);
				brake = (BrakeButton.buttonState == EasyButton.ButtonState.Press ? 1 : 0);
				break;
				
			case InputTypes.Joystick :
				//Joystick Values
				horizontalAxis = WheelJoystick.JoystickValue.x;
				verticalAxis = (AcelButton1.buttonState == EasyButton.ButtonState.Press ? 1 : 0);
				brake = (BrakeButton1.buttonState == EasyButton.ButtonState.Press ? 1 : 0);
				break; 
			
			case InputTypes.SideButtons :
				//Side Buttons Values				
				
				verticalAxis = 1;
				brake = (stopButton.buttonState == EasyButton.ButtonState.Press ? 1 : 0);
				if(brake == 1){
					verticalAxis = 0;
				}
				horizontalAxis = 0;				
				// If both side buttons are pressed, right wins and the axis is 1.
				if(rightButton.buttonState == EasyButton.ButtonState.Press){
					horizontalAxis = 1;
				}else if(leftButton.buttonState == EasyButton.ButtonState.Press){
					horizontalAxis = -1;
				}
				
				break;	
		}
	}
}
