/*
 * Handles a press on one championship track cell. On release of an unlocked cell, it shows the
 * loading label, stores trackID and trackName in Singleton under the multiplayer or single-player
 * fields, and loads the matching scene.
 */
using UnityEngine;

public class SelectTrackChampion : MonoBehaviour {

	public bool isLocked = true;
	public string trackID;
	public string trackName;
	public GameObject loadingMsg;
	
	void Start() {
		loadingMsg = GameObject.Find("LoadingLabel");

		// The label found at start stays visible for half a second, then DeactivateLoadingMsg
		// hides it.
		if(loadingMsg != null) {
			Invoke("DeactivateLoadingMsg", 0.5f);
		}
	}

	void DeactivateLoadingMsg() {
		loadingMsg.SetActive(false);
	}

	void OnPress(bool isPressed) {
		if (!this.enabled) return;
		
		if (!isPressed && !isLocked) {
			if(loadingMsg != null) {
				loadingMsg.SetActive(true);
			}
			
			if(Singleton.isMultiplayer) {
				Singleton.GetInstance().trackSelectedMP = trackID;
				Singleton.GetInstance().trackNameSelectedMP = trackName + "_MP";
				Singleton.GetInstance().currentTrack = trackID;

				Application.LoadLevel(Singleton.SCENE_MENU_MULTIPLAYER);

			} else {
				Singleton.GetInstance().trackSelected = trackID;
				Singleton.GetInstance().trackNameSelected = trackName;
				Singleton.GetInstance().currentTrack = trackID;
				
				Application.LoadLevel(Singleton.SCENE_SELECT_KARTS);
			}
			
		}
	}
}
