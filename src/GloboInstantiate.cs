/*
 * When this object hits a collider tagged Track, it spawns the GloboFalso prefab at the first
 * contact point, raised 1.4 units, and destroys itself.
 */
using UnityEngine;

public class GloboInstantiate : MonoBehaviour {
	
	public GameObject GloboFalso;
	void OnCollisionEnter(Collision other) {
		
		if(other.collider.CompareTag("Track")) {
			Vector3 ContactPoint = other.contacts[0].point;
			
			GameObject GloboFalsoTMP = ((GameObject)Instantiate(GloboFalso, ContactPoint, Quaternion.identity));
			
			Vector3 newPos = GloboFalsoTMP.transform.position;
			newPos.y += 1.4f;
			
			GloboFalsoTMP.transform.position = newPos;
			
			Destroy(this.gameObject);
			
		}
		
	}
	
}
