/*
 * On button release, joins the room named by the PhotonManager's roomName if it appears in
 * Photon's room list with 1 to 7 players. Each failure case sets a message, which is broadcast to
 * ShowError receivers under the grandparent transform.
 */
using UnityEngine;

public class JoinServerMP : MonoBehaviour 
{
	private PhotonManager PhotonMngr;
	private bool hasErrorMsg = false;
	private string failConnectMesage = string.Empty;
	void Awake() 
	{
		PhotonMngr = GameObject.Find("_PhotonMngr").GetComponent<PhotonManager>();
	}
	
	void OnPress(bool isPressed)
	{
		if (enabled && !isPressed)
		{
			failConnectMesage = string.Empty;
			if (!PhotonNetwork.connected) {
				failConnectMesage = "Not conected to MasterServer";
				Debug.Log("Not conected to MasterServer");
				transform.parent.parent.BroadcastMessage("ShowError", failConnectMesage);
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
				// roomFound separates "no room with that name" from "room found but full".
				bool roomFound = false;
				foreach (RoomInfo dataItem in PhotonNetwork.GetRoomList())
				{
					Debug.Log(dataItem.name+" - "+PhotonMngr.roomName);
					if (dataItem.name == PhotonMngr.roomName) // from list we need name selected
					{
						roomFound = true;
						// A matched room with 0 players sets no message, and roomFound then
						// suppresses the not-found message, so nothing is shown.
						if (dataItem.playerCount > 0 && dataItem.playerCount < 8)
						{
							PhotonNetwork.JoinRoom(PhotonMngr.roomName);
						}
						else if (dataItem.playerCount == 8)
						{
							failConnectMesage = "...no free room, two players are playing..";
							Debug.Log("...no free room, two players are playing..");
							hasErrorMsg = true;
							break;
						}
					}
				}
				
				// Reports a missing room only when the scan neither hit a full room nor matched
				// any name.
				if (!hasErrorMsg && !roomFound)
				{
					failConnectMesage = "...no room with that name..";
					Debug.Log("...no room with that name..");
				}	
			}
			
			// The message is not reset here; the next press clears it at its start.
			if (failConnectMesage != string.Empty)
			{
				transform.parent.parent.BroadcastMessage("ShowError", failConnectMesage);
			}
		}
	}
}
