using UnityEngine;

/// <summary>
/// This uses Unity's built-in Network API, separate from Photon.
/// </summary>
public class ConnectionGUICS : MonoBehaviour
{
	//Use this for manual NAT Punchtrough
	public bool useNAT = false;
	public string remoteIP = "127.0.0.1";
	public int remotePort = 25000;
	public int listenPort = 25000;

	public string yourIP = "";
	public string yourPort = "";

	private void Awake()
	{
	}

	void OnGUI()
	{
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			//Draw the GUI if we are still disconnected
			if( GUI.Button(new Rect(10f, 10f, 100f, 30f), "Connect") ) 
				Network.Connect(remoteIP, remotePort);

			if( GUI.Button(new Rect(10f, 50f, 100f, 30f), "Start Server") )
			{
				// This allows up to 32 connections on listenPort.
				Network.InitializeServer(32, listenPort, useNAT);

				//Load all the network views in the scene (Since the scene is already loaded, its not going to be synced for future clients that join afterwards
				GameObject[] objects =  FindObjectsOfType(typeof(GameObject)) as GameObject[];

				// OnNetworkLoadedLevel is sent to every GameObject. DontRequireReceiver avoids
				// errors on objects without a handler.
				foreach (GameObject go in objects)
				{
					go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);	
				}
			}

			remoteIP = GUI.TextField(new Rect(120f, 10f, 100f, 20f), remoteIP);
			int parsedPort;
			// Text that does not parse as a number leaves the last valid port in place.
			if (int.TryParse( GUI.TextField(new Rect(230f, 10f, 40f, 20f), remotePort.ToString()), out parsedPort ))
				remotePort = parsedPort;
		} else {
			string ipaddress = Network.player.ipAddress;
			string portnumber = Network.player.port.ToString();
			GUI.Label(new Rect (200f-60f, 20f, 250f, 40f), "IP Adress: " + ipaddress + ":" + portnumber);

			//If we are connected to a server, draw a disconnect button
			if (GUI.Button (new Rect (10f, 10f, 100f, 50f), "Disconnect"))
				Network.Disconnect (200);
		}
	}

	void OnConnectedToServer()
	{
		//ok, we are sucessfully connected! Now we need to load all the already networked objects (we are a new player)
		GameObject[] objects =  FindObjectsOfType(typeof(GameObject)) as GameObject[];

		// A client that just connected sends the same message so its own objects get created.
		foreach (GameObject go in objects)
		{
			go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);	
		}

	}

	//Called on the client when the connection was lost or you disconnected from the server
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		if (Network.isServer)
			Debug.Log("Local server connection disconnected");
		else
			if (info == NetworkDisconnection.LostConnection)
				Debug.Log("Lost connection to the server");
			else
				Debug.Log("Successfully diconnected from the server");
	}


}
