/*
 * When a kart's collider leaves this trigger moving more than 90 degrees away from this object's
 * forward, this transform becomes the kart's north and the linked transform its sensor. The kart's
 * PlayerPositioner sensor count also goes up by one.
 */
using UnityEngine;

public class SetSensor : MonoBehaviour 
{
	public  Transform sensor;
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "KartCollider")
		{
			GameObject kart = other.transform.root.gameObject;
			Vector3 myForward = this.transform.forward;
			Vector3 kartVelocity = kart.rigidbody.velocity.normalized;
			float angle = Vector3.Angle( myForward, kartVelocity );
			if(angle > 90 || angle < -90)
			{
				kart.GetComponent<PlayerPositionerDebug>().north = this.transform;
				kart.GetComponent<PlayerPositionerDebug>().sensor = sensor;
				kart.GetComponent<PlayerPositioner>().nsensors++;
			}
		}
	}


	void OnDrawGizmos()
	{
		Debug.DrawRay(this.transform.position, this.transform.forward*20, Color.blue);
	}
}
