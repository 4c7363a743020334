/*
 * Trigger on a TNT charge: when a kart's box collider enters, it spawns the explosion effect at
 * the trigger's position, slows that kart by slowTime and slowMultiplier, and plays the damage
 * sound.
 */
using UnityEngine;

public class TNTExplosion : MonoBehaviour {
    public GameObject tntExplosion;
	//Script pa los sonidos
	private SoundManager SoundMngrScript;
    [Range(0.1f,5)]
	public float slowTime = 2;
	[Range(0.1f,3)]
	public float slowMultiplier = 0.6f;
	// Use this for initialization
	void Start () {
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
	}
	void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
        {
			GameObject Kart = other.transform.root.gameObject;
			GameObject goExplosion = (GameObject) Instantiate(tntExplosion, transform.position,  Quaternion.identity);
            Kart.SendMessage("SetSlowTime", slowTime);
            Kart.SendMessage("SetSlowMultiplier", slowMultiplier);
            Kart.SendMessage("SetSlowMode", true);
			SoundMngrScript.PlayWeaponEffect(Kart.transform, SoundMngrScript.TNTDmg); 
            // Destroys the root object rather than this one, so the whole charge goes away along
            // with its trigger.
            Destroy(transform.root.gameObject);
        }
   }
}
