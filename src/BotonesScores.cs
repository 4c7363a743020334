/*
 * Runs the scores screen across three panels. The CHAMPIONSHIP, QUICKRACE and MULTIPLAYER buttons
 * store 1, 0 or 2 in Singleton.typeScoreSelected and switch from the main panel to the track
 * panel. A track button then either fills labelScores from the local score tables through
 * showTrackScore, when isScoresLocal is set, or opens the Google Play leaderboard for that track
 * and mode if the connection check passes. MAIN_MENU shows both loading messages and loads the
 * menu scene.
 */
using UnityEngine;

public class BotonesScores : MonoBehaviour
{
	/// <summary>
	/// TRACK01 to TRACK08 map to trackScoreSelected 0 to 7, and each has one leaderboard id per
	/// mode.
	/// </summary>
	public enum TipoBoton
	{
		CHAMPIONSHIP, QUICKRACE, MULTIPLAYER, TRACK01, TRACK02, TRACK03, TRACK04,
		TRACK05, TRACK06, TRACK07, TRACK08, MAIN_MENU
	};

	public TipoBoton tipo = TipoBoton.MAIN_MENU;
	public GameObject PanelMain;
	public GameObject PanelTracks;
	public GameObject PanelScores;
	public UILabel labelScores;
	public GameObject loadingMsg1;
	public GameObject loadingMsg2;
	
	/// <summary>
	/// When set, every online track press logs the Google Play state first.
	/// </summary>
	public bool  showDebug; 
	
