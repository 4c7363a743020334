// Stand-in for Unity 4's built-in networking (Network, NetworkView, NetworkPlayer and its enums), plain and on this
// machine: starting a server, connecting and disconnecting change peerType at once and send the matching callbacks
// to every script; no traffic leaves the process and no other peer exists.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

	public enum NetworkDisconnection { Disconnected = 19, LostConnection = 20 }

	public enum NetworkConnectionError
	{
		NoError = 0,
		AlreadyConnectedToAnotherServer = -1,
		CreateSocketOrThreadFailure = -2,
		IncorrectParameters = -3,
		EmptyConnectTarget = -4,
		ConnectionFailed = 15,
		AlreadyConnectedToServer = 16,
		TooManyConnectedPlayers = 18
	}

	public struct NetworkPlayer
	{
		readonly int index;
		readonly string address;
		readonly int portNumber;

		internal NetworkPlayer(int index, string address, int port) { this.index = index; this.address = address; portNumber = port; }

		public string ipAddress { get { return address ?? ""; } }
		public int port { get { return portNumber; } }
		public string externalIP { get { return ipAddress; } }
		public int externalPort { get { return portNumber; } }

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object other) { return other is NetworkPlayer && ((NetworkPlayer)other).index == index; }
		public override int GetHashCode() { return index; }
		// Unity prints a player as its number: 0 is the server.
		public override string ToString() { return index.ToString(); }
	}

	public sealed class NetworkView : Behaviour
	{
		int viewGroup;
		Component watched;
		internal NetworkPlayer ownerPlayer;

		public int group { get { return viewGroup; } set { viewGroup = value; } }
		public Component observed { get { return watched; } set { watched = value; } }
		public NetworkPlayer owner { get { return ownerPlayer; } }
		public bool isMine { get { return ownerPlayer == Network.player; } }
	}

	public static class Network
	{
		static NetworkPeerType peer = NetworkPeerType.Disconnected;
		static NetworkPlayer self = new NetworkPlayer(-1, LocalAddress(), 0);
		static int allowed;
		static readonly List<KeyValuePair<NetworkPlayer, GameObject>> spawned = new List<KeyValuePair<NetworkPlayer, GameObject>>();

		public static NetworkPeerType peerType { get { return peer; } }
		public static bool isServer { get { return peer == NetworkPeerType.Server; } }
		public static bool isClient { get { return peer == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return self; } }
		public static int maxConnections { get { return allowed; } set { allowed = value; } }
		// No other peer is ever connected on this machine.
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peer != NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			if (listenPort < 0 || listenPort > 65535 || connections < 0) return NetworkConnectionError.IncorrectParameters;
			peer = NetworkPeerType.Server;
			allowed = connections;
			self = new NetworkPlayer(0, LocalAddress(), listenPort);
			Broadcast("OnServerInitialized", null);
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			if (peer != NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed to connect to " + IP + ":" + remotePort + ", already connected.");
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			if (string.IsNullOrEmpty(IP)) return NetworkConnectionError.EmptyConnectTarget;
			if (remotePort < 0 || remotePort > 65535) return NetworkConnectionError.IncorrectParameters;
			peer = NetworkPeerType.Client;
			self = new NetworkPlayer(1, LocalAddress(), remotePort);
			Broadcast("OnConnectedToServer", null);
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect() { Disconnect(200); }
		// The callback runs while peerType still says what this peer was, so a script can ask isServer.
		public static void Disconnect(int timeout)
		{
			if (peer == NetworkPeerType.Disconnected) return;
			Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			peer = NetworkPeerType.Disconnected;
			self = new NetworkPlayer(-1, LocalAddress(), 0);
		}

		// A new run starts disconnected, as a new process does.
		internal static void Reset() { peer = NetworkPeerType.Disconnected; self = new NetworkPlayer(-1, LocalAddress(), 0); allowed = 0; spawned.Clear(); }

		// A local Instantiate; the copy's NetworkViews belong to this peer.
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (peer == NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed Network.Instantiate because we are not connected.");
				return null;
			}
			Object made = Object.Instantiate(prefab, position, rotation);
			GameObject go = made as GameObject ?? (made is Component ? ((Component)made).gameObject : null);
			if (go != null)
			{
				foreach (NetworkView view in go.GetComponentsInChildren<NetworkView>(true)) { view.ownerPlayer = self; view.group = group; }
				spawned.Add(new KeyValuePair<NetworkPlayer, GameObject>(self, go));
			}
			return made;
		}

		// Buffered RPCs are never kept by this stand-in (no RPC leaves the process), so there is nothing to remove.
		public static void RemoveRPCs(NetworkPlayer playerToRemove) { }
		public static void RemoveRPCs(NetworkPlayer playerToRemove, int group) { }

		// Destroys what Network.Instantiate made for that player.
		public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy)
		{
			foreach (KeyValuePair<NetworkPlayer, GameObject> entry in spawned.ToArray())
			{
				if (entry.Key != playerToDestroy) continue;
				spawned.Remove(entry);
				if (entry.Value != null) Object.Destroy(entry.Value);
			}
		}

		// To every object that has a script, once each.
		static void Broadcast(string message, object argument)
		{
			HashSet<GameObject> seen = new HashSet<GameObject>();
			foreach (MonoBehaviour mb in (MonoBehaviour[])Object.FindObjectsOfType(typeof(MonoBehaviour)))
			{
				GameObject go = mb.gameObject;
				if (go == null || !seen.Add(go)) continue;
				if (argument == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				else go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			}
		}

		// This machine's first IPv4 address that is up and not loopback, else 127.0.0.1.
		static string LocalAddress()
		{
			try
			{
				foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
				{
					if (nic.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up) continue;
					if (nic.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback) continue;
					foreach (System.Net.NetworkInformation.UnicastIPAddressInformation a in nic.GetIPProperties().UnicastAddresses)
						if (a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) return a.Address.ToString();
				}
			}
			catch (Exception) { }
			return "127.0.0.1";
		}
	}
}
