/*
 * Wraps native iOS Google Play sign-in calls and tracks the connection state that native code
 * reports back. start, connect and disconnect forward to the plugin only on the iPhone player and
 * return silently elsewhere. OnStateChange turns numeric state ids into the static state and
 * dispatches connected or disconnected events. OnSignInRequired dispatches its own event.
 * DontDestroyOnLoad keeps the object alive across scene loads.
 */
using UnityEngine;

using System.Runtime.InteropServices;

public class IOSGooglePlayConnection : Singletone<IOSGooglePlayConnection>  {

	public const string PLAYER_CONNECTED 		= "player_connected";
	public const string PLAYER_DISCONNECTED 	= "player_disconnected";
	public const string PLAYER_SIGH_IN_REQUIRED	= "player_sigh_in_required";
	/// <summary>
	/// Static, so it is readable without an instance; it stays unconfigured until the first state
	/// report.
	/// </summary>
	private static GPConnectionState _state = GPConnectionState.STATE_UNCONFIGURED;

	//--------------------------------------
	// DLL Imports
	//--------------------------------------
	
	[DllImport ("__Internal")]
	static extern void _GPstart(string clientID);
	
	[DllImport ("__Internal")]
	static extern void _GPconnect();
	
	[DllImport ("__Internal")]
	static extern void _GPdisconnect();

	
	//--------------------------------------
	// INITIALIZE
	//--------------------------------------

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public void start(string clientID) {

		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		} 
		_GPstart(clientID);
		
	}
	
	public void connect() {

		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		} 
		_GPconnect();
		
	}
	
	public void disconnect() {

		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		} 

		_GPdisconnect();

	}

	/// <summary>
	/// Returns true only when connected. When disconnected it also requests a reconnect. In any
	/// other state it just returns false.
	/// </summary>
	public static bool CheckState() {

		switch(state) {

			case GPConnectionState.STATE_CONNECTED:
				return true;
			case GPConnectionState.STATE_DISCONNECTED:
				IOSGooglePlayConnection.instance.connect();
				return false;
		}

		return false;

	}

	public static GPConnectionState state {
		get {
			return _state;
		}
	}

	
	//--------------------------------------
	// EVENTS
	//--------------------------------------

	void OnSignInRequired(string data)  {
		dispatch(PLAYER_SIGH_IN_REQUIRED);
	}

	void OnStateChange(string data) {
		
		// The state arrives as a decimal string: "3" becomes STATE_CONNECTED. Any other id leaves
		// the state unchanged but is still logged.
		int stateId = System.Convert.ToInt32(data);
		
		switch(stateId) {
			
			case 0:
				_state = GPConnectionState.STATE_UNCONFIGURED;
				break;
			
			case 1:
				_state = GPConnectionState.STATE_DISCONNECTED;
				dispatch(PLAYER_DISCONNECTED);
				break;
			
			case 2:
				_state = GPConnectionState.STATE_CONNECTING;
				break;
			
			case 3:
				_state = GPConnectionState.STATE_CONNECTED;
				dispatch(PLAYER_CONNECTED);
				break;
			
			
		}


		Debug.Log("State Changed -> " + _state.ToString());
		
	}

}
