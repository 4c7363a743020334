// Stand-in for PUN classic's PhotonNetwork (the client API), with ConnectionState, PhotonTargets, DisconnectCause
// and NetworkingPeer. The server's part is PhotonHost in this process: no traffic leaves it.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication,
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
}

public enum DisconnectCause
{
	ExceptionOnConnect = StatusCode.ExceptionOnConnect,
	Exception = StatusCode.Exception,
	TimeoutDisconnect = StatusCode.TimeoutDisconnect,
	DisconnectByServer = StatusCode.DisconnectByServer,
}

/// <summary>PUN's connection object. Operations reach the in-process server as they are called.</summary>
public class NetworkingPeer
{
	internal NetworkingPeer()
	{
	}

	/// <summary>Nothing waits in an outgoing queue here, so there is never more to send: answers false, as PUN does when done.</summary>
	public bool SendOutgoingCommands()
	{
		return false;
	}
}

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;

	static ConnectionState state = ConnectionState.Disconnected;
	static Room currentRoom;               // what this client sees: set when the join answer arrives
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static bool messageQueueRunning = true;
	static bool autoCleanUp = true;
	static int sendInterval = 50;          // ms, sendRate 20
	static int sendIntervalOnSerialize = 100; // ms, sendRateOnSerialize 10
	static int lastUsedViewSubId;
	static readonly NetworkingPeer peer = new NetworkingPeer();

	public static NetworkingPeer networkingPeer { get { return peer; } }

	public static bool connected
	{
		get { return state == ConnectionState.Connected; }
	}

	public static ConnectionState connectionState { get { return state; } }

	public static Room room { get { return currentRoom; } }

	public static PhotonPlayer player { get { return localPlayer; } }

	public static PhotonPlayer[] playerList
	{
		get { return currentRoom != null ? SortedPlayers(false) : new PhotonPlayer[] { localPlayer }; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return currentRoom != null ? SortedPlayers(true) : new PhotonPlayer[0]; }
	}

	public static string playerName
	{
		get { return localPlayer.name; }
		set { localPlayer.name = value; }
	}

	public static bool isMasterClient
	{
		get { return currentRoom != null && currentRoom.masterClient == localPlayer; }
	}

	/// <summary>While false, answers and room events wait (PhotonHost.Tick delivers them once it is true again).</summary>
	public static bool isMessageQueueRunning
	{
		get { return messageQueueRunning; }
		set { messageQueueRunning = value; }
	}

	/// <summary>Kept as set; peers are not processes, so there is nobody whose scene follows the master's.</summary>
	public static bool automaticallySyncScene { get; set; }

	public static bool autoCleanUpPlayerObjects
	{
		get { return autoCleanUp; }
		set
		{
			if (currentRoom != null) Debug.LogError("Setting autoCleanUpPlayerObjects while in a room is not supported.");
			autoCleanUp = value;
		}
	}

	public static int sendRate
	{
		get { return 1000 / sendInterval; }
		set
		{
			if (value <= 0)
			{
				Debug.LogError("sendRate must be above 0.");
				return;
			}
			sendInterval = 1000 / value;
			if (value < sendRateOnSerialize) sendRateOnSerialize = value;
		}
	}

	public static int sendRateOnSerialize
	{
		get { return 1000 / sendIntervalOnSerialize; }
		set
		{
			if (value <= 0)
			{
				Debug.LogError("sendRateOnSerialize must be above 0.");
				return;
			}
			if (value > sendRate)
			{
				Debug.LogError("Error, can not set the OnSerialize SendRate more often then the overall SendRate");
				value = sendRate;
			}
			sendIntervalOnSerialize = 1000 / value;
		}
	}

	/// <summary>
	/// The server's clock in seconds: as in PUN, its uptime, which began before this client started. The server is in
	/// this process, so it is this process's clock plus the hour it ran before.
	/// </summary>
	public static double time
	{
		get { return 3600.0 + Time.realtimeSinceStartup; }
	}

	// ---- connection ----

	/// <summary>Connects at once; OnConnectedToPhoton and OnJoinedLobby arrive with the next tick.</summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != ConnectionState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		state = ConnectionState.Connected;
		Debug.Log("Photon: connected (in-process server, game version " + gameVersion + ")");
		PhotonHost.Post(delegate
		{
			if (state != ConnectionState.Connected) return;
			PhotonHost.SendMonoMessage("OnConnectedToPhoton");
			PhotonHost.SendMonoMessage("OnJoinedLobby");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == ConnectionState.Disconnected || state == ConnectionState.Disconnecting) return;
		state = ConnectionState.Disconnecting;
		bool wasInRoom = PhotonHost.LocalLeavesRoom();
		PhotonHost.Post(delegate
		{
			if (wasInRoom) LeftRoomCleanup();
			state = ConnectionState.Disconnected;
			Debug.Log("Photon: disconnected");
			PhotonHost.SendMonoMessage("OnDisconnectedFromPhoton");
		});
	}

	// ---- rooms ----

	public static RoomInfo[] GetRoomList()
	{
		if (!connected) return new RoomInfo[0];
		return PhotonHost.ListRooms();
	}

	/// <summary>The creator joins the new room and is its master; OnCreatedRoom and OnJoinedRoom come with the next tick.</summary>
	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!CanCallRoomOperation("CreateRoom")) return false;
		if (string.IsNullOrEmpty(roomName)) roomName = System.Guid.NewGuid().ToString();
		Room created = PhotonHost.CreateRoom(roomName, isVisible, isOpen, maxPlayers, customRoomProperties, propsToListInLobby);
		if (created == null)
		{
			PhotonHost.Post(delegate { PhotonHost.SendMonoMessage("OnPhotonCreateRoomFailed"); });
			return true;
		}
		created.AddPlayer(localPlayer);
		PhotonHost.SetLocalRoom(created);
		PhotonHost.Post(delegate
		{
			if (PhotonHost.LocalServerRoom != created) return;
			currentRoom = created;
			Debug.Log("Photon: created and joined " + created);
			PhotonHost.SendMonoMessage("OnCreatedRoom");
			PhotonHost.SendMonoMessage("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Joins an open room that is not full; a missing, closed or full room gives OnPhotonJoinRoomFailed.</summary>
	public static bool JoinRoom(string roomName)
	{
		if (!CanCallRoomOperation("JoinRoom")) return false;
		Room target = PhotonHost.FindRoom(roomName);
		if (target == null || !target.open || target.isFull)
		{
			string reason = target == null ? "does not exist" : (!target.open ? "is closed" : "is full");
			PhotonHost.Post(delegate
			{
				Debug.Log("Photon: join of room '" + roomName + "' failed: the room " + reason);
				PhotonHost.SendMonoMessage("OnPhotonJoinRoomFailed");
			});
			return true;
		}
		target.AddPlayer(localPlayer);
		PhotonHost.SetLocalRoom(target);
		PhotonHost.Post(delegate
		{
			if (PhotonHost.LocalServerRoom != target) return;
			currentRoom = target;
			Debug.Log("Photon: joined " + target);
			PhotonHost.SendMonoMessage("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Leaves at once on the server; OnLeftRoom comes with the next tick, then the lobby again if still connected.</summary>
	public static bool LeaveRoom()
	{
		if (PhotonHost.LocalServerRoom == null)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state);
			return false;
		}
		PhotonHost.LocalLeavesRoom();
		PhotonHost.Post(delegate
		{
			LeftRoomCleanup();
			PhotonHost.SendMonoMessage("OnLeftRoom");
			if (state == ConnectionState.Connected)
			{
				PhotonHost.Post(delegate
				{
					if (state == ConnectionState.Connected && currentRoom == null) PhotonHost.SendMonoMessage("OnJoinedLobby");
				});
			}
		});
		return true;
	}

	static bool CanCallRoomOperation(string operation)
	{
		if (state != ConnectionState.Connected)
		{
			Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Current state: " + state);
			return false;
		}
		if (PhotonHost.LocalServerRoom != null)
		{
			Debug.LogError(operation + " failed. Client is already in a room.");
			return false;
		}
		return true;
	}

	/// <summary>What PUN does locally once out of a room: no room, no actor number, network-instantiated objects gone.</summary>
	static void LeftRoomCleanup()
	{
		currentRoom = null;
		localPlayer.actorID = -1;
		if (autoCleanUp)
		{
			foreach (PhotonView view in PhotonView.AllRegistered())
			{
				if (view != null && view.isRegistered && view.instantiationId > 0) RemoveLocally(view.gameObject);
			}
		}
	}

	static PhotonPlayer[] SortedPlayers(bool othersOnly)
	{
		List<PhotonPlayer> list = new List<PhotonPlayer>();
		foreach (PhotonPlayer p in currentRoom.players)
		{
			if (!othersOnly || p != localPlayer) list.Add(p);
		}
		list.Sort((a, b) => a.ID.CompareTo(b.ID));
		return list.ToArray();
	}

	// ---- objects ----

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	/// <summary>Clones the prefab the host registered under that name; its views get new IDs owned by this player.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return Instantiate(localPlayer, prefabName, position, rotation, group, data);
	}

	/// <summary>The owner's Instantiate as it arrives here: this player's own, or a peer's remote copy (PhotonHost.PeerInstantiate).</summary>
	internal static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!connected || currentRoom == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionState: " + state);
			return null;
		}
		GameObject prefab = PhotonHost.FindPrefab(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". No prefab is registered under that name (PhotonHost.RegisterPrefab).");
			return null;
		}
		PhotonView[] templateViews = prefab.GetComponentsInChildren<PhotonView>(true);
		if (templateViews.Length == 0)
		{
			Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
			return null;
		}

		int[] ids = new int[templateViews.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			ids[i] = AllocateViewID(owner.ID, ids, i);
			if (ids[i] == 0) return null;
		}
		int instantiationId = ids[0];
		PhotonHost.SetInstantiationData(instantiationId, data);

		// The clone copies the template's fields, so its views carry their IDs from their very first Awake.
		int[,] saved = new int[templateViews.Length, 4];
		for (int i = 0; i < templateViews.Length; i++)
		{
			PhotonView v = templateViews[i];
			saved[i, 0] = v.ownerId;
			saved[i, 1] = v.subId;
			saved[i, 2] = v.instantiationId;
			saved[i, 3] = v.group;
			v.ownerId = ids[i] / MAX_VIEW_IDS;
			v.subId = ids[i] % MAX_VIEW_IDS;
			v.instantiationId = instantiationId;
			v.group = group;
		}
		GameObject go;
		try
		{
			go = (GameObject)Object.Instantiate(prefab, position, rotation);
		}
		finally
		{
			for (int i = 0; i < templateViews.Length; i++)
			{
				templateViews[i].ownerId = saved[i, 0];
				templateViews[i].subId = saved[i, 1];
				templateViews[i].instantiationId = saved[i, 2];
				templateViews[i].group = saved[i, 3];
			}
		}
		// A template may be kept inactive so that it does not play; the network object comes out active.
		if (!go.activeSelf) go.SetActive(true);

		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		foreach (PhotonView v in views) v.Register();
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(owner, time, views.Length > 0 ? views[0] : null), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	static int AllocateViewID(int ownerId, int[] taken, int count)
	{
		for (int tries = 1; tries < MAX_VIEW_IDS; tries++)
		{
			lastUsedViewSubId = lastUsedViewSubId % (MAX_VIEW_IDS - 1) + 1;
			int id = ownerId * MAX_VIEW_IDS + lastUsedViewSubId;
			if (PhotonView.IsUsed(id) || System.Array.IndexOf(taken, id, 0, count) >= 0) continue;
			return id;
		}
		Debug.LogError("AllocateViewID() failed. User " + ownerId + " is out of subIds, as all viewIDs are used.");
		return 0;
	}

	/// <summary>Removes a network-instantiated object: only its owner (or the master) may.</summary>
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null)
		{
			Debug.LogError("Failed to 'network-remove' GameObject. GO is null.");
			return;
		}
		PhotonView[] views = targetGo.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo.name);
			return;
		}
		PhotonView viewZero = views[0];
		if (currentRoom != null && !viewZero.isMine && !isMasterClient)
		{
			Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + viewZero);
			return;
		}
		if (viewZero.instantiationId < 1)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + viewZero + ". Not Destroying GameObject or PhotonViews!");
			return;
		}
		RemoveLocally(targetGo);
	}

	/// <summary>Removes every object that player network-instantiated (this client's own, or any when master).</summary>
	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
	{
		if (targetPlayer == null)
		{
			Debug.LogError("DestroyPlayerObjects() failed, cause parameter 'targetPlayer' was null.");
			return;
		}
		if (!targetPlayer.isLocal && !isMasterClient)
		{
			Debug.LogError("DestroyPlayerObjects() failed, cause players can only destroy their own GameObjects. A Master Client can destroy anyone's. This is master: " + isMasterClient);
			return;
		}
		foreach (PhotonView view in PhotonView.AllRegistered())
		{
			if (view != null && view.isRegistered && view.instantiationId > 0 && view.instantiationId / MAX_VIEW_IDS == targetPlayer.ID) RemoveLocally(view.gameObject);
		}
	}

	/// <summary>Only All and Others are sent by the game, and neither is buffered, so the room holds no RPC of that player to remove.</summary>
	public static void RemoveRPCs(PhotonPlayer targetPlayer)
	{
		if (targetPlayer == null) return;
		if (!targetPlayer.isLocal && !isMasterClient)
		{
			Debug.LogError("Error; Only the MasterClient can call RemoveRPCs for other players.");
		}
	}

	static void RemoveLocally(GameObject go)
	{
		if (go == null) return;
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.Unregister();
		Object.Destroy(go);
	}

	// ---- scenes and ping ----

	public static void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public static void LoadLevel(int levelNumber)
	{
		Application.LoadLevel(levelNumber);
	}

	/// <summary>The round trip to the server, which is in this process.</summary>
	public static int GetPing()
	{
		return PhotonHost.MeasureRoundTrip();
	}

	/// <summary>Back to the state of a fresh process (PhotonHost.Reset).</summary>
	internal static void ResetClient()
	{
		state = ConnectionState.Disconnected;
		currentRoom = null;
		localPlayer = new PhotonPlayer(true, -1, "");
		messageQueueRunning = true;
		autoCleanUp = true;
		automaticallySyncScene = false;
		sendInterval = 50;
		sendIntervalOnSerialize = 100;
		lastUsedViewSubId = 0;
	}
}
