/*
 * Demo component whose buttons call load, update and delete on the shared cloud manager for state
 * slot 0, and whose listeners log each result. Load and update events share one handler. Conflicts
 * go to a second handler, which also prints the server's copy.
 */
using UnityEngine;

public class IOSGoogleCloudUseExample : MonoBehaviour {




	/// <summary>
	/// Subscribes before any button can issue a request, so the first load or update result already
	/// has a listener.
	/// </summary>
	void Awake() {
		IOSGoogleCloudManager.instance.addEventListener ("state_loaded", OnStateUpdated);
		IOSGoogleCloudManager.instance.addEventListener ("state_updated", OnStateUpdated);
		IOSGoogleCloudManager.instance.addEventListener ("state_conflict", OnStateConflict);
	}

	void OnGUI() {
	
		if(GUI.Button(new Rect(490, 70, 150, 50), "Load All States")) {
			IOSGoogleCloudManager.instance.loadAllStates();
		}
		
		if(GUI.Button(new Rect(490, 130, 150, 50), "Load Sate")) {
			IOSGoogleCloudManager.instance.loadState(0);
		}

		
		if(GUI.Button(new Rect(490, 190, 150, 50), "Update state")) {
			IOSGoogleCloudManager.instance.updateState(0, "Hello cloud data");
		}

		
		if(GUI.Button(new Rect(490, 250, 150, 50), "Delete state")) {
			IOSGoogleCloudManager.instance.deleteState(0);
			// The delete listener is added on each press and removes itself in OnStateDeleted, so
			// it stays attached only until a key_deleted event arrives.
			IOSGoogleCloudManager.instance.addEventListener ("key_deleted", OnStateDeleted);
		}


	}

	void OnStateConflict(CEvent e) {
		GoogleCloudResult result = e.data as GoogleCloudResult;

		// Logs the local data next to the server's conflicting data so the two versions can be
		// compared.
		Debug.Log("OnStateUpdated: " + result.message +   "\n State ID: " + result.stateKey +  "\n State Data: " + result.stateData + "\n State Conflict: " + result.serverConflictData);

	}

	void OnStateUpdated(CEvent e) {
		GoogleCloudResult result = e.data as GoogleCloudResult;
		
		Debug.Log("OnStateUpdated:  " + result.message +   "\n State ID: " + result.stateKey +  "\n State Data: " + result.stateData);

	}

	void OnStateDeleted(CEvent e) {
		// Unsubscribes first, so each registration made by a delete press handles one event.
		IOSGoogleCloudManager.instance.removeEventListener ("key_deleted", OnStateDeleted);

		GoogleCloudResult result = e.data as GoogleCloudResult;
		Debug.Log("OnKeyDeleted:  " + result.message  + "\n for state key: " + result.stateKey.ToString());
	}
	
}
