/*
 * Spins the object around its own up axis at speed degrees per second.
 */
using UnityEngine;

public class Rotacion : MonoBehaviour {
	
	public float speed = 3600.0f ;

	void Update () {
		
		transform.Rotate( Vector3.up, speed * Time.deltaTime);
	}
}
