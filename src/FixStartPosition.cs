/*
 * When a kart collider enters, a distanceSensor below 25 on its root PlayerPositioner is reset to
 * zero; the log shows 0 or 1.
 */
using UnityEngine;

public class FixStartPosition : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		
		if(other.CompareTag("KartCollider"))
        {
			int resets = 0;
            if(other.transform.root.GetComponent<PlayerPositioner>().distanceSensor < 25f)
			{
				other.transform.root.GetComponent<PlayerPositioner>().distanceSensor = 0f;
				resets++;
			}
			Debug.Log(resets);
			
        }
	}
}
