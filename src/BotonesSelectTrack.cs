/*
 * Turns a button release on the track selection screen into a call on the screen's
 * LogicSelectTrack. The call steps left, steps right, or, for an unlocked track, stores the shown
 * track in Singleton and loads the kart selection scene.
 */
using UnityEngine;

public class BotonesSelectTrack : MonoBehaviour {

	private LogicSelectTrack logic;
	public enum TipoBoton  {LEFT_BUTTON, RIGHT_BUTTON, NEXT };
	public TipoBoton tipo;
	public GameObject loadingMsg;

	// Use this for initialization
	void Start () {
		logic = GameObject.Find("LogicSelectTrack").GetComponent<LogicSelectTrack>();
		if (logic==null) {
						Debug.LogError("No se ha encontrado logicSelectTrack en la pantalla de SelectTrack");	
				}
	}
	
	/// <summary>
	/// Acts only on release (isPressed false), so a held press does nothing until it is let go.
	/// </summary>
	void OnPress(bool isPressed) {
		if (!this.enabled) return;
		if (!isPressed) {
			switch(tipo) {
				case  TipoBoton.LEFT_BUTTON: 
					logic.GoToLeft();
					break;
				case  TipoBoton.RIGHT_BUTTON: 
				logic.GoToRight();
					break;
				case  TipoBoton.NEXT: 
					if(logic.infoTrack.isLocked == false) {
						loadingMsg.SetActive(true);
						Singleton.GetInstance().trackSelected = logic.infoTrack.idName;
						Singleton.GetInstance().trackNameSelected = logic.infoTrack.trackName;
						Singleton.GetInstance().currentTrack = logic.infoTrack.idName;
						Application.LoadLevel(Singleton.SCENE_SELECT_KARTS);
					}
					break;
			}
		}
	}
}
