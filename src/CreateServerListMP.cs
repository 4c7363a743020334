/*
 * Builds a list of room rows from Photon's room list. ReadServers instantiates one itemServer
 * prefab under this transform for each matching room, fills in its labels and stacks the rows
 * upward by itemDistance. ClearList destroys every row recorded in ServerList. Callers run
 * ClearList before ReadServers, because ReadServers resets the layout position but not the list,
 * so old rows would otherwise stay where the new ones are placed.
 */
using UnityEngine;
using System.Collections;

public class CreateServerListMP : MonoBehaviour 
{
	public GameObject itemServer;
	private bool hasErrorMsg = false;
	
	private Vector3 initialPosition = new Vector3(0, 120, 0);
	
	private float itemDistance = 60f;
	private Vector3 actualPosition = new Vector3(0, 120, 0);
	
	private string failConnectMesage = string.Empty;
	
	private ArrayList ServerList = new ArrayList();

	void Start() 
	{
	}
	
	public void ClearList()
	{
		foreach (GameObject delItem in ServerList)
		{
			Destroy(delItem);
		}
		ServerList.Clear();
	}
	
	public void ReadServers(string _serverName)
	{
		Debug.Log("ReadServers - Reading existing servers containing: " + _serverName);
		// The layout restarts at initialPosition on each call, so with itemDistance 60 the rows
		// land at y 120, 180, 240 and so on.
		actualPosition = initialPosition;
		foreach (RoomInfo ServerItem in PhotonNetwork.GetRoomList())
		{
			Debug.Log("ReadServers - Reading list of servers: "+ ServerItem.name + " ,Initital position :" + actualPosition);
			GameObject go = null;
			// An empty filter matches every room; otherwise a room matches when its name contains
			// the filter, and that test is case-sensitive.
			if (_serverName == string.Empty)
			{
				go = (GameObject)Instantiate(itemServer, new Vector3(0,0,0), Quaternion.identity);
			}
			else if (ServerItem.name.Contains(_serverName))
			{
				go = (GameObject)Instantiate(itemServer, new Vector3(0,0,0), Quaternion.identity);
			}
			if (go != null)
			{
				go.transform.parent = transform;
				
				go.transform.localPosition = actualPosition;
				Debug.Log("ReadServers - Positioned Item : "+ ServerItem.name + " ,local position :" + go.transform.localPosition);
				
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
				
				// Only rows that were created advance the position, so rooms filtered out leave no
				// gaps.
				actualPosition.y = actualPosition.y + itemDistance;
				
				foreach(UILabel lblName in go.GetComponentsInChildren<UILabel>())
				{
					if (lblName.name == "lblRoomName")
					{
						lblName.text = ServerItem.name;
					}
					else if (lblName.name == "lblNumUsers")
					{
						// Shows occupancy as count over capacity, for example 3/8.
						lblName.text = ServerItem.playerCount.ToString() +"/"+ ServerItem.maxPlayers.ToString();
					}
					else if (lblName.name == "lblLocked")
					{
						lblName.text = (ServerItem.open) ? "Open" : "Closed";
					}
				}
				ServerList.Add(go);
			}
		}
	}
}
