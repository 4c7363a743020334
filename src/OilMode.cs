/*
 * When a kart's box collider enters this trigger, the kart root is sent an oil time of 1 and oil
 * mode on. A hit sound then plays at the kart through the sound manager found in Start.
 */
using UnityEngine;

public class OilMode : MonoBehaviour {
	
	SoundManager SoundMngrScript;
	
	void Start () 
	{
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("KartCollider")&& other.GetType() == typeof(BoxCollider))
		{
			GameObject auxiliar = other.transform.root.gameObject;
			auxiliar.SendMessage("SetOilTime", 1f);
			auxiliar.SendMessage("SetOilMode", true);
			SoundMngrScript.PlayWeaponEffect(auxiliar.transform,SoundMngrScript.LataAceiteDmg);
		}
	}
}
