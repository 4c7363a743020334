/*
 * Handles the Escape key on the scores screen, where going back moves through three panels in the
 * same scene and only leaves the scene from the first panel.
 */
using UnityEngine;

public class AndroidBackButtonScores : MonoBehaviour {

	public enum TipoAccion
	{
		QUIT = 0,
		MENU_PPAL = 1,
		POPUP_PAUSE = 2,
		BACK = 3,
	}

	public TipoAccion tipo = TipoAccion.BACK;
	public GameObject panelMain;
	public GameObject panelTracks;
	public GameObject panelScores;
	public GameObject loadingMsg1;
	public GameObject loadingMsg2;

		
	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			switch(tipo)
			{
				case TipoAccion.QUIT:
					Application.Quit();
					break;
				case TipoAccion.MENU_PPAL:
					loadingMsg1.SetActive(true);
					loadingMsg2.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_MENU);
		            break;
				case TipoAccion.POPUP_PAUSE:
					// Has no effect in this scene.
					break;
				case TipoAccion.BACK:
					// Panels are checked in order, main, then tracks, then scores, and the first
					// active one decides. Scores goes back to tracks, tracks to main, and main
					// leaves for the menu. If none is active, the key press does nothing.
					if(panelMain.activeSelf)
					{
						loadingMsg1.SetActive(true);
						loadingMsg2.SetActive(true);
						Application.LoadLevel(Singleton.SCENE_MENU);
					}
					else if(panelTracks.activeSelf)
					{
						panelTracks.SetActive(false);
						panelScores.SetActive(false);
						panelMain.SetActive(true);
					}
					else if (panelScores.activeSelf)
					{
						panelScores.SetActive(false);
						panelMain.SetActive(false);
						panelTracks.SetActive(true);
					}
					break;
			}
		}
	}
}
