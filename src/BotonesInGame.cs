/*
 * Handles the in-race buttons, one component per button, with tipo picking pause, resume, retry,
 * next track or main menu. Start reads the 1-based track number from Singleton.trackSelected in
 * single player and reshapes buttons for multiplayer: RETRY becomes a RESUME labelled "close", and
 * NEXT is hidden. In a championship, NEXT is also hidden after the last track or when the next one
 * is locked. On release, single player freezes and restores Time.timeScale along with the sound
 * effects, while multiplayer only toggles panels. Retry and next need fuel in InAppShop.gasTank;
 * otherwise the refill panel opens.
 */
using UnityEngine;

public class BotonesInGame : MonoBehaviour
{
    public enum TipoBoton
	{
		PAUSE, RESUME, RETRY, NEXT, MAIN_MENU
	};
	
	public TipoBoton tipo;
	public UIPanel pnlPause;
	public UIPanel pnlPauseMP;
	public UIPanel pnlEndRace;
	public UIPanel pnlMasterClientMP;
	public UIPanel notEnoughtGas;

	/// <summary>
	/// Found through the SoundMngr object in Start; only the single-player pause and resume
	/// branches call it.
	/// </summary>
	private SoundManager SoundMngrScript;
	/// <summary>
	/// Set only in multiplayer, from the Goal object; only the multiplayer RESUME branch uses it.
	/// </summary>
	private LapCounterMP LapCounterMPScript;
	
	/// <summary>
	/// Parsed from the track scene name in single player; stays 0 in multiplayer.
	/// </summary>
	private int trackNumber;
	
	// Use this for initialization
	void Start () 
	{
	    SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
		
		if( !Singleton.isMultiplayer)
		{
			string trackNameComplete = Singleton.GetInstance().trackSelected;
			// Takes the text after the first 'k', e.g. "Track3" splits into "Trac" and "3", giving
			// 3. A name with no 'k', or with a non-number after it, throws here.
			trackNumber = int.Parse(trackNameComplete.Split('k')[1]);
		}
		
		// This runs before the NEXT check below, and from here on tipo is RESUME, so the
		// relabelled button closes panels instead of reloading.
		if(Singleton.isMultiplayer && tipo==TipoBoton.RETRY)
		{
			GetComponentInChildren<UILabel>().text="close";
			tipo=TipoBoton.RESUME;
		}
			
		if(Singleton.isMultiplayer)
		{
			 LapCounterMPScript= GameObject.Find("Goal").GetComponent<LapCounterMP>();
			 if(tipo==TipoBoton.NEXT)
			{
				gameObject.SetActive(false);
			}
			
		}
		
		if( !Singleton.isMultiplayer && tipo==TipoBoton.NEXT 
			 && Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
		{			
			// Since trackNumber is 1-based, trackList[trackNumber] is the next track, e.g. trackNumber = 3 checks trackList[3],
			// the fourth track. When trackNumber >= 8 the test stops before indexing, so the list is never
			// read past its end.
			if(trackNumber >= 8 || Singleton.GetInstance().trackList[trackNumber].isLocked)
			{
				gameObject.SetActive(false);
			}
					
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && !isPressed) {
			switch (tipo) {
				case TipoBoton.PAUSE:
				{
					if(Singleton.isMultiplayer)
					{
						// The multiplayer pause panel opens only while the master-client panel is
						// hidden, and timeScale is left alone, so the race keeps running.
						if(!pnlMasterClientMP.gameObject.activeSelf)
						{
							pnlPauseMP.gameObject.SetActive(true);
						}
					}
					else
					{
						Time.timeScale = 0f;
						// Sound effects are paused by their own call alongside the time freeze.
						SoundMngrScript.PauseSoundEffects();
						pnlPause.gameObject.SetActive(true);
					}

				}
				break;
				case TipoBoton.RESUME:
				{			
					if(Singleton.isMultiplayer)
					{
						// Multiplayer resume hides the scores and both the pause and end-race
						// panels.
						LapCounterMPScript.DisableScores();
						pnlPauseMP.gameObject.SetActive(false);
						pnlEndRace.gameObject.SetActive(false);
					}
					else
					{
						Time.timeScale = 1f;
						SoundMngrScript.ResumeSoundEffects();
						pnlPause.gameObject.SetActive(false);
					}
				}
				break;
				case TipoBoton.RETRY:
				{
				
                    // Each race costs fuel; with an empty tank the refill panel is shown instead and
                    // a paused race stays paused.
                    if (Singletone<InAppShop>.instance.gasTank > 0)
                    {
                        // timeScale carries over into the next scene, so it is reset before the
                        // reload; otherwise a retry from the pause panel would start frozen.
                        Time.timeScale = 1f;
                        Application.LoadLevel(Application.loadedLevel);
                    }
                    else
                        notEnoughtGas.gameObject.SetActive(true);
				}
				break;
				case TipoBoton.NEXT:
				{
                    // Reset before the fuel check, so a press with an empty tank also unpauses the
                    // game while the refill panel opens.
                    Time.timeScale = 1f;

                    // Tracks 1 to 7 advance to the next track, track 8 wraps to Track1, and any
                    // other number does nothing.
                    if (trackNumber < 8)
                    {
                        if (Singletone<InAppShop>.instance.gasTank > 0)
                        {
                            Singleton.GetInstance().trackSelected = "Track" + (trackNumber + 1);
                            Singleton.GetInstance().currentTrack = Singleton.GetInstance().trackSelected;
                            // tracks[trackNumber] is the next track for the same 1-based reason, e.g. trackNumber = 3
                            // selects "Track4" and tracks[3].
                            Singleton.GetInstance().trackNameSelected = Singleton.GetInstance().tracks[trackNumber].trackName;
                            Application.LoadLevel(Singleton.GetInstance().trackSelected);
                        }
                        else
                            notEnoughtGas.gameObject.SetActive(true);
                    }
                    else if (trackNumber == 8)
                    {
                        if (Singletone<InAppShop>.instance.gasTank > 0)
                        {
                            Singleton.GetInstance().trackSelected = "Track1";
                            Singleton.GetInstance().currentTrack = Singleton.GetInstance().trackSelected;
                            // tracks[0] is Track1's entry, matching the wrap to the first track.
                            Singleton.GetInstance().trackNameSelected = Singleton.GetInstance().tracks[0].trackName;
                            Application.LoadLevel(Singleton.GetInstance().trackSelected);
                        }
                        else
                            notEnoughtGas.gameObject.SetActive(true);
                    }
				}
				break;
				case TipoBoton.MAIN_MENU:
				{
					if(Singleton.isMultiplayer)
					{
						// Multiplayer leaves through the TrackLogic object's ILeaveTheGame handler
						// instead of loading the menu directly.
						GameObject.FindGameObjectWithTag("TrackLogic").SendMessage("ILeaveTheGame");
					}
					else
					{
						// timeScale is restored first because it would carry over into the menu
						// scene.
						Time.timeScale = 1f;
						Application.LoadLevel(Singleton.SCENE_MENU);
					}
				}
				break;
			}
		}
	}
	
}
