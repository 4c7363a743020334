/*
 * While a kart's box collider tagged KartCollider is inside this trigger, the kart root gets
 * SetGrassZoneMode true, and false on leaving. Other collider types on the kart are ignored.
 */
using UnityEngine;

public class BrekingGrass : MonoBehaviour {
	void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("KartCollider")&& other.GetType() == typeof(BoxCollider))
		{
			GameObject auxiliar = other.transform.root.gameObject;
			auxiliar.SendMessage("SetGrassZoneMode", true);
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if(other.CompareTag("KartCollider")&& other.GetType() == typeof(BoxCollider))
		{
			GameObject auxiliar = other.transform.root.gameObject;
			auxiliar.SendMessage("SetGrassZoneMode", false);
		}
	}
}
