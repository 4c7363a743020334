/*
 * Multiplayer lobby drawn with immediate-mode GUI. Awake connects if needed and sets the player
 * name, either from PlayerPrefs or as a random guest name. OnGUI shows a connecting notice until
 * connected and draws nothing once in a room. Otherwise it offers name editing, joining or
 * creating a room by name, and a room list with join buttons. The created- and joined-room
 * callbacks pause the message queue and load the level named in the room's "levelName" property.
 * The failure callbacks only log and store a message.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Simple Main menu - starts a game by loading a level.
/// </summary>
public class MainMenuVik : Photon.MonoBehaviour
{
	public UIButton[] enableButtons;

	void Awake()
	{
		if (!PhotonNetwork.connected)
		{
			PhotonNetwork.ConnectUsingSettings("v1.0");
		}

		// Random.Range with int bounds excludes the upper one, so the guest number runs from 1 to
		// 9998. It is used only when no name is stored.
		PhotonNetwork.playerName = PlayerPrefs.GetString("playerName", "Guest" + Random.Range(1,9999));
		
		// this makes sure we can use PhotonNetwork.LoadLevel() on the master client and all clients in the same room sync their level automatically
		PhotonNetwork.automaticallySyncScene = true;
		PhotonNetwork.autoCleanUpPlayerObjects = true;
	}

	string roomName = "myRoom";
	Vector2 scrollPos = Vector2.zero;

	/// <summary>
	/// GUI for connecting and creating rooms.. low budged, but we'll take it.
	/// </summary>
	void OnGUI()
	{
		if (!PhotonNetwork.connected)
		{
			ShowConnectingGUI();
			return;   // dont render the ui
		}

		if (PhotonNetwork.room != null)
		{
			return;  // dont render the ui
		}

		// Centers a 400x300 area: on a 1280x720 screen it starts at (440, 210).
		GUILayout.BeginArea(new Rect((Screen.width - 400) / 2, (Screen.height - 300) / 2, 400, 300));

		if (GUILayout.Button("Return Main Menu"))
		{
			foreach(UIButton button in enableButtons)
			{
				NGUITools.SetActive(button.gameObject, true);
			}
			// Turning this component off stops OnGUI from being called after the NGUI buttons come
			// back.
			enabled= false;
		}

		GUILayout.BeginHorizontal();
			GUILayout.Label("Player name:", GUILayout.Width(150));
			PhotonNetwork.playerName = GUILayout.TextField(PhotonNetwork.playerName);
			if (GUI.changed)
			{
				PlayerPrefs.SetString("playerName", PhotonNetwork.playerName);
			}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(15);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("JOIN ROOM:", GUILayout.Width(150));
		roomName = GUILayout.TextField(roomName);
		if (GUILayout.Button("GO"))
		{
			PhotonNetwork.JoinRoom(roomName);
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("CREATE ROOM:", GUILayout.Width(150));
		// Both text fields edit the same roomName, so JOIN and CREATE always use the same name.
		roomName = GUILayout.TextField(roomName);
		if (GUILayout.Button("GO"))
		{
			// Creates a visible, open room for at most 2 players. "levelName" is stored as a room
			// property and listed in the lobby, and the room callbacks read it to choose the
			// level.
			PhotonNetwork.CreateRoom(roomName, true, true, 2, new ExitGames.Client.Photon.Hashtable{{"levelName", "HeroMultiplayer1"}}, new string[]{"levelName"});

		}
		GUILayout.EndHorizontal();

		GUILayout.Space(30);

		GUILayout.Label("ROOM LISTING:");
		if (PhotonNetwork.GetRoomList().Length == 0)
		{
			GUILayout.Label("..no games available..");
		}
		else
		{
			scrollPos = GUILayout.BeginScrollView(scrollPos);

			foreach (RoomInfo game in PhotonNetwork.GetRoomList())
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(game.name + " " + game.playerCount + "/" + game.maxPlayers);
				if (GUILayout.Button("JOIN"))
				{
					PhotonNetwork.JoinRoom(game.name);
				}
				GUILayout.EndHorizontal();
			}

			GUILayout.EndScrollView();
		}

		GUILayout.EndArea();
	}

	void ShowConnectingGUI()
	{
		GUILayout.BeginArea(new Rect((Screen.width - 400) / 2, (Screen.height - 300) / 2, 400, 300));

		GUILayout.Label("MainMenuVik: Connecting to Photon server.");
		GUILayout.Label("Hint: This demo uses a settings file and logs the server address to the console.");

		GUILayout.EndArea();
	}
	
	void OnJoinedRoom()
	{
		Debug.Log("MainMenuVik: This client has joined to a room");
		
		
		// Pausing the queue keeps incoming network messages from being dispatched while the level
		// loads.
		PhotonNetwork.isMessageQueueRunning = false;
		PhotonNetwork.automaticallySyncScene = true;
		
		string levelName = PhotonNetwork.room.customProperties["levelName"].ToString();
		
		PhotonNetwork.LoadLevel(levelName);
		
	}


	
	void OnCreatedRoom()
	{
		Debug.Log("MainMenuVik: This client has created a room. Loading the custom properties Levelname");
		
		
		PhotonNetwork.isMessageQueueRunning = false;
		PhotonNetwork.automaticallySyncScene = true;
		
		
		string levelName = PhotonNetwork.room.customProperties["levelName"].ToString();
		
		PhotonNetwork.LoadLevel(levelName);
	}

	/// <summary>
	/// Holds the text of the latest connection or room failure; a successful connection resets it
	/// to empty.
	/// </summary>
	string failConnectMesage = string.Empty;

	void OnConnectedToPhoton()
	{
		Debug.Log("MainMenuVik: This client has connected to a server");
		failConnectMesage = string.Empty;
	}

	void OnDisconnectedFromPhoton()
	{
		Debug.Log("MainMenuVik: This client has disconnected from the server");
		failConnectMesage = "Disconnected from Photon";
	}
	
	void OnFailedToConnectToPhoton(ExitGames.Client.Photon.StatusCode status)
	{
		Debug.Log("MainMenuVik: Failed to connect to Photon: " + status);
		failConnectMesage = "Failed to connect to Photon: " + status;
	}

	void OnPhotonCreateRoomFailed()
	{
		Debug.Log("MainMenuVik: A CreateRoom call failed, most likely the room name is already in use.");
		failConnectMesage = "Could not create new room, the name is already in use.";
	}
	
	void OnPhotonJoinRoomFailed()
	{
		Debug.Log("MainMenuVik: A JoinRoom call failed, most likely the room name does not exist or is full.");
		failConnectMesage = "Could not connect to the desired room, this room does no longer exist or all slots are full.";
	}
	
	void OnPhotonRandomJoinFailed()
	{
		Debug.Log("MainMenuVik: A JoinRandom room call failed, most likely there are no rooms available.");
		failConnectMesage = "Could not connect to random room; no rooms were available.";
	}
}
