/*
 * Button used with the not-enough-gold popup: SHOP opens the in-app scene, and CLOSE hides the
 * popup by deactivating this button's parent.
 */
using UnityEngine;

public class BotonNotGold : MonoBehaviour
{

	public enum TipoBoton
	{
		SHOP = 0,
		CLOSE = 1,
	};
	public TipoBoton tipo;
	
	public GameObject loadingMsg;
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled) {
			if (!isPressed) {
				switch (tipo) {
				case TipoBoton.SHOP:
					loadingMsg.SetActive (true);
					Application.LoadLevel (Singleton.SCENE_IN_APP);
					break;
				case TipoBoton.CLOSE:
					// Assumes the button is a direct child of the popup root.
					transform.parent.gameObject.SetActive (false);
					break;
				}
			}
		}
	}
}
