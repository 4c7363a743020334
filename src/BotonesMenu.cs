/*
 * Routes main-menu buttons to their scenes: tipo picks championship, quick race, options, scores,
 * multiplayer or shop. On release, the button shows loadingMsg and loads the matching Singleton
 * scene. The two race modes also set gameType, and multiplayer sets Singleton.isMultiplayer, which
 * Start clears again whenever this menu loads.
 */
using UnityEngine;

public class BotonesMenu : MonoBehaviour
{
	public enum TipoBoton
	{
		CHAMPIONSHIP, QUICK_RACE, OPTIONS, SCORES, MULTIPLAYER, SHOP
	};
	
	public TipoBoton tipo;
	public GameObject loadingMsg;

	// Use this for initialization
	void Start () 
	{
	   // Clears multiplayer mode each time the menu loads, so in-race buttons act as single player
	   // unless MULTIPLAYER is picked again.
	   Singleton.isMultiplayer= false;
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && !isPressed) {
			switch (tipo) {
				case TipoBoton.CHAMPIONSHIP:
				{
					// gameType is set before the load so the track-select scene and the race that
					// follows see the chosen mode.
					Singleton.GetInstance().gameType = Singleton.type.ChampionShip;
					loadingMsg.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_SELECT_TRACK_CHAMPION);
				}
				break;
				case TipoBoton.QUICK_RACE:

				{
					Singleton.GetInstance().gameType = Singleton.type.QuickRace;
					loadingMsg.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_SELECT_TRACK_QUICK);
				}
				break;
				case TipoBoton.OPTIONS:
				{
					loadingMsg.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_OPTIONS);
				}
				break;
				case TipoBoton.SCORES:
				{
					loadingMsg.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_SCORES);
				}
				break;
				case TipoBoton.MULTIPLAYER:
				{					
					loadingMsg.SetActive(true);
					// Set before loading so the scenes after this one see multiplayer mode; Start
					// on this menu resets it on return.
					Singleton.isMultiplayer= true;
					Application.LoadLevel(Singleton.SCENE_MENU_MULTIPLAYER);
				}
				break;
				case TipoBoton.SHOP:
				{
				    loadingMsg.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_IMPROVEMENTS);				
				}
				break;
			}
		}
	}
}
