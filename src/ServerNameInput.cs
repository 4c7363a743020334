/*
 * Copies a UIInput into the PhotonManager's roomName, lowercased, and saves it to PlayerPrefs
 * under roomName whenever the field differs from the last stored value.
 */
using UnityEngine;

public class ServerNameInput : MonoBehaviour 
{
	private UIInput MyInput;
	
	public string currentRoom = string.Empty;
	
	private PhotonManager PhotonMngr;
	
	void Start () 
	{
		PhotonMngr = GameObject.Find("_PhotonMngr").GetComponent<PhotonManager>();
		MyInput = GetComponent<UIInput>();
		MyInput.value = PhotonMngr.roomName.ToLower();
		currentRoom = MyInput.value.ToLower();
	}
	
	void Update ()
	{
		if (currentRoom != MyInput.value)
		{
			PhotonMngr.roomName = MyInput.value.ToLower();
			currentRoom = MyInput.value.ToLower();

			PlayerPrefs.SetString("roomName", currentRoom);
		}
	}
}
