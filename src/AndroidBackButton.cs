/*
 * Turns the Escape key, which Unity raises for the Android back button, into one action picked per
 * instance by tipo: quit, open the main menu, toggle a pause panel, or go back one screen. Where
 * BACK leads depends on the shared Singleton's multiplayer flag and game type, and on the scene
 * that is loaded when the key goes down.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour {

	public enum TipoAccion
	{
		QUIT = 0,
		MENU_PPAL = 1,
		POPUP_PAUSE = 2,
		BACK = 3,
	}

	public TipoAccion tipo = TipoAccion.BACK;
	public GameObject loadingMsg; 
	public UIPanel pnlPause, pnlPauseMP, pnlMasterClientMP;

		
	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			switch(tipo)
			{
				case TipoAccion.QUIT:
					System.GC.Collect();
					Application.Quit();
					break;
				case TipoAccion.MENU_PPAL:
					loadingMsg.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_MENU);
		            break;
				case TipoAccion.POPUP_PAUSE:
					// Multiplayer never touches Time.timeScale, so play keeps running while the
					// pause panel is shown.
					if (Singleton.isMultiplayer) {
						if (!pnlMasterClientMP.gameObject.activeSelf) { //si me piden tipo de juego, ignoro
							if (pnlPauseMP.gameObject.activeSelf) {
								pnlPauseMP.gameObject.SetActive (false);
							}
							else {
								pnlPauseMP.gameObject.SetActive (true);
							}
						}
					}
					else {
						// In single player the time scale doubles as the pause flag. Any nonzero
						// value counts as running, so 0.5 also pauses, and resuming always sets it
						// back to 1.
						if (Time.timeScale != 0) {
							Time.timeScale = 0;
							pnlPause.gameObject.SetActive (true);
						}
						else {
							Time.timeScale = 1;
							pnlPause.gameObject.SetActive (false);
						}
					}
					break;
				// Multiplayer always goes to the multiplayer menu. Otherwise karts goes to the
				// quick or championship track screen by game type, characters to karts, the in-app
				// shop to improvements, and all other scenes to the main menu.
				case TipoAccion.BACK:
					loadingMsg.SetActive(true);
					if (Singleton.isMultiplayer) { Application.LoadLevel(Singleton.SCENE_MENU_MULTIPLAYER); }
					else if (Application.loadedLevel == Singleton.SCENE_SELECT_TRACK_QUICK || Application.loadedLevel == Singleton.SCENE_SELECT_TRACK_CHAMPION || Application.loadedLevel ==Singleton.SCENE_OPTIONS)
					{
						Application.LoadLevel(Singleton.SCENE_MENU);
					}
					else if (Application.loadedLevel == Singleton.SCENE_SELECT_KARTS)
					{
						if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
						{
							Application.LoadLevel(Singleton.SCENE_SELECT_TRACK_CHAMPION);
						}
						else
						{
							Application.LoadLevel(Singleton.SCENE_SELECT_TRACK_QUICK);
						}
					}
					else if (Application.loadedLevel == Singleton.SCENE_SELECT_CHARACTERS)
					{
						Application.LoadLevel(Singleton.SCENE_SELECT_KARTS);
					}
					else if (Application.loadedLevel == Singleton.SCENE_IN_APP)
					{
						Application.LoadLevel(Singleton.SCENE_IMPROVEMENTS);
					}
					else if (Application.loadedLevel == Singleton.SCENE_IMPROVEMENTS)
					{
						Application.LoadLevel(Singleton.SCENE_MENU);
					}
					else 
					{
						Application.LoadLevel(Singleton.SCENE_MENU);
					}
					break;
			}
		}
	}
}
