// Stand-in for Stan's Google Cloud save (AppState) managers, Android (GoogleCloudManager) and iOS
// (IOSGoogleCloudManager). The server's state slots are kept in the PlayerPrefs file, one key per slot:
// "GoogleCloud.state.N" (the bytes, base64), "GoogleCloud.version.N" (the server's version) and
// "GoogleCloud.seen.N" (the version this device last loaded or wrote). A write over a version this
// device has not seen is a conflict, answered with both copies and the version to resolve against.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum GP_BrioResponseCode {
	RESULT_OK,
	STATUS_STATE_KEY_NOT_FOUND,
	STATUS_STATE_KEY_LIMIT_EXCEEDED,
	STATUS_CLIENT_RECONNECT_REQUIRED
}

public class GoogleCloudResult {
	public GP_BrioResponseCode response;
	public string message;
	public int stateKey;
	public byte[] stateData;
	public byte[] serverConflictData;
	public string resolvedVersion;

	public GoogleCloudResult(GP_BrioResponseCode response, string message, int stateKey) {
		this.response = response;
		this.message = message;
		this.stateKey = stateKey;
	}

	public bool isSuccess { get { return response == GP_BrioResponseCode.RESULT_OK; } }

	public string stateDataString {
		get { return stateData == null ? null : Encoding.UTF8.GetString(stateData); }
	}
}

public abstract class CloudStateStore<T> : Singletone<T> where T : MonoBehaviour {
	public const int MAX_STATE_KEYS = 4;

	// Slots read by the last loadAllStates, by key.
	public Dictionary<int, byte[]> states = new Dictionary<int, byte[]>();

	// The slot's text as the server holds it (UTF-8), or null when it is empty.
	public static string ReadSlot(int stateKey) {
		byte[] data = ServerData(stateKey);
		return data == null ? null : Encoding.UTF8.GetString(data);
	}

	// Another device saving into the slot: this device has not seen that version, so its next
	// update of the slot meets a conflict.
	public static void WriteFromOtherDevice(int stateKey, string data) {
		Write(stateKey, Encoding.UTF8.GetBytes(data));
	}

	protected virtual bool connected { get { return true; } }

	public void loadAllStates() {
		if (!Ready(-1, "all_states_loaded")) return;
		states.Clear();
		for (int key = 0; key < MAX_STATE_KEYS; key++) {
			byte[] data = ServerData(key);
			if (data == null) continue;
			states[key] = data;
			PlayerPrefs.SetInt(SeenKey(key), ServerVersion(key));
		}
		dispatchNextFrame("all_states_loaded", new GoogleCloudResult(GP_BrioResponseCode.RESULT_OK, states.Count + " states loaded", -1));
	}

	public void loadState(int stateKey) {
		if (!Ready(stateKey, "state_loaded")) return;
		byte[] data = ServerData(stateKey);
		GoogleCloudResult r;
		if (data == null) {
			r = new GoogleCloudResult(GP_BrioResponseCode.STATUS_STATE_KEY_NOT_FOUND, "state " + stateKey + " not found", stateKey);
		} else {
			PlayerPrefs.SetInt(SeenKey(stateKey), ServerVersion(stateKey));
			r = new GoogleCloudResult(GP_BrioResponseCode.RESULT_OK, "state " + stateKey + " loaded", stateKey);
			r.stateData = data;
		}
		dispatchNextFrame("state_loaded", r);
	}

	protected void update(int stateKey, byte[] data) {
		if (!Ready(stateKey, "state_updated")) return;
		if (IsStale(stateKey)) {
			Conflict(stateKey, data);
			return;
		}
		Store(stateKey, data, "updated", "state_updated");
	}

	// Writes the slot as this device's newest copy and answers with the event.
	void Store(int stateKey, byte[] data, string done, string eventName) {
		Write(stateKey, data);
		PlayerPrefs.SetInt(SeenKey(stateKey), ServerVersion(stateKey));
		GoogleCloudResult r = new GoogleCloudResult(GP_BrioResponseCode.RESULT_OK, "state " + stateKey + " " + done, stateKey);
		r.stateData = data;
		dispatchNextFrame(eventName, r);
	}

