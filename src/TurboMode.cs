/*
 * When a kart's box collider enters this trigger, the kart root gets the inspector turboTime and
 * turboMultiplier. Turbo is switched on only after both values are sent.
 */
using UnityEngine;

public class TurboMode : MonoBehaviour
{
	[Range(0.1f,5f)]
	public float turboTime = 2.0f;
	
	[Range(0.1f,3f)]
	public float turboMultiplier = 1.2f;
	
	void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("KartCollider")&& other.GetType() == typeof(BoxCollider))
		{
			GameObject auxiliar = other.transform.root.gameObject;
			auxiliar.gameObject.SendMessage("SetTurboTime",turboTime);
			auxiliar.gameObject.SendMessage("SetTurboMultiplier",turboMultiplier);
			auxiliar.gameObject.SendMessage("SetTurbo",true);
		}
	}
}