	void OnPress (bool isPressed)
	{
		if (enabled && !isPressed) {
			switch (tipo) {
				case TipoBoton.CHAMPIONSHIP:
				{
					// Codes are 1 for championship, 0 for quick race and 2 for multiplayer; the
					// track buttons and showTrackScore read this static value later.
					Singleton.typeScoreSelected = 1;
					PanelMain.SetActive(false);
					PanelTracks.SetActive(true);
				}
				break;
				case TipoBoton.QUICKRACE:

				{
					Singleton.typeScoreSelected = 0;
					PanelMain.SetActive(false);
					PanelTracks.SetActive(true);
				}
				break;
				case TipoBoton.MULTIPLAYER:
				{					
					Singleton.typeScoreSelected = 2;
					PanelMain.SetActive(false);
					PanelTracks.SetActive(true);
				}
				break;
				case TipoBoton.TRACK01:
				{
					// Local mode stores the 0-based track index and draws the table; online mode
					// skips trackScoreSelected and goes straight to the leaderboard.
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						Singleton.trackScoreSelected = 0;
						showTrackScore();
					}
					else
					{	
						if(showDebug)
							Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        // Nothing opens when the check returns false.
                        bool status = GooglePlayConnection.CheckState();
						if(status == true)
						{
							// Each mode code picks its own leaderboard id; any other value opens
							// none.
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_volcano_island_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_volcano_island_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_volcano_island_multiplayer");
							}
						}
					}
				}
				break;
				case TipoBoton.TRACK02:
				{
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						// Same flow as TRACK01, with index 1 and this track's leaderboards.
						Singleton.trackScoreSelected = 1;
						showTrackScore();
					}
					else
					{
						if(showDebug)
						  Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        bool status = GooglePlayConnection.CheckState();
						if(status == true)
					    {
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_maya_territory_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_maya_territory_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_maya_territory_multiplayer");
							}
						}
						
					}
				}
				break;
				case TipoBoton.TRACK03:
				{
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						// Index 2, the third row of the score tables.
						Singleton.trackScoreSelected = 2;
						showTrackScore();
					}
					else
					{
						if(showDebug)
						   Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        bool status = GooglePlayConnection.CheckState();
					    if(status == true)
					    {
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_cake_paradise_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_cake_paradise_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_cake_paradise_multiplayer");
							}
						} 
					}
				}
				break;
				case TipoBoton.TRACK04:
				{
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						// Index 3, the fourth row of the score tables.
						Singleton.trackScoreSelected = 3;
						showTrackScore();
					}
					else
					{
					    if(showDebug)
					      Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        bool status = GooglePlayConnection.CheckState();
					    if(status == true)
						{
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_north_pole_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_north_pole_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_north_pole_multiplayer");
							}
						}
					}
				}
				break;
				case TipoBoton.TRACK05:
				{
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						// Index 4, the fifth row of the score tables.
						Singleton.trackScoreSelected = 4;
						showTrackScore();
					}
					else
					{
					    if(showDebug)
						   Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        bool status = GooglePlayConnection.CheckState();
						if(status == true)
						{
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_temple_of_pharaoh_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_temple_of_pharaoh_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_temple_of_pharaoh_multiplayer");
							}
						}
					}
				}
				break;
				case TipoBoton.TRACK06:
				{
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						// Index 5, the sixth row of the score tables.
						Singleton.trackScoreSelected = 5;
						showTrackScore();
					}
					else
					{
					    if(showDebug)
						   Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        bool status = GooglePlayConnection.CheckState();
						if(status == true)
						{
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_sound_system_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_sound_system_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_sound_system_multiplayer");
							}
						}
					}
				}
				break;
				case TipoBoton.TRACK07:
				{
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						// Index 6, the seventh row of the score tables.
						Singleton.trackScoreSelected = 6;
						showTrackScore();
					}
					else
					{
					    if(showDebug)
						   Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        bool status = GooglePlayConnection.CheckState();
						if(status == true)
						{
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_kitchen_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_kitchen_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_kitchen_multiplayer");
							}
						}
					}
				}
				break;
				case TipoBoton.TRACK08:
				{
					if(Singleton.GetInstance().isScoresLocal == true)
					{
						// Index 7, the last of the eight tracks.
						Singleton.trackScoreSelected = 7;
						showTrackScore();
					}
					else
					{
					    if(showDebug)
						    Debug.Log("Scores State  -> "+GooglePlayConnection.state);

                        bool status = GooglePlayConnection.CheckState();
						if(status == true)
						{
							if(Singleton.typeScoreSelected == 1)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_moon_station_championship");
							}
							else if(Singleton.typeScoreSelected == 0)
							{
						   	   Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_moon_station_quickrace");
							}
							else if(Singleton.typeScoreSelected == 2)
							{
								Singletone<GooglePlayManager>.instance.showLeaderBoard("leaderboard_moon_station_multiplayer");
							}
						}
					    
					}
				}
				break;
				case TipoBoton.MAIN_MENU:
				{
					// Both loading messages are turned on before the menu scene loads.
					loadingMsg1.SetActive(true);
					loadingMsg2.SetActive(true);
					Application.LoadLevel(Singleton.SCENE_MENU);				
				}
				break;
			}
		}
	}

	/// <summary>
	/// Builds one text block of Singleton.NUM_SCORES rows for the selected track, each row holding
	/// rank, the name padded to 15 characters, then the time. Code 1 reads scoreChampionList; any
	/// other code, including multiplayer's 2, reads scoreQuickList.
	/// </summary>
	private void showTrackScore()
	{
		// Swaps the track panel for the score panel before the text is built.
		PanelTracks.SetActive(false);
		PanelScores.SetActive(true);

		string textScores = string.Empty;
		Debug.Log("Scores - scoreSelected: "+Singleton.typeScoreSelected+" - Track: "+Singleton.trackScoreSelected);
		
		for (int i = 0; i < Singleton.NUM_SCORES; i++) { 
			// E.g. rank 1 gives "1.   " and then three more spaces from the next line.
			textScores += (i+1) + ".   ";
			// Only the first row gets these extra spaces, once before the name and again before
			// the time.
			if(i == 0){ textScores += "   "; }
			
			// Kept apart from textScores so its length can drive the padding below.
			string tmpName=string.Empty;
			if(Singleton.typeScoreSelected == 1)
			{
			  	tmpName = Singleton.GetInstance ().scoreChampionList [Singleton.trackScoreSelected, i].name;				
				textScores += tmpName;
				
			}
			else
			{
			    tmpName = Singleton.GetInstance ().scoreQuickList [Singleton.trackScoreSelected, i].name;				
				textScores += tmpName;
				
			}
			
			int tmpNameLength = tmpName.Length;
			// Pads names shorter than 15 characters up to 15, e.g. a 6-letter name gets 9 spaces;
			// longer names get none and push the time to the right.
			for(int a=tmpNameLength; a<15; a++)
			{
			   textScores += " ";
			}
			
			if(i == 0){ textScores += "   "; }
			if(Singleton.typeScoreSelected == 1)
			{
			   // Each row ends with a newline, so the label shows one row per line.
			   textScores+= Singleton.GetInstance().scoreChampionList[Singleton.trackScoreSelected, i].time + "\n";
			}
			else
			{
			   textScores+= Singleton.GetInstance().scoreQuickList[Singleton.trackScoreSelected, i].time + "\n";
			}
		}
		
		// The label text is replaced in one assignment once the whole table is built.
		labelScores.text = textScores;
	}
	
}
