using UnityEngine;

/// <summary>
/// Only a hit on a Track-tagged collider turns the jar into an oil zone; any other collision leaves
/// it intact.
/// </summary>
public class OilInstantiate : MonoBehaviour { // instancia la zona de aceite cuando el jarrón t toca el suelo

    public GameObject ZonaAceiteProv;

	void OnCollisionEnter(Collision other){
		if(other.collider.CompareTag ("Track")){

		Vector3 position = other.contacts[0].point;

		GameObject goAceite = (GameObject) Instantiate (ZonaAceiteProv, position, Quaternion.identity);
		goAceite.transform.eulerAngles = new Vector3(-90, 0, 0);
		Vector3 temp = goAceite.transform.position;
		// Raised 0.4 above the contact point so the zone sits above the track surface.
		temp.y += 0.4f;
		goAceite.transform.position = temp;
		
		
		Destroy(gameObject);

		}

	}
}
