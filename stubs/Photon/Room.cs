// Stand-in for PUN's RoomInfo, Room and PhotonPlayer (the rooms live in this process, see PhotonHost).
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>A room as the lobby lists it: a copy taken when GetRoomList is called.</summary>
public class RoomInfo
{
	protected string nameField;
	protected int maxPlayersField;
	protected int playerCountField;
	protected bool openField = true;
	protected bool visibleField = true;
	protected Hashtable customPropertiesField = new Hashtable();

	protected RoomInfo()
	{
	}

	internal RoomInfo(string name, int maxPlayers, int playerCount, bool open, bool visible, Hashtable properties)
	{
		nameField = name;
		maxPlayersField = maxPlayers;
		playerCountField = playerCount;
		openField = open;
		visibleField = visible;
		customPropertiesField = properties;
	}

	public string name { get { return nameField; } }
	public int playerCount { get { return playerCountField; } }
	public int maxPlayers { get { return maxPlayersField; } }
	public bool open { get { return openField; } }
	public bool visible { get { return visibleField; } }
	public Hashtable customProperties { get { return customPropertiesField; } }

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", nameField, visibleField ? "visible" : "hidden",
			openField ? "open" : "closed", playerCountField, maxPlayersField);
	}
}

/// <summary>The room this client is in. The in-process server holds the same object, so changes are seen at once.</summary>
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly string[] propsListedInLobby;
	internal PhotonPlayer masterClient;
	int nextActorNumber = 1;

	internal Room(string name, bool visible, bool open, int maxPlayers, Hashtable properties, string[] lobbyProps)
	{
		nameField = name;
		visibleField = visible;
		openField = open;
		maxPlayersField = maxPlayers;
		customPropertiesField = properties != null ? (Hashtable)properties.Clone() : new Hashtable();
		propsListedInLobby = lobbyProps ?? new string[0];
	}

	public new bool open
	{
		get { return openField; }
		set
		{
			if (this != PhotonNetwork.room) UnityEngine.Debug.LogWarning("Can't set open when not in that room.");
			openField = value;
		}
	}

	public new bool visible
	{
		get { return visibleField; }
		set
		{
			if (this != PhotonNetwork.room) UnityEngine.Debug.LogWarning("Can't set visible when not in that room.");
			visibleField = value;
		}
	}

	/// <summary>maxPlayers 0 means no limit, as on the Photon server.</summary>
	internal bool isFull { get { return maxPlayersField > 0 && players.Count >= maxPlayersField; } }

	/// <summary>The server's side of a join: the player gets the next actor number; the first one in is master.</summary>
	internal void AddPlayer(PhotonPlayer player)
	{
		player.actorID = nextActorNumber++;
		players.Add(player);
		playerCountField = players.Count;
		if (masterClient == null) masterClient = player;
	}

	/// <summary>The server's side of a leave. Answers true when the master changed (the lowest actor number left takes over).</summary>
	internal bool RemovePlayer(PhotonPlayer player)
	{
		players.Remove(player);
		playerCountField = players.Count;
		if (masterClient != player) return false;
		masterClient = null;
		foreach (PhotonPlayer p in players)
		{
			if (masterClient == null || p.ID < masterClient.ID) masterClient = p;
		}
		return masterClient != null;
	}

	/// <summary>What the lobby shows: only the properties named when the room was created are listed.</summary>
	internal RoomInfo ToLobbyInfo()
	{
		Hashtable listed = new Hashtable();
		foreach (string key in propsListedInLobby)
		{
			if (key != null && customPropertiesField.ContainsKey(key)) listed[key] = customPropertiesField[key];
		}
		return new RoomInfo(nameField, maxPlayersField, playerCountField, openField, visibleField, listed);
	}
}

/// <summary>A player in a room: this client (isLocal) or a peer added by the host.</summary>
public class PhotonPlayer
{
	internal int actorID = -1;
	string nameField;
	readonly bool local;

	internal PhotonPlayer(bool isLocal, int actorID, string name)
	{
		local = isLocal;
		this.actorID = actorID;
		nameField = name;
	}

	public int ID { get { return actorID; } }
	public bool isLocal { get { return local; } }

	public string name
	{
		get { return nameField; }
		set
		{
			if (!local)
			{
				UnityEngine.Debug.LogError("Error: Cannot change the name of a remote player!");
				return;
			}
			nameField = value;
		}
	}

	public bool isMasterClient
	{
		get
		{
			Room room = PhotonNetwork.room;
			return room != null && room.masterClient == this;
		}
	}

	/// <summary>The player with that actor number in the current room, or null.</summary>
	public static PhotonPlayer Find(int ID)
	{
		Room room = PhotonNetwork.room;
		if (room == null) return null;
		foreach (PhotonPlayer p in room.players)
		{
			if (p.ID == ID) return p;
		}
		return null;
	}

	public override string ToString()
	{
		return string.Format("#{0:00} '{1}'", actorID, nameField);
	}
}
