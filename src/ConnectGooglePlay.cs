/*
 * Keeps a persistent object that listens to Google Play connection and manager events and tracks a
 * player label. Start subscribes handlers for connect, disconnect, achievement updates, player
 * loading and score submission, then starts the connection and schedules a state check two seconds
 * later. When a player connects, the player is loaded, and the player_loaded result sets
 * playerLabel to the player's name or to an error text; a disconnect resets it. On quit the
 * session is closed if connected, and the handlers are removed from each manager not yet
 * destroyed.
 */
using UnityEngine;

public class ConnectGooglePlay : MonoBehaviour {
	private const string iOSClientID   = "YOUR_IOS_CLIENT_ID";
	
	/// <summary>
	/// Starts with the disconnected text and is rewritten by OnPlayerInfoLoaded and
	/// OnPlayerDisconnected.
	/// </summary>
	private string playerLabel = "Player disconnected";
	
	void Start () {
		
		//DDOL
		DontDestroyOnLoad (gameObject);
		
		//CHOSEN SINGLETONE CONNECTION FOR INITIALIZING BEST FUNC
		Singletone<GooglePlayConnection>.instance.addEventListener ("player_connected", OnPlayerConnected);
		// Every handler added in Start is removed in OnApplicationQuit, so the two lists must be
		// changed together.
		Singletone<GooglePlayConnection>.instance.addEventListener ("player_disconnected", OnPlayerDisconnected);
		
		//ACHIVEMENTS
		Singletone<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchivmentUpdated);
		
		//PLAYER
		Singletone<GooglePlayManager>.instance.addEventListener("player_loaded", OnPlayerInfoLoaded);
		
		//LEADER BRADS
		Singletone<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
		
		
		// If a session is already connected when this object starts, the player load is requested
		// at once instead of waiting for a player_connected event.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			//OnConnected
			OnPlayerConnected();
		}
		
		Singletone<GooglePlayConnection>.instance.start (5);
		
		// Invoke finds the method by its name string, so renaming ConnectPlayer without changing
		// this text silently stops the delayed check.
		Invoke("ConnectPlayer",2.0f);
		

	}
	
	private void ConnectPlayer()
	{
		Debug.Log ("GooglePlayManager State  -> " +  GooglePlayConnection.state.ToString ());
		GooglePlayConnection.CheckState ();	
	}
	
	
	
	//--------------------------------------
	// ACHIVMENTS EVENTS
	//--------------------------------------
	
	private void OnAchivmentsLoaded(CEvent e) {	
		// The handler removes itself first, so each registration yields exactly one message.
		Singletone<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
		
		// The as cast gives null for data of another type, so the isSuccess read below depends on
		// the event carrying a GooglePlayResult.
		GooglePlayResult result =  e.data as GooglePlayResult;
		if(result.isSuccess) {
			AndroidNative.showMessage("OnAchivmentsLoaded", "Total Achivments: " + Singletone<GooglePlayManager>.instance.achievements.Count.ToString());
		} else {
			AndroidNative.showMessage("OnAchivmentsLoaded error: ", result.message);
		}
	}
	private void OnAchivmentUpdated(CEvent e) {
		GooglePlayResult result =  e.data as GooglePlayResult;
	}

	//--------------------------------------
	// LEADERBOARD EVENTS
	//--------------------------------------
	
	private void OnScoreSubmited(CEvent e) {
		GooglePlayResult result =  e.data as GooglePlayResult;
	}
	
	//--------------------------------------
	// PLAYER EVENTS
	//--------------------------------------
	
	
	private void OnPlayerInfoLoaded(CEvent e) {
		GooglePlayResult result =  e.data as GooglePlayResult;
		if(result.isSuccess) {
			playerLabel = Singletone<GooglePlayManager>.instance.player.name;
		} else {
			playerLabel = "error: " + result.message;
		}		
	}
	
	
	//--------------------------------------
	// CONNECTION EVENTS
	//--------------------------------------
	
	private void OnPlayerConnected() {
		// The load finishes asynchronously and its result comes back through the player_loaded
		// event to OnPlayerInfoLoaded.
		Singletone<GooglePlayManager>.instance.loadPlayer();
	}
	
	private void OnPlayerDisconnected() {
		playerLabel = "Player disconnected";
	}
	
	
	
	void OnApplicationQuit () {		
		//dispose managers
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			Singletone<GooglePlayConnection>.instance.disconnect();
		}
		
		// Listeners are removed only from singletons not marked destroyed, so this cleanup skips
		// any manager already torn down during quit.
		if (!Singletone<GooglePlayConnection>.IsDestroyed) {
			Singletone<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
			Singletone<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
			
		}
		
		if (!Singletone<GooglePlayManager>.IsDestroyed) {		
			Singletone<GooglePlayManager>.instance.removeEventListener("achievement_updated", OnAchivmentUpdated);
			Singletone<GooglePlayManager>.instance.removeEventListener("player_loaded", OnPlayerInfoLoaded);
			Singletone<GooglePlayManager>.instance.removeEventListener ("score_submited", OnScoreSubmited);
			
		}
	}
}
