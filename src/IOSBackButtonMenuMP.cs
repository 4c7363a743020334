/*
 * Holds references to the multiplayer, create and join panels, the loading message and the pause
 * panel, plus a TipoAccion value; its GameObject deactivates itself on Start.
 */
using UnityEngine;

public class IOSBackButtonMenuMP : MonoBehaviour
{
	
	public enum TipoAccion
	{
		QUIT,
		MENU_PPAL,
		POPUP_PAUSE,
		BACK
	}
	
	public GameObject 	Panel_Multiplayer;
	public GameObject 	Panel_Create;
	public GameObject 	Panel_Join;
	public GameObject   loadingMsg;
	public UIPanel		pnlPause;
	
	public TipoAccion	tipo = TipoAccion.BACK;
	
	void Start ()
	{	
		gameObject.SetActive(false);
	}
			
	void OnPress(bool isPressed) { }
} 
