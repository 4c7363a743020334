using System.Collections;
using UnityEngine;


/// <summary>
/// Auto destruct the shuriken particle system when it is done emitting
/// </summary>
[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoDestructShurikenMP : Photon.MonoBehaviour  
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		// The check restarts on each enable, so a reactivated object is checked again.
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true) {
			// The system is polled every 0.5 s; IsAlive(true) also counts child systems.
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true)) {
				if(OnlyDeactivate) {
					gameObject.SetActive(false);
				}
				else{
					// Only the owner destroys; the network destroy removes the object everywhere.
					if (photonView.isMine)
						PhotonNetwork.Destroy(gameObject);
				}
				break;
			}
		}
	}
}
