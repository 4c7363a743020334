/*
 * Acts as a networked trap that only its owner's client removes: after 30 seconds, when a
 * once-per-second poll sees the race waiting to restart, or when a kart's box collider enters it.
 * A hit sends every client RPCs setting the struck kart's slow time to 2.0, slow multiplier to 0.6
 * and slow mode on, plus a damage sound.
 */
using UnityEngine;
using System.Collections;

public class GloboWeaponModeMP : Photon.MonoBehaviour {

	WeaponsManager WeaponsMngrScript;
	SoundManager SoundMngrScript;
	StartLevelMP StartLevelMPscript;

	private float timeToDestroy = 30.0f;

	// Use this for initialization
	void Start ()
	{
		SoundMngrScript = GameObject.Find ("SoundMngr").GetComponent<SoundManager> ();
		// DestroyInNewRace reads this script's isWaitingForRace flag, so an object named Start
		// must exist.
		StartLevelMPscript = GameObject.Find ("Start").GetComponent<StartLevelMP> ();

		if (photonView.isMine) {
			StartCoroutine(DestroyGlobo());
			this.InvokeRepeating("DestroyInNewRace",1f, 1f);
		}
	}

	IEnumerator DestroyGlobo()
	{
		if (photonView.isMine) {		
			yield return new WaitForSeconds(timeToDestroy);
			
			PhotonNetwork.Destroy (this.gameObject);
		}
	}

	void DestroyInNewRace()
	{
		if (photonView.isMine) {
			if(StartLevelMPscript.isWaitingForRace) PhotonNetwork.Destroy (this.gameObject);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (photonView.isMine && other.CompareTag ("KartCollider") && other.GetType () == typeof(BoxCollider)) {
						GameObject target = other.transform.root.gameObject;
						target.GetPhotonView ().RPC ("SetSlowTimeMP", PhotonTargets.All, 2.0f);
						target.GetPhotonView ().RPC ("SetSlowMultiplierMP", PhotonTargets.All, 0.6f);
						target.GetPhotonView ().RPC ("SetSlowModeMP", PhotonTargets.All, true);
						target.GetPhotonView ().RPC ("PlayGloboFalseDmgSoundEffect", PhotonTargets.All, null);
						
						PhotonNetwork.Destroy (this.gameObject);
				}
	}
}
