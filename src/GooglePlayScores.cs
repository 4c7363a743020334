/*
 * Button script for the leaderboard screen: each instance holds a TipoBoton value chosen per
 * button and acts on it when the press is released. TRACK1 opens the Track1 leaderboard if Google
 * Play is connected, otherwise it logs and asks the connection to connect. BACK loads the menu
 * scene. The two event handlers at the end show the Track1 public all-time score (or an error) and
 * request the player load.
 */
using UnityEngine;
 
public class GooglePlayScores : MonoBehaviour {
	
	/// <summary>
	/// Unity stores the selected enum value as its integer, so reordering or inserting members
	/// changes which action existing buttons have.
	/// </summary>
	public enum TipoBoton{
		TRACK1 ,
		TRACK2 ,
		TRACK3 ,
		TRACK4 ,
		TRACK5 ,
		TRACK6 ,
		TRACK7 ,
		TRACK8 ,
		BACK
	}
	
	
	// Preset LeaderBoards
	private const string LEADERBOARD1_NAME = "Track1";
	private const string LEADERBOARD1_ID   = "YOUR_LEADERBOARD1_ID";
	
	private const string LEADERBOARD2_NAME = "Track2";
	private const string LEADERBOARD2_ID   = "YOUR_LEADERBOARD2_ID";
	
	private const string LEADERBOARD3_NAME = "Track3";
	private const string LEADERBOARD3_ID   = "YOUR_LEADERBOARD3_ID";
	
	private const string LEADERBOARD4_NAME = "Track4";
	private const string LEADERBOARD4_ID   = "YOUR_LEADERBOARD4_ID";
	
	private const string LEADERBOARD5_NAME = "Track5";
	private const string LEADERBOARD5_ID   = "YOUR_LEADERBOARD5_ID";
	
	private const string LEADERBOARD6_NAME = "Track6";
	private const string LEADERBOARD6_ID   = "YOUR_LEADERBOARD6_ID";
	
	private const string LEADERBOARD7_NAME = "Track7";
	private const string LEADERBOARD7_ID   = "YOUR_LEADERBOARD7_ID";
	
	private const string LEADERBOARD8_NAME = "Track8";
	private const string LEADERBOARD8_ID   = "YOUR_LEADERBOARD8_ID";
	
	public GooglePlayScores.TipoBoton tipo;

	/// <summary>
	/// Acts only on release (isPressed false), and only while this component is enabled.
	/// </summary>
	void OnPress(bool isPressed){	
		if(  enabled == true  &&  !isPressed)	
		{
			switch( tipo )
			{
			case TipoBoton.TRACK1:
				
				Debug.Log("GooglePlayManager State  -> " +  GooglePlayConnection.state.ToString ());
				
				
				if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) 
				{
					// The board is opened by its name constant, while OnLeaderBoardsLoaded looks
					// scores up by the ID constant.
					Singletone<GooglePlayManager>.instance.showLeaderBoard (LEADERBOARD1_NAME);
				} 
				else 
				{				
					Debug.Log("Cannot load highscores, GooglePlayManager is disconected.");
					// Only a connection request is made; the leaderboard is not opened afterwards,
					// so the button must be pressed again once connected.
					Singletone<GooglePlayConnection>.instance.connect();				
				}
				break;
				
			case TipoBoton.BACK:
				
				Application.LoadLevel(Singleton.SCENE_MENU);
				
				break;
			}
		}
		
		
	}
	
	//--------------------------------------
	// LEADERBOARD EVENTS
	//--------------------------------------
	
	private void OnLeaderBoardsLoaded(CEvent e) {
		// The handler removes itself before reading the result, so each registration shows one
		// message.
		Singletone<GooglePlayManager>.instance.removeEventListener ("leaderboards_loeaded", OnLeaderBoardsLoaded);

		GooglePlayResult result =  e.data as GooglePlayResult;
		if(result.isSuccess) {
			// Reads the Track1 score from the public collection over the all-time span, looked up
			// by leaderboard ID.
			AndroidNative.showMessage("Track1  score", Singletone<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD1_ID).GetScore(GPCollectionType.COLLECTION_PUBLIC, GPBoardTimeSpan.TIME_SPAN_ALL_TIME).ToString ());
		} else {
			AndroidNative.showMessage("OnLeaderBoardsLoaded error: ", result.message);
		}
	}
	
	
	
	//--------------------------------------
	// CONNECTION EVENTS
	//--------------------------------------
	
	private void OnPlayerConnected() {
		// Player loading starts here; its result arrives later through the manager's events.
		Singletone<GooglePlayManager>.instance.loadPlayer();
	}
}
