/*
 * Oil patch on the track: the first kart box collider to enter its trigger gets oil and slow
 * messages and a damage sound, and the patch then removes itself. If no kart hits it, it is
 * removed after timeToDestroy seconds.
 */
using UnityEngine;
using System.Collections;

public class OilWeaponMode : MonoBehaviour {
	//Script pa los sonidos
	private SoundManager SoundMngrScript;
	private float timeToDestroy = 30;

	void Start () {
		StartCoroutine(DestroyOil());
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
	}
	IEnumerator DestroyOil()
    {
		yield return new WaitForSeconds(timeToDestroy);	
		Destroy(gameObject);		
	}
	void OnTriggerEnter(Collider other)
    {
        // Only a BoxCollider tagged KartCollider counts, so other collider types under that tag
        // pass through without using up the patch.
        if(other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
        {
			GameObject Kart = other.transform.root.gameObject;
            Kart.SendMessage("SetOilTime", 1.0f);
            Kart.SendMessage("SetOilMode", true);
			Kart.SendMessage("SetSlowTime", 2.0f);
            Kart.SendMessage("SetSlowMultiplier", 0.6f);
            Kart.SendMessage("SetSlowMode", true);
			SoundMngrScript.PlayWeaponEffect(Kart.transform, SoundMngrScript.LataAceiteDmg); 
            Destroy(gameObject);
        }
   }
}
