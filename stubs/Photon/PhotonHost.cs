// Stand-in for the Photon server (rooms, actors, the way answers and events come back to the client), kept in this
// process, plus the hooks the host (example/) uses: RegisterPrefab, AddPeer, RemovePeer, Tick, LastSent, Reset, and the
// peer's client as the host plays it: peerLoadedLevel, PeerInstantiate, PeerWrites, PeerRPC.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public static class PhotonHost
{
	static readonly List<Room> rooms = new List<Room>();
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	static readonly Dictionary<int, object[]> instantiationData = new Dictionary<int, object[]>();
	static readonly Queue<Action> incoming = new Queue<Action>();   // answers and events on their way to the client
	static readonly Dictionary<int, object[]> peerWrites = new Dictionary<int, object[]>();   // by view ID: what a peer's client writes
	static Room localServerRoom;   // the room the server has this client in
	static int lastTickFrame = -1;
	static double nextSerializeTime;
	static PhotonHandler handler;

	// ---- hooks for the host ----

	/// <summary>What PhotonNetwork.Instantiate(name, ...) clones. The prefab needs a PhotonView; it may be kept inactive.</summary>
	public static void RegisterPrefab(string name, GameObject prefab)
	{
		prefabs[name] = prefab;
	}

	/// <summary>
	/// A second player joins this client's current room (the host's `peer` command): playerCount rises, the peer is in
	/// playerList and otherPlayers, OnPhotonPlayerConnected(peer) is sent, then what its client does on the room's level
	/// (peerLoadedLevel). Answers null when not in a room, or when the server would turn the peer away (room closed or full).
	/// </summary>
	public static PhotonPlayer AddPeer(string name)
	{
		Room room = localServerRoom;
		if (room == null || PhotonNetwork.room != room)
		{
			Debug.LogWarning("Photon: no peer can join: this client is not in a room.");
			return null;
		}
		if (!room.open || room.isFull)
		{
			Debug.Log("Photon: peer '" + name + "' cannot join " + room + " The room is " + (room.open ? "full." : "closed."));
			return null;
		}
		PhotonPlayer peer = new PhotonPlayer(false, -1, name);
		room.AddPlayer(peer);
		Debug.Log("Photon: peer " + peer + " joined " + room);
		Post(delegate { SendMonoMessage("OnPhotonPlayerConnected", peer); });
		// The peer's client loads the room's level; what it instantiates there reaches this client once its queue runs.
		Post(delegate { if (peerLoadedLevel != null && room.players.Contains(peer)) peerLoadedLevel(peer); });
		DispatchIncoming();
		return peer;
	}

	/// <summary>What a peer's client does once it has loaded the room's level, played by the host (PeerInstantiate, PeerWrites).</summary>
	public static Action<PhotonPlayer> peerLoadedLevel;

	/// <summary>A peer's PhotonNetwork.Instantiate as it arrives here: a remote copy owned by the peer (isMine false), OnPhotonInstantiate sent.</summary>
	public static GameObject PeerInstantiate(PhotonPlayer peer, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		return PhotonNetwork.Instantiate(peer, prefabName, position, rotation, 0, data);
	}

	/// <summary>What the peer's client writes for its view from now on: the remote copy reads it in OnPhotonSerializeView on each send tick.</summary>
	public static void PeerWrites(PhotonView view, params object[] values)
	{
		peerWrites[view.viewID] = values;
	}

	/// <summary>A peer's RPC through a view, as it arrives here when its targets include this client: the [RPC] method runs on this client's copy.</summary>
	public static void PeerRPC(PhotonPlayer peer, PhotonView view, string methodName, params object[] parameters)
	{
		Post(delegate { if (view != null) view.ExecuteRpc(methodName, parameters ?? new object[0], peer); });
		DispatchIncoming();
	}

	/// <summary>The peer of that name leaves the current room: OnPhotonPlayerDisconnected(peer), then OnMasterClientSwitched if it was master.</summary>
	public static bool RemovePeer(string name)
	{
		Room room = localServerRoom;
		PhotonPlayer peer = null;
		if (room != null)
		{
			foreach (PhotonPlayer p in room.players)
			{
				if (!p.isLocal && p.name == name) peer = p;
			}
		}
		if (peer == null)
		{
			Debug.LogWarning("Photon: no peer named '" + name + "' in the current room.");
			return false;
		}
		bool masterSwitched = room.RemovePlayer(peer);
		PhotonPlayer newMaster = room.masterClient;
		Debug.Log("Photon: peer " + peer + " left " + room);
		Post(delegate
		{
			SendMonoMessage("OnPhotonPlayerDisconnected", peer);
			if (masterSwitched) SendMonoMessage("OnMasterClientSwitched", newMaster);
		});
		DispatchIncoming();
		return true;
	}

	/// <summary>
	/// One network frame: delivers the answers and events that arrived (while isMessageQueueRunning), then, on each send
	/// tick (sendRateOnSerialize per second), has every owned view write OnPhotonSerializeView and each peer's view read
	/// there what its client writes (PeerWrites). Runs at most once a frame; a hidden "PhotonMono" object calls it from
	/// Update, and the host may call it too.
	/// </summary>
	public static void Tick()
	{
		int frame = Time.frameCount;
		if (frame == lastTickFrame) return;
		lastTickFrame = frame;
		DispatchIncoming();
		if (PhotonNetwork.isMessageQueueRunning) RunViewUpdate();
	}

	/// <summary>The values the view's scripts wrote on the last send tick (null before the first).</summary>
	public static object[] LastSent(PhotonView view)
	{
		return view != null ? view.lastSent : null;
	}

	/// <summary>Forgets rooms, peers, views, pending messages and the connection, as a fresh process would. Prefabs stay registered.</summary>
	public static void Reset()
	{
		rooms.Clear();
		instantiationData.Clear();
		incoming.Clear();
		peerWrites.Clear();
		localServerRoom = null;
		lastTickFrame = -1;
		nextSerializeTime = 0;
		PhotonView.ClearRegistry();
		PhotonNetwork.ResetClient();
	}

	// ---- the server's rooms ----

	internal static Room LocalServerRoom { get { return localServerRoom; } }

	internal static void SetLocalRoom(Room room)
	{
		localServerRoom = room;
	}

	/// <summary>A new room, or null when the name is taken.</summary>
	internal static Room CreateRoom(string name, bool visible, bool open, int maxPlayers, Hashtable properties, string[] lobbyProps)
	{
		if (FindRoom(name) != null) return null;
		Room room = new Room(name, visible, open, maxPlayers, properties, lobbyProps);
		rooms.Add(room);
		return room;
	}

	internal static Room FindRoom(string name)
	{
		foreach (Room room in rooms)
		{
			if (room.name == name) return room;
		}
		return null;
	}

	/// <summary>The lobby's list: visible rooms, as copies.</summary>
	internal static RoomInfo[] ListRooms()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		foreach (Room room in rooms)
		{
			if (room.visible) list.Add(room.ToLobbyInfo());
		}
		return list.ToArray();
	}

	/// <summary>The server takes this client out of its room; an empty room is closed down. Answers whether it was in one.</summary>
	internal static bool LocalLeavesRoom()
	{
		Room room = localServerRoom;
		if (room == null) return false;
		localServerRoom = null;
		bool masterSwitched = room.RemovePlayer(PhotonNetwork.player);
		if (room.playerCount == 0) rooms.Remove(room);
		else if (masterSwitched) Debug.Log("Photon: " + room.masterClient + " is now master of " + room);
		return true;
	}

	// ---- prefabs and instantiation data ----

	internal static GameObject FindPrefab(string name)
	{
		GameObject prefab;
		if (name != null && prefabs.TryGetValue(name, out prefab) && prefab != null) return prefab;
		return null;
	}

	internal static object[] GetInstantiationData(int instantiationId)
	{
		object[] data;
		return instantiationData.TryGetValue(instantiationId, out data) ? data : null;
	}

	internal static void SetInstantiationData(int instantiationId, object[] data)
	{
		if (instantiationId <= 0) return;
		if (data == null) instantiationData.Remove(instantiationId);
		else instantiationData[instantiationId] = data;
	}

	// ---- delivery to the client ----

	/// <summary>Queues an answer or event; it reaches the client's scripts on the next Tick.</summary>
	internal static void Post(Action message)
	{
		EnsureHandler();
		incoming.Enqueue(message);
	}

	/// <summary>Delivers what was queued before this call, in order, while the message queue runs.</summary>
	static void DispatchIncoming()
	{
		int count = incoming.Count;
		while (count-- > 0 && incoming.Count > 0 && PhotonNetwork.isMessageQueueRunning)
		{
			incoming.Dequeue()();
		}
	}

	/// <summary>As PUN: SendMessage(name[, arg], DontRequireReceiver) once to each active object that has a MonoBehaviour.</summary>
	internal static void SendMonoMessage(string methodName, params object[] args)
	{
		List<GameObject> targets = new List<GameObject>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (Object found in Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
		{
			UnityEngine.MonoBehaviour script = found as UnityEngine.MonoBehaviour;
			if (script == null) continue;
			GameObject go = script.gameObject;
			if (seen.Add(go)) targets.Add(go);
		}
		foreach (GameObject go in targets)
		{
			if (go == null || !go.activeInHierarchy) continue;
			if (args == null || args.Length == 0) go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			else if (args.Length == 1) go.SendMessage(methodName, args[0], SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(methodName, args, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>PUN sends OnPhotonSerializeView only while in a room with someone to send to.</summary>
	static void RunViewUpdate()
	{
		Room room = PhotonNetwork.room;
		if (!PhotonNetwork.connected || room == null || room.playerCount < 2) return;
		double now = Time.realtimeSinceStartup;
		if (now < nextSerializeTime) return;
		nextSerializeTime = now + 1.0 / PhotonNetwork.sendRateOnSerialize;
		foreach (PhotonView view in PhotonView.AllRegistered())
		{
			object[] written;
			if (view == null || !view.gameObject.activeInHierarchy) continue;
			if (view.isMine) view.SerializeOut();
			else if (peerWrites.TryGetValue(view.viewID, out written)) view.SerializeIn(written);
		}
	}

	static void EnsureHandler()
	{
		if (handler != null) return;
		GameObject go = new GameObject("PhotonMono");
		handler = go.AddComponent<PhotonHandler>();
		Object.DontDestroyOnLoad(go);
	}

	/// <summary>Invokes a script's method by reflection; an exception in it surfaces as itself, as in Unity.</summary>
	internal static object Call(MethodInfo method, object target, object[] args)
	{
		try
		{
			return method.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	// ---- ping ----

	static long Echo(long stamp)
	{
		return stamp;
	}

	/// <summary>Times a request to the in-process server and its answer, in whole milliseconds.</summary>
	internal static int MeasureRoundTrip()
	{
		long sent = Echo(Stopwatch.GetTimestamp());
		long elapsed = Stopwatch.GetTimestamp() - sent;
		return (int)(elapsed * 1000 / Stopwatch.Frequency);
	}
}

/// <summary>PUN's hidden object: runs the network frame once per Unity frame.</summary>
internal sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update()
	{
		PhotonHost.Tick();
	}
}
