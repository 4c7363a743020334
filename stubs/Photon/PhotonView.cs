// Stand-in for PUN's PhotonView, Photon.MonoBehaviour, the [RPC] attribute, GetPhotonView, PhotonMessageInfo and PhotonStream.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>Marks a method that PhotonView.RPC may call by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute
{
}

namespace Photon
{
	/// <summary>PUN's base class for networked scripts.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}

/// <summary>PUN's GameObject extension.</summary>
public static class PhotonGameObjectExtensions
{
	public static PhotonView GetPhotonView(this GameObject go)
	{
		return go.GetComponent<PhotonView>();
	}
}

/// <summary>Who sent an RPC, an instantiation or a serialize update, and when (PhotonNetwork.time).</summary>
public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;
	readonly double sentTime;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		sentTime = timestamp;
		photonView = view;
	}

	public double timestamp { get { return sentTime; } }

	public override string ToString()
	{
		return string.Format("[PhotonMessageInfo: Sender='{1}' Senttime={0}]", sentTime, sender);
	}
}

/// <summary>The values one OnPhotonSerializeView call writes, or reads back in the same order.</summary>
public class PhotonStream
{
	readonly bool writing;
	readonly List<object> data;
	int readIndex;

	public PhotonStream(bool write, object[] incomingData)
	{
		writing = write;
		data = incomingData != null ? new List<object>(incomingData) : new List<object>();
	}

	public bool isWriting { get { return writing; } }
	public bool isReading { get { return !writing; } }
	public int Count { get { return data.Count; } }

	public void SendNext(object obj)
	{
		if (!writing)
		{
			Debug.LogError("Error: you cannot write/send to a stream that's being read!");
			return;
		}
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (writing)
		{
			Debug.LogError("Error: you cannot read this stream that you are writing!");
			return null;
		}
		object obj = data[readIndex];
		readIndex++;
		return obj;
	}

	public void Serialize(ref Vector3 obj)
	{
		if (writing) data.Add(obj);
		else if (readIndex < data.Count) obj = (Vector3)ReceiveNext();
	}

	public void Serialize(ref Quaternion obj)
	{
		if (writing) data.Add(obj);
		else if (readIndex < data.Count) obj = (Quaternion)ReceiveNext();
	}

	public object[] ToArray()
	{
		return data.ToArray();
	}
}

