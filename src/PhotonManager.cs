/*
 * Connects to Photon from the lobby and moves the client into the race level. Awake checks
 * reachability, connects, reads the player name, room name and minimum user count from
 * PlayerPrefs, and sets network options. Room callbacks read the level name and lap count from the
 * room's custom properties and then load the level. Failure callbacks leave a message in
 * failConnectMesage, which Update passes to the error label on the next frame and then clears.
 */
using UnityEngine;
using System.Collections;

public class PhotonManager : Photon.MonoBehaviour  
{
	
	
		public GameObject PopupLostConnection;
		public GameObject PopupJoinRandomFailed;
	

		
		public string playerName = "xxxxx";
		public string roomName = "xxxxx";
		
		public int networkRate = 30;
		public int networkRateOnSerialize = 15;
		
		public int minNumUsers = 2;
	
		private string failConnectMesage = string.Empty;

		private UILabel errorLabel;
		
		// Use this for initialization
		void Awake ()
		{
		
			errorLabel = GameObject.Find ("lblError").GetComponent<UILabel>();
	
			// check internet
			//
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				PopupLostConnection.SetActive(true);
			}
			
			if (!PhotonNetwork.connected)
			{			
				PhotonNetwork.ConnectUsingSettings("v1.0"); // version of the game/demo. used to separate older clients from newer ones (e.g. if incompatible)
			}
		
			
			// Without a saved name, the player becomes "Guest" plus a number from 1 to 9998, since
			// Random.Range excludes the integer maximum.
			playerName = PlayerPrefs.GetString("playerName", "Guest" + Random.Range(1,9999));
			PhotonNetwork.playerName = playerName;
			
			roomName = PlayerPrefs.GetString("roomName", "room1");
			
			minNumUsers = PlayerPrefs.GetInt("minimunNumUsers", 4);
			
			// Scenes the master client loads with PhotonNetwork.LoadLevel are loaded by the other
			// clients too, and objects a player instantiated are removed when that player leaves.
			PhotonNetwork.automaticallySyncScene = true;
			PhotonNetwork.autoCleanUpPlayerObjects = true;
	
			PhotonNetwork.sendRate = networkRate;
			PhotonNetwork.sendRateOnSerialize = networkRateOnSerialize;
	
		}
		
		void Update()
		{
			// If the error label is not in the scene, the message is dropped, because it is
			// cleared either way.
			if (failConnectMesage != string.Empty)
			{
				GameObject errorS = GameObject.Find("lblError");
				if (errorS != null)
				{
					errorS.SendMessage("ShowError", failConnectMesage);
				}
				
				failConnectMesage = string.Empty;
			}

		}
		
		private void OnJoinedRoom()
		{
		    Debug.Log("This client has joined to a room");
						
		    // Incoming network messages are held while the race level loads, so RPCs do not reach
		    // a scene that is being replaced.
		    PhotonNetwork.isMessageQueueRunning = false;
			
			string nameLevel = PhotonNetwork.room.customProperties["l"].ToString();
			Debug.Log ("Joining in Level: " + nameLevel);
			
			// Only the part before the first underscore is kept as the track id, e.g. "Track3_MP"
			// gives "Track3", the form LapCounterMP's leaderboard switch expects. int.Parse throws
			// if "nl" is not an integer.
			Singleton.GetInstance().trackSelectedMP = nameLevel.Split('_')[0];
			Singleton.GetInstance().numberLapsMP = int.Parse(PhotonNetwork.room.customProperties["nl"].ToString());
			
			Debug.Log ("PhotonManager - OnJoinedRoom: " + nameLevel + "- Laps: " + Singleton.GetInstance().numberLapsMP.ToString());
			
			PhotonNetwork.LoadLevel (nameLevel);
		}
		
		private void OnCreatedRoom()
		{
			Debug.Log ("This client has created a room. Loading the custom properties Levelname");
			
			PhotonNetwork.isMessageQueueRunning = false;
			PhotonNetwork.automaticallySyncScene = true;
					
			string nameLevel = PhotonNetwork.room.customProperties["l"].ToString();
			Debug.Log ("PhotonManager - Creando sala: " + nameLevel);
			
			PhotonNetwork.LoadLevel (nameLevel);
		}
		
		
		IEnumerator OnLeftRoom()
		{
			Debug.Log("GameMP_Manager: OnLeftRoom, Player leaving the room.");
			PhotonNetwork.Disconnect();
			Debug.Log ("Disconecting from Photon MasterServer.");
			
			// Waits one frame at a time until Photon leaves the Disconnecting and Connected
			// states, then returns to the menu scene.
			while(PhotonNetwork.connectionState == ConnectionState.Disconnecting || PhotonNetwork.connectionState == ConnectionState.Connected)
			{
				yield return 0;
			}
			
			
			PhotonNetwork.LoadLevel(Singleton.SCENE_MENU);
		}
		
		private void OnConnectedToPhoton()
		{
			Debug.Log("This client has connected to a server");
			
			failConnectMesage = string.Empty;
		}
		
		private void OnDisconnectedFromPhoton()
		{
			Debug.Log("This client has disconnected from the server");
			
			// The pending error message is cleared only when the lost-connection popup is not
			// showing.
			if (!PopupLostConnection.activeSelf)
			{
				failConnectMesage = string.Empty;
			}
		}
		
		private void OnFailedToConnectToPhoton(object parameters)
		{
			Debug.Log("Failed to connect to Photon: " + parameters);
			
			PopupLostConnection.SetActive(true);
		}
		
		private void OnPhotonCreateRoomFailed()
		{
			
			Debug.Log("A CreateRoom call failed, most likely the room name is already in use.");
			
	        failConnectMesage = "room name is already in use.";
		}
		
		private void OnPhotonJoinRoomFailed()
		{
			Debug.Log("A JoinRoom call failed, most likely the room name does not exist or is full.");
			
	        failConnectMesage = "room does not exist or is full.";
		}
		
	    private IEnumerator OnPhotonRandomJoinFailed()
	    {
	        Debug.Log("A JoinRandom room call failed, most likely there are no rooms available.");
			
			failConnectMesage = "no rooms were available.";
			PopupJoinRandomFailed.SetActive(true);
			
			// The popup stays for two seconds, then a press is sent to the Create Room button so a
			// room is created instead; DontRequireReceiver avoids an error if nothing handles
			// OnPress.
			yield return new WaitForSeconds(2.0f);
			PopupJoinRandomFailed.SetActive(false);
			
			GameObject.Find("Create Room").SendMessage("OnPress",false,SendMessageOptions.DontRequireReceiver);
			
			
	    }
	
}
