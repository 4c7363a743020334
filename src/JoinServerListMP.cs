	/*
	 * Sits on a room row's label and joins the room whose name matches that label's text when the
	 * row is released. It first checks the Photon connection, then scans the room list. The
	 * joining notice goes to the root, and any error message left at the end is broadcast to the
	 * PanelError object.
	 */
	using UnityEngine;

public class JoinServerListMP : MonoBehaviour 
{
	private UILabel roomName;
	private PhotonManager PhotonMngr;
	
	private GameObject pnlError;
	
	private bool hasErrorMsg = false;
	
	private string failConnectMesage = string.Empty;
	
	void Awake() 
	{
		PhotonMngr = GameObject.Find("_PhotonMngr").GetComponent<PhotonManager>();
		roomName = gameObject.GetComponent<UILabel>();
		pnlError = GameObject.Find("PanelError");
	}
	
	void OnPress(bool isPressed)
	{
		if (enabled && !isPressed)
		{
			failConnectMesage = string.Empty;
			// Without a connection the room list cannot be used, so the error is shown and the
			// method returns early.
			if (!PhotonNetwork.connected) {
				failConnectMesage = "Not conected to MasterServer";
				Debug.Log("Not conected to MasterServer");
				pnlError.BroadcastMessage("ShowError", failConnectMesage);
				return;
			}
			
			if (PhotonNetwork.GetRoomList().Length == 0) 
			{
				failConnectMesage = "...no room available..";
				Debug.Log("...no room available..");
			} 
			else 
			{
				hasErrorMsg = false;
				foreach (RoomInfo dataItem in PhotonNetwork.GetRoomList())
				{
					if (dataItem.name == roomName.text) // from list we need name selected
					{
						// Storing the name in the PhotonManager makes it available to other
						// scripts that read roomName.
						PhotonMngr.roomName = roomName.text;
						// Rooms with 1 to 7 players can be joined; a room listing 0 players
						// matches neither branch and produces no message.
						if (dataItem.playerCount > 0 && dataItem.playerCount < 8)
						{
							failConnectMesage = "Joining room";
							transform.root.BroadcastMessage("ShowError", failConnectMesage);
							// Cleared so that the final check does not also send this notice to
							// PanelError.
							failConnectMesage = string.Empty;
							PhotonNetwork.JoinRoom(PhotonMngr.roomName);
						}
						else if (dataItem.playerCount == 8)
						{
							failConnectMesage = "...no free room, 8 players are playing..";
							Debug.Log("...no free room, 8 players are playing..");
							hasErrorMsg = true;
							// The scan stops at the first full room that matches.
							break;
						}
					}
				}
			}
			
			if (failConnectMesage != string.Empty)
			{
				pnlError.BroadcastMessage("ShowError", failConnectMesage);
				failConnectMesage = string.Empty;
			}
		}
	}
}
