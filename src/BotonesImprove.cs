/*
 * Button for the improvements screen. The arrows move LogicSelectImprove's carousel, and the other
 * two load the main menu or the in-app shop scene on release, showing the loading message first
 * when one is set.
 */
using UnityEngine;

public class BotonesImprove : MonoBehaviour {
	private LogicSelectImprove logic;
	public enum TipoBoton
	{
		LEFT_BUTTON = 0,
		RIGHT_BUTTON = 1,
		MAINMENU = 2,
		SHOP = 3,
	};
	public TipoBoton tipo;
	public GameObject loadingMsg;
	
	// Use this for initialization
	void Start () {
		logic = GameObject.Find("LogicSelectImprove").GetComponent<LogicSelectImprove>();
		if(logic == null)
		{
			Debug.LogError("No se ha encontrado logicSelectKart en la pantalla de SelectKart");
		}		
	}
	
	void OnPress(bool isPressed)
	{
		if(enabled)
		{
			if (!isPressed)
			{
				switch(tipo)
				{
				// The arrows hand off to the logic, which skips finished categories and hides an
				// arrow at either end.
				case TipoBoton.LEFT_BUTTON:
					logic.GoToLeft();
					break;
				case TipoBoton.RIGHT_BUTTON:
					logic.GoToRight();
					break;
				case TipoBoton.MAINMENU:
					// loadingMsg is optional here, unlike on the back-button scripts.
					if(loadingMsg != null)
					{
						loadingMsg.SetActive(true);
					}
					Application.LoadLevel(Singleton.SCENE_MENU);
					break;
				case TipoBoton.SHOP:	
					if(loadingMsg != null)
					{
						loadingMsg.SetActive(true);
					}
					Application.LoadLevel(Singleton.SCENE_IN_APP);
					break;
				}
			}
		}
	}
}
