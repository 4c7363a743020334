/*
 * On button release, shows a "Creating room" notice through any ShowError receiver under the root.
 * It then asks Photon to create a room named by the PhotonManager's roomName, with custom
 * properties for track, track name, minimum players and lap count.
 */
using UnityEngine;
using System.Collections;

public class CreateServerMP : MonoBehaviour 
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
			failConnectMesage = "Creating room";
			transform.root.BroadcastMessage("ShowError", failConnectMesage);
			
			ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
			roomProperties.Add("l", Singleton.GetInstance().trackSelectedMP+"_MP");
			roomProperties.Add("n", Singleton.GetInstance().trackNameSelectedMP);
			roomProperties.Add("m", PhotonMngr.minNumUsers);
			roomProperties.Add ("nl",Singleton.GetInstance().numberLapsMP);
			// Only these keys are published to the lobby, so room listings can read track, minimum
			// players and laps but not the track name.
			string[] myLobbyPropsToPublish = new string[] { "l", "m","nl" };
			// The room is created visible and open, with room for at most 8 players.
			PhotonNetwork.CreateRoom(PhotonMngr.roomName, true, true, 8, roomProperties, myLobbyPropsToPublish);
		}
	}
}
