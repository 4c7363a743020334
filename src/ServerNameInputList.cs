/*
 * Drives the room list's name filter from a UIInput. Start either clears the filter or restores
 * the current roomName, then shows the first list. Each edit after that updates roomName, saves it
 * and rebuilds the list.
 */
using UnityEngine;

public class ServerNameInputList : MonoBehaviour 
{
	private UIInput MyInput;
	public CreateServerListMP serverListScript;
	private PhotonManager PhotonMngr;
	
	public string currentRoom = string.Empty;
	
	public bool resetCurrentRoom = true;
	
	void Start () 
	{
		PhotonMngr = GameObject.Find("_PhotonMngr").GetComponent<PhotonManager>();
		
		MyInput = GetComponent<UIInput>();
		// With resetCurrentRoom set, the shared roomName is blanked as well, so the list starts
		// unfiltered and later readers of roomName see it empty.
		if (resetCurrentRoom)
		{
			currentRoom = string.Empty;
			MyInput.value = string.Empty;
			PhotonMngr.roomName = string.Empty;
		}
		else
		{
			MyInput.value = PhotonMngr.roomName.ToLower();
			currentRoom = MyInput.value.ToLower();
		}
		serverListScript.ReadServers(currentRoom);
	}
	
	void Update ()
	{
		if (currentRoom != MyInput.value)
		{
			PhotonMngr.roomName = MyInput.value.ToLower();
			currentRoom = MyInput.value.ToLower();
			
			PlayerPrefs.SetString("roomName", currentRoom);
			
			// Clearing first is needed because ReadServers resets only the row position, not the
			// existing rows.
			serverListScript.ClearList();
			serverListScript.ReadServers(currentRoom);
		}
	}
}
