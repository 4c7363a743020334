/*
 * Handles the buttons on the not-enough-gas panel. On release, MAINMENU and SHOP show the loading
 * message and load their scene, and CLOSE hides this button's parent object.
 */
using UnityEngine;

public class BotonNotGasCharacter : MonoBehaviour {
	public TipoBoton tipo;
	public GameObject loadingMsg;
	
	public enum TipoBoton { MAINMENU, SHOP, CLOSE };
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnPress (bool isPressed) {
		if(enabled && isPressed == false){
			switch(tipo){
			case TipoBoton.MAINMENU:
				loadingMsg.SetActive(true);
				Application.LoadLevel(Singleton.SCENE_MENU);
				break;
			case TipoBoton.SHOP:
				loadingMsg.SetActive(true);
				Application.LoadLevel(Singleton.SCENE_IN_APP);
				break;
			case TipoBoton.CLOSE:
				transform.parent.gameObject.SetActive(false);
				break;
			}
		}
	}
}
