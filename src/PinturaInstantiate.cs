/*
 * Paint projectile that reacts only to the kart its PhysicsMissile is aimed at. When that kart's
 * box collider enters, it slows the kart, shows the paint screen overlay for karts not named
 * IAKart, plays a sound and removes itself.
 */
using UnityEngine;

public class PinturaInstantiate : MonoBehaviour {
    GameObject PantallaPintura;
	PhysicsMissile MissileScript;

	//Script pa los sonidos
	private SoundManager SoundMngrScript;

	[Range(0.1f,5)]
	public float slowTime = 3;
	[Range(0.1f,3)]
	public float slowMultiplier = 0.8f;
	// Use this for initialization
	void Start () {
		PantallaPintura = GameObject.Find("WeaponsMngr").GetComponent<WeaponsManager>().PantallaPintura;
		MissileScript	= GetComponent<PhysicsMissile> ();
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();

	}

	void OnTriggerEnter(Collider other)
    {
		// Colliders under any other root are ignored, so karts it passes on the way are untouched.
		// With no target set, nothing ever matches.
		if(MissileScript.target != other.transform.root) {
			return;
		}


        if(other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
        {
			GameObject Kart = other.transform.root.gameObject;
            Kart.SendMessage("SetSlowTime", slowTime);
            Kart.SendMessage("SetSlowMultiplier", slowMultiplier);
            Kart.SendMessage("SetSlowMode", true);
			//Si no es la IA, cogerá el mensaje de activar la pantalla de la Pintura
			if(!Kart.name.Contains("IAKart") ){
            	PantallaPintura.SendMessage("ActivateDecall", 3f);
            }
			SoundMngrScript.PlayWeaponEffect(Kart.transform, SoundMngrScript.PinturaDmg);
            Destroy(gameObject);
        }
    }
}
