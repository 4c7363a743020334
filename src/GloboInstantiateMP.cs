/*
 * On hitting a collider tagged Track, spawns the GloboFalsoMP prefab over the network 1.4 units
 * above the first contact point, then network-destroys itself.
 */
using UnityEngine;

public class GloboInstantiateMP : Photon.MonoBehaviour {

	public GameObject GloboFalsoMP;


	void OnCollisionEnter (Collision other)
	{
		if (other.collider.CompareTag ("Track")){
					Vector3 position = other.contacts[0].point;

					position = new Vector3(position.x, position.y+1.4f,position.z);

					GameObject instance = PhotonNetwork.Instantiate(GloboFalsoMP.name, position, Quaternion.identity,0);

					PhotonNetwork.Destroy (this.gameObject);
		}
	}


}