/// <summary>
/// Identifies a networked object. viewID = ownerId * 1000 + subId; ownerId 0 is a scene view (owned by the master).
/// PhotonNetwork.Instantiate gives the clone's views their IDs; a scene view's viewID is set by the host.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
	public const int MAX_VIEW_IDS = 1000;

	static readonly Dictionary<int, PhotonView> registry = new Dictionary<int, PhotonView>();
	static readonly Dictionary<Type, List<MethodInfo>> rpcMethodCache = new Dictionary<Type, List<MethodInfo>>();
	static readonly Dictionary<Type, MethodInfo> serializeMethodCache = new Dictionary<Type, MethodInfo>();

	public int ownerId;
	public int subId;
	public int instantiationId = -1;
	public int group;
	/// <summary>The script whose OnPhotonSerializeView is called on each send tick; when null, every script here that declares it.</summary>
	public Component observed;

	bool didAwake;
	int registeredID;
	internal object[] lastSent;

	public int viewID
	{
		get { return ownerId * MAX_VIEW_IDS + subId; }
		set
		{
			if (didAwake) Unregister();
			ownerId = value / MAX_VIEW_IDS;
			subId = value % MAX_VIEW_IDS;
			if (didAwake) Register();
		}
	}

	public bool isSceneView { get { return ownerId == 0; } }

	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); }
	}

	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }

	public object[] instantiationData
	{
		get { return PhotonHost.GetInstantiationData(instantiationId); }
		set { PhotonHost.SetInstantiationData(instantiationId, value); }
	}

	void Awake()
	{
		// A clone starts with the copied fields of its original; only its IDs are its own.
		registeredID = 0;
		lastSent = null;
		Register();
		didAwake = true;
	}

	void OnDestroy()
	{
		Unregister();
	}

	internal void Register()
	{
		int id = viewID;
		if (id == 0 || registeredID == id) return;
		PhotonView other;
		if (registry.TryGetValue(id, out other) && other != null && other != this)
		{
			Debug.LogError("PhotonView ID duplicate found: " + id + ". New: " + this + " old: " + other + ". Maybe one wasn't destroyed on scene load?!");
			return;
		}
		registry[id] = this;
		registeredID = id;
	}

	internal void Unregister()
	{
		if (registeredID == 0) return;
		PhotonView current;
		if (registry.TryGetValue(registeredID, out current) && (object)current == this) registry.Remove(registeredID);
		if (instantiationId == registeredID) PhotonHost.SetInstantiationData(instantiationId, null);
		registeredID = 0;
	}

	/// <summary>The live view with that ID, or null.</summary>
	public static PhotonView Find(int viewID)
	{
		PhotonView view;
		if (registry.TryGetValue(viewID, out view) && view != null) return view;
		return null;
	}

	internal bool isRegistered { get { return registeredID != 0; } }

	internal static List<PhotonView> AllRegistered()
	{
		List<PhotonView> list = new List<PhotonView>();
		foreach (PhotonView view in registry.Values)
		{
			if (view != null) list.Add(view);
		}
		return list;
	}

	internal static bool IsUsed(int viewID)
	{
		return Find(viewID) != null;
	}

	internal static void ClearRegistry()
	{
		registry.Clear();
	}

	/// <summary>
	/// Calls the [RPC] method on this view's object for each target that includes this client: All and AllBuffered
	/// run here at once, MasterClient when this client is master, Others reach only the peers (who are not processes).
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (this == null)
		{
			Debug.LogError("RPC \"" + methodName + "\" sent through a destroyed PhotonView.");
			return;
		}
		if (!PhotonNetwork.connected)
		{
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return;
		}
		if (PhotonNetwork.room == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped.");
			return;
		}
		if (parameters == null) parameters = new object[0];

		bool reachesThisClient;
		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				reachesThisClient = true;
				break;
			case PhotonTargets.MasterClient:
				reachesThisClient = PhotonNetwork.isMasterClient;
				break;
			default:
				reachesThisClient = false;
				break;
		}
		if (reachesThisClient) ExecuteRpc(methodName, parameters, PhotonNetwork.player);
	}

	internal void ExecuteRpc(string methodName, object[] args, PhotonPlayer sender)
	{
		PhotonMessageInfo info = new PhotonMessageInfo(sender, PhotonNetwork.time, this);
		int receivers = 0;
		int calls = 0;
		foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (script == null) continue;
			foreach (MethodInfo method in RpcMethods(script.GetType()))
			{
				if (method.Name != methodName) continue;
				receivers++;
				ParameterInfo[] ps = method.GetParameters();
				object[] callArgs = null;
				if (ps.Length == args.Length && ArgsFit(ps, args))
				{
					callArgs = (object[])args.Clone();
				}
				else if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) && ArgsFit(ps, args))
				{
					callArgs = new object[args.Length + 1];
					args.CopyTo(callArgs, 0);
					callArgs[args.Length] = info;
				}
				if (callArgs == null) continue;
				calls++;
				IEnumerator routine = PhotonHost.Call(method, script, callArgs) as IEnumerator;
				if (routine != null) script.StartCoroutine(routine);
			}
		}
		if (receivers == 0)
		{
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + ArgsText(args));
		}
		else if (calls == 0)
		{
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + ArgsText(args));
		}
	}

	static bool ArgsFit(ParameterInfo[] ps, object[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			Type type = ps[i].ParameterType;
			if (args[i] == null)
			{
				if (type.IsValueType && Nullable.GetUnderlyingType(type) == null) return false;
			}
			else if (!type.IsInstanceOfType(args[i]))
			{
				return false;
			}
		}
		return true;
	}

	static string ArgsText(object[] args)
	{
		StringBuilder text = new StringBuilder();
		foreach (object arg in args)
		{
			if (text.Length > 0) text.Append(", ");
			text.Append(arg == null ? "null" : arg.GetType().Name);
		}
		return text.ToString();
	}

	/// <summary>Instance methods marked [RPC], private ones and those of base classes included.</summary>
	static List<MethodInfo> RpcMethods(Type type)
	{
		List<MethodInfo> methods;
		if (rpcMethodCache.TryGetValue(type, out methods)) return methods;
		methods = new List<MethodInfo>();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.IsDefined(typeof(global::RPC), true)) methods.Add(m);
			}
		}
		rpcMethodCache[type] = methods;
		return methods;
	}

	static MethodInfo SerializeMethod(Type type)
	{
		MethodInfo found;
		if (serializeMethodCache.TryGetValue(type, out found)) return found;
		Type[] signature = new Type[] { typeof(PhotonStream), typeof(PhotonMessageInfo) };
		for (Type t = type; found == null && t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			found = t.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, signature, null);
		}
		serializeMethodCache[type] = found;
		return found;
	}

	/// <summary>One send tick of an owned view: the observed script (or each script that has OnPhotonSerializeView) writes its state.</summary>
	internal void SerializeOut()
	{
		PhotonStream stream = new PhotonStream(true, null);
		if (Serialize(stream, PhotonNetwork.player)) lastSent = stream.ToArray();
	}

	/// <summary>A remote copy on a send tick of its owner: the same scripts read what the owner's client wrote.</summary>
	internal void SerializeIn(object[] received)
	{
		Serialize(new PhotonStream(false, received), owner);
	}

	bool Serialize(PhotonStream stream, PhotonPlayer sender)
	{
		PhotonMessageInfo info = new PhotonMessageInfo(sender, PhotonNetwork.time, this);
		bool anyWriter = false;
		if (observed != null)
		{
			MethodInfo method = observed is UnityEngine.MonoBehaviour ? SerializeMethod(observed.GetType()) : null;
			if (method != null)
			{
				anyWriter = true;
				CallSerialize(method, observed, stream, info);
			}
		}
		else
		{
			foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
			{
				if (script == null) continue;
				MethodInfo method = SerializeMethod(script.GetType());
				if (method == null) continue;
				anyWriter = true;
				CallSerialize(method, script, stream, info);
			}
		}
		return anyWriter;
	}

	/// <summary>As a Unity message: an exception in one script is logged and the tick goes on.</summary>
	static void CallSerialize(MethodInfo method, object script, PhotonStream stream, PhotonMessageInfo info)
	{
		try
		{
			method.Invoke(script, new object[] { stream, info });
		}
		catch (TargetInvocationException e)
		{
			Engine.LogException(e.InnerException ?? e);
		}
	}

	public override string ToString()
	{
		string goName = this != null ? gameObject.name : "GO==null";
		return "View " + viewID + " on " + goName + (isSceneView ? " (scene)" : "");
	}
}
