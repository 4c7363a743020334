/*
 * Spawns SpaceCraft at this object's pose once the level is network-loaded, and clears a
 * disconnected player's buffered RPCs and objects.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour 
{

	public Transform SpaceCraft;



	void OnNetworkLoadedLevel()
	{
		//Instantiate the SpaceCraft
		Network.Instantiate(SpaceCraft, transform.position, transform.rotation, 0);
	}


	void OnPlayerDisconnected(NetworkPlayer player)
	{
		Debug.Log("Server destroying player");
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
	}
}
