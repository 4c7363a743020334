/*
 * Runs the options screen's buttons: three pick accelerometer, wheel (joystick) or side-button
 * steering, and the fourth returns to the menu. A label turns green when its button matches
 * Singleton.userInputChoice and white otherwise, both in Start and in SelectionChanged. A pick
 * stores the choice, saves it with SaveControlType, and broadcasts SelectionChanged from the
 * grandparent transform so the sibling buttons recolour.
 */
using UnityEngine;

public class BotonesOpciones : MonoBehaviour
{
	public enum TipoBoton
	{
		ACELEROMETER, WHEEL, SIDE_BUTTONS, MAIN_MENU
	}

	public GameObject loadingMsg;

	/// <summary>
	/// Defaults to MAIN_MENU, whose label is always white.
	/// </summary>
	public TipoBoton tipo = TipoBoton.MAIN_MENU;
    private UILabel label;

	// Use this for initialization
	void Start () 
	{
		// Takes the first UILabel on this object or its children; all colouring below writes to
		// it.
		label = gameObject.GetComponentInChildren<UILabel> ();

		// Colours the label from the stored choice when the screen opens, so the current control
		// type shows green before any press.
		switch (tipo) {
			case TipoBoton.ACELEROMETER:
			{
				if(Singleton.GetInstance().userInputChoice == Singleton.InputTypes.Acelerometer){
					label.color = Color.green;
				}else{
					label.color = Color.white;
				}
			}
			break;
			case TipoBoton.WHEEL:
			{
				if(Singleton.GetInstance().userInputChoice == Singleton.InputTypes.Joystick){
					label.color = Color.green;
				}else{
					label.color = Color.white;
				}
			}
			break;
			case TipoBoton.SIDE_BUTTONS:
			{
				if(Singleton.GetInstance().userInputChoice == Singleton.InputTypes.SideButtons){
					label.color = Color.green;
				}else{
					label.color = Color.white;
				}
			}
			break;
			default:
			{
				label.color = Color.white;
			}
			break;

		}

	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && !isPressed) 
		{
			switch (tipo)
			{
				case TipoBoton.ACELEROMETER:
				{
					Singleton.GetInstance().userInputChoice = Singleton.InputTypes.Acelerometer;
					// SaveControlType runs after the assignment so it stores the new choice.
					Singleton.GetInstance ().SaveControlType ();

					// The broadcast reaches the grandparent and all its descendants, so every
					// button under it recolours; buttons outside that subtree keep their old
					// colour.
					gameObject.transform.parent.parent.BroadcastMessage("SelectionChanged");

				}
				break;
				case TipoBoton.WHEEL:
				{
					Singleton.GetInstance().userInputChoice = Singleton.InputTypes.Joystick;
					Singleton.GetInstance ().SaveControlType ();

					gameObject.transform.parent.parent.BroadcastMessage("SelectionChanged");

				}
				break;
				case TipoBoton.SIDE_BUTTONS:
				{
					Singleton.GetInstance().userInputChoice = Singleton.InputTypes.SideButtons;
					Singleton.GetInstance ().SaveControlType ();

					gameObject.transform.parent.parent.BroadcastMessage("SelectionChanged");

				}
				break;
				case TipoBoton.MAIN_MENU:
				{
					loadingMsg.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_MENU);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Uses the same mapping as Start and runs after every pick: e.g. after WHEEL is pressed,
	/// userInputChoice is Joystick, so the WHEEL label turns green and the ACELEROMETER and
	/// SIDE_BUTTONS labels turn white.
	/// </summary>
	public void SelectionChanged()
	{
		switch (tipo) {
			case TipoBoton.ACELEROMETER:
			{
				if(Singleton.GetInstance().userInputChoice == Singleton.InputTypes.Acelerometer){
					label.color = Color.green;
				}else{
					label.color = Color.white;
				}
			}
			break;
			case TipoBoton.WHEEL:
			{
				if(Singleton.GetInstance().userInputChoice == Singleton.InputTypes.Joystick){
					label.color = Color.green;
				}else{
					label.color = Color.white;
				}
			}
			break;
			case TipoBoton.SIDE_BUTTONS:
			{
				if(Singleton.GetInstance().userInputChoice == Singleton.InputTypes.SideButtons){
					label.color = Color.green;
				}else{
					label.color = Color.white;
				}
			}
			break;
			default:
			{
				// The menu button ignores the choice and stays white.
				label.color = Color.white;
			}
			break;
			
		}
	}
}
