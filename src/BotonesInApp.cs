/*
 * Button for the gold shop screen. The arrows step LogicSelectGold's carousel, and BACK returns to
 * the improvements scene, which is where the shop is opened from.
 */
using UnityEngine;

public class BotonesInApp : MonoBehaviour {

	private LogicSelectGold logic;
	public enum TipoBoton
	{
		LEFT_BUTTON = 0,
		RIGHT_BUTTON = 1,
		BACK = 2,
    };
	public TipoBoton tipo;
	public GameObject loadingMsg;

	// Use this for initialization
	void Start () {
		logic = GameObject.Find("LogicSelectGold").GetComponent<LogicSelectGold>();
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
					case TipoBoton.LEFT_BUTTON:
						logic.GoToLeft();
						break;
					case TipoBoton.RIGHT_BUTTON:
						logic.GoToRight();
						break;
					case TipoBoton.BACK:	
						// The loading message is optional and is only shown when it is set.
						if(loadingMsg != null)
						{
							loadingMsg.SetActive(true);
						}
						Application.LoadLevel(Singleton.SCENE_IMPROVEMENTS);
						break;
				}
			}
		}
	}
}
