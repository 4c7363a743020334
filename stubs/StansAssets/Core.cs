// Stand-in for Stan's Assets common core: EventDispatcher, CEvent, the handler delegates and Singletone<T>.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent {
	public string name;
	public object data;
	public EventDispatcher dispatcher;

	public CEvent(string name, object data, EventDispatcher dispatcher) {
		this.name = name;
		this.data = data;
		this.dispatcher = dispatcher;
	}
}

// A MonoBehaviour that keeps listeners by event name, with or without event data.
public class EventDispatcher : MonoBehaviour {
	private Dictionary<string, List<EventHandlerFunction>> listeners = new Dictionary<string, List<EventHandlerFunction>>();
	private Dictionary<string, List<DataEventHandlerFunction>> dataListeners = new Dictionary<string, List<DataEventHandlerFunction>>();

	public void addEventListener(string eventName, EventHandlerFunction handler) {
		Add(listeners, eventName, handler);
	}

	public void addEventListener(string eventName, DataEventHandlerFunction handler) {
		Add(dataListeners, eventName, handler);
	}

	public void removeEventListener(string eventName, EventHandlerFunction handler) {
		if (listeners.TryGetValue(eventName, out var list)) list.Remove(handler);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction handler) {
		if (dataListeners.TryGetValue(eventName, out var list)) list.Remove(handler);
	}

	public void dispatch(string eventName) {
		dispatch(eventName, null);
	}

	public void dispatch(string eventName, object data) {
		dispatchEvent(new CEvent(eventName, data, this));
	}

	// Handlers added or removed by a handler take effect from the next dispatch.
	public void dispatchEvent(CEvent e) {
		if (listeners.TryGetValue(e.name, out var plain)) {
			foreach (EventHandlerFunction h in plain.ToArray()) h();
		}
		if (dataListeners.TryGetValue(e.name, out var withData)) {
			foreach (DataEventHandlerFunction h in withData.ToArray()) h(e);
		}
	}

	public void clearEvents() {
		listeners.Clear();
		dataListeners.Clear();
	}

	// The plug-in's answers come back from the native side after the call returns: this delivers one on the next frame.
	protected void dispatchNextFrame(string eventName, object data = null) {
		StartCoroutine(DispatchLater(eventName, data));
	}

	private IEnumerator DispatchLater(string eventName, object data) {
		yield return null;
		dispatch(eventName, data);
	}

	private static void Add<D>(Dictionary<string, List<D>> table, string eventName, D handler) {
		if (!table.TryGetValue(eventName, out var list)) {
			list = new List<D>();
			table[eventName] = list;
		}
		if (!list.Contains(handler)) list.Add(handler);
	}
}

// instance finds the live T, or makes a GameObject named after T with it, kept across scene loads.
public abstract class Singletone<T> : EventDispatcher where T : MonoBehaviour {
	private static T _instance;

	public static T instance {
		get {
			if (live == null) {
				GameObject go = new GameObject(typeof(T).Name);
				_instance = go.AddComponent<T>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	// True when no live T exists (never made, or destroyed); asking does not make one.
	public static bool IsDestroyed {
		get { return live == null; }
	}

	// The live T or null, without making one.
	protected static T live {
		get {
			if (_instance == null) _instance = FindObjectOfType(typeof(T)) as T;
			return _instance;
		}
	}
}
