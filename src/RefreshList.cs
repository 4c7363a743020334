/*
 * On release, rebuilds the room list filtered by the PhotonManager's current roomName, clearing
 * the old rows before reading them again.
 */
using UnityEngine;

public class RefreshList : MonoBehaviour 
{
	public CreateServerListMP serverListScript;
	private PhotonManager PhotonMngr;
	
	void Start()
	{
		PhotonMngr = GameObject.Find("_PhotonMngr").GetComponent<PhotonManager>();
	}
	
	void OnPress(bool isPressed)
	{
		if (enabled && !isPressed)
		{
			serverListScript.ClearList();
			serverListScript.ReadServers(PhotonMngr.roomName);
		}
	}
}
