/*
 * When a kart's collider leaves this trigger while moving within 90 degrees of this object's
 * forward, the kart's PlayerPositionerDebug takes north and this transform as its sensor. The
 * kart's PlayerPositioner sensor count also goes up by one.
 */
using UnityEngine;

public class SetNorth : MonoBehaviour 
{	
	public Transform north;
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "KartCollider")
		{
			GameObject kart = other.transform.root.gameObject;
			Vector3 myForward = this.transform.forward;
			Vector3 kartVelocity = kart.rigidbody.velocity.normalized;
			float angle = Vector3.Angle( myForward, kartVelocity );
			if(angle <= 90 && angle >= -90)
			{
				kart.GetComponent<PlayerPositionerDebug>().north = north;
				kart.GetComponent<PlayerPositionerDebug>().sensor = this.transform;
				kart.GetComponent<PlayerPositioner>().nsensors++;	
			}
		}
	}

	void OnDrawGizmos()
	{
		Debug.DrawRay(this.transform.position, this.transform.forward*20, Color.red);
	}
}
