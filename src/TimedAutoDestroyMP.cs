using UnityEngine;






/// <summary>
/// Simple component that makes the game object 
/// automatically destroy itself after a certain amount of time.
/// </summary>
[System.Serializable]
public class TimedAutoDestroyMP : Photon.MonoBehaviour {


	public float timeOut = 1.0f;
	
	void Awake() {
		// Only the owner schedules this. PhotonNetwork.Destroy removes the object on every client.
		if (photonView.isMine) {
			Invoke("DestroyNow", this.timeOut);
		}
	}
	
	void DestroyNow() {
		if (photonView.isMine) {
			PhotonNetwork.Destroy(gameObject);
		}
	}
}