	// Writes the merged data when resolvedVersion is still the server's version; otherwise the server
	// moved on again and the answer is a new conflict.
	public void resolveState(int stateKey, byte[] resolvedData, string resolvedVersion) {
		if (!Ready(stateKey, "state_resolved")) return;
		if (resolvedVersion != ServerVersion(stateKey).ToString()) {
			Conflict(stateKey, resolvedData);
			return;
		}
		Store(stateKey, resolvedData, "resolved", "state_resolved");
	}

	public void deleteState(int stateKey) {
		if (!Ready(stateKey, "key_deleted")) return;
		bool had = PlayerPrefs.HasKey(DataKey(stateKey));
		PlayerPrefs.DeleteKey(DataKey(stateKey));
		PlayerPrefs.DeleteKey(VersionKey(stateKey));
		PlayerPrefs.DeleteKey(SeenKey(stateKey));
		states.Remove(stateKey);
		dispatchNextFrame("key_deleted", new GoogleCloudResult(had ? GP_BrioResponseCode.RESULT_OK : GP_BrioResponseCode.STATUS_STATE_KEY_NOT_FOUND,
			had ? "state " + stateKey + " deleted" : "state " + stateKey + " not found", stateKey));
	}

	private bool Ready(int stateKey, string eventName) {
		if (stateKey >= MAX_STATE_KEYS) {
			dispatchNextFrame(eventName, new GoogleCloudResult(GP_BrioResponseCode.STATUS_STATE_KEY_LIMIT_EXCEEDED, "state key " + stateKey + " out of range", stateKey));
			return false;
		}
		if (!connected) {
			dispatchNextFrame(eventName, new GoogleCloudResult(GP_BrioResponseCode.STATUS_CLIENT_RECONNECT_REQUIRED, "not signed in", stateKey));
			return false;
		}
		return true;
	}

	private void Conflict(int stateKey, byte[] localData) {
		GoogleCloudResult r = new GoogleCloudResult(GP_BrioResponseCode.RESULT_OK, "state " + stateKey + " conflict", stateKey);
		r.stateData = localData;
		r.serverConflictData = ServerData(stateKey);
		r.resolvedVersion = ServerVersion(stateKey).ToString();
		dispatchNextFrame("state_conflict", r);
	}

	private static bool IsStale(int stateKey) {
		return PlayerPrefs.HasKey(DataKey(stateKey)) && PlayerPrefs.GetInt(SeenKey(stateKey), 0) != ServerVersion(stateKey);
	}

	private static void Write(int stateKey, byte[] data) {
		PlayerPrefs.SetString(DataKey(stateKey), Convert.ToBase64String(data));
		PlayerPrefs.SetInt(VersionKey(stateKey), ServerVersion(stateKey) + 1);
		PlayerPrefs.Save();
	}

	private static byte[] ServerData(int stateKey) {
		if (!PlayerPrefs.HasKey(DataKey(stateKey))) return null;
		return Convert.FromBase64String(PlayerPrefs.GetString(DataKey(stateKey)));
	}

	private static int ServerVersion(int stateKey) { return PlayerPrefs.GetInt(VersionKey(stateKey), 0); }
	private static string DataKey(int stateKey) { return "GoogleCloud.state." + stateKey; }
	private static string VersionKey(int stateKey) { return "GoogleCloud.version." + stateKey; }
	private static string SeenKey(int stateKey) { return "GoogleCloud.seen." + stateKey; }
}

public class GoogleCloudManager : CloudStateStore<GoogleCloudManager> {
	protected override bool connected {
		get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
	}

	public void updateState(int stateKey, byte[] data) {
		update(stateKey, data);
	}
}

// The iOS manager saves text; it shares the same slots (the same Google account's state).
public class IOSGoogleCloudManager : CloudStateStore<IOSGoogleCloudManager> {
	public void updateState(int stateKey, string data) {
		update(stateKey, Encoding.UTF8.GetBytes(data));
	}
}
