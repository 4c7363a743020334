/*
 * A placed globo lasts 30 seconds unless a kart's box collider enters its trigger. On entry it
 * slows that kart's root object for two seconds at 0.6 speed, plays the damage sound and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class GloboWeaponMode : MonoBehaviour {

	WeaponsManager WeaponsMngrScript;
	SoundManager SoundMngrScript;
	float timeToDestroy = 30.0f;
	// Use this for initialization
	void Start () {
		
		WeaponsMngrScript = GameObject.Find("WeaponsMngr").GetComponent<WeaponsManager>();
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
		StartCoroutine(DestroyGlobo());
		
	}
	
	private IEnumerator DestroyGlobo() {
		
		yield return new WaitForSeconds(timeToDestroy);
		Destroy(gameObject);
		
	}
	
	void OnTriggerEnter(Collider other) {
		
		// The exact-type check accepts only a BoxCollider, so colliders of other types tagged
		// KartCollider do not set it off.
		if(other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider)) {
			
			GameObject DriverParent = other.transform.root.gameObject;
			DriverParent.SendMessage("SetSlowTime",2.0f);
			DriverParent.SendMessage("SetSlowMultiplier",0.6f);
			DriverParent.SendMessage("SetSlowMode",true);
			
			SoundMngrScript.PlayWeaponEffect(DriverParent.transform, SoundMngrScript.GloboFalsoDmg);
			
			Destroy(this.gameObject);
			
		}
		
	}
}
