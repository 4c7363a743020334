/*
 * Slingshot ball that, on reaching the kart its PhysicsMissile targets, puts that kart in oil mode
 * for one second, plays a damage sound and removes itself.
 */
using UnityEngine;

public class TirachinasGiro : MonoBehaviour {

	PhysicsMissile MissileScript;
	//Script pa los sonidos
	private SoundManager SoundMngrScript;
	void Start () {
		MissileScript	= GetComponent<PhysicsMissile> ();
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
	}
	void OnTriggerEnter(Collider other)
    {

		// Colliders under any other root are ignored, so only the aimed kart is hit.
		if(MissileScript.target != other.transform.root) {
			return;
		}

        if(other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider)) {
			GameObject Kart = other.transform.root.gameObject;
            Kart.SendMessage("SetOilTime", 1.0f);
            Kart.SendMessage("SetOilMode", true);
			SoundMngrScript.PlayWeaponEffect(Kart.transform, SoundMngrScript.TirachinasDmg); 
            Destroy(gameObject);
        }
   }
}
