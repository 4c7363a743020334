// Stand-in for Stan's IOS Native core and iCloud key-value store (IOSNative, iCloudManager, iCloudData).
// The iCloud store is kept in the PlayerPrefs file under "iCloud.<key>".
using System.Text;
using UnityEngine;

public class IOSNative : Singletone<IOSNative> {
	public bool inited;

	public void Init() {
		inited = true;
	}

	// Makes sure the native bridge object exists.
	public static void CheckState() {
		IOSNative unused = instance;
	}
}

public class iCloudData {
	public string key;
	private string value;

	public iCloudData(string key, string value) {
		this.key = key;
		this.value = value;
	}

	public bool IsEmpty { get { return string.IsNullOrEmpty(value); } }
	public string stringValue { get { return value; } }
	public byte[] bytesValue { get { return value == null ? null : Encoding.UTF8.GetBytes(value); } }
}

public class iCloudManager : Singletone<iCloudManager> {
	public const string CLOUD_INITIALIZED = "cloud_initialized";
	public const string CLOUD_DATA_RECEIVE = "cloud_data_receive";

	public bool inited;

	public void init() {
		inited = true;
		dispatchNextFrame(CLOUD_INITIALIZED);
	}

	public void requestDataForKey(string key) {
		string k = "iCloud." + key;
		dispatchNextFrame(CLOUD_DATA_RECEIVE, new iCloudData(key, PlayerPrefs.HasKey(k) ? PlayerPrefs.GetString(k) : null));
	}
}
