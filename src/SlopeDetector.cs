/*
 * Marks a slope start or end for karts whose box collider passes through. A start trigger frees
 * all rigidbody constraints on entry. An end trigger sends ReactivateFreezeYWhenGrounded on both
 * entry and exit. Karts whose name contains IAKart get DeactivateObstacleDetector true on entering
 * a start trigger, and false on leaving it or touching an end trigger.
 */
using UnityEngine;

public class SlopeDetector : MonoBehaviour {
	
	public bool isSlopeStart = true;
	
	void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("KartCollider")&& other.GetType() == typeof(BoxCollider))
		{
			GameObject auxiliar = other.transform.root.gameObject;
			if(isSlopeStart)
			{
				auxiliar.rigidbody.constraints = RigidbodyConstraints.None; 
				if(auxiliar.name.Contains("IAKart"))
				{
					auxiliar.SendMessage("DeactivateObstacleDetector", true);
				}
			}
			else
			{
				auxiliar.SendMessage("ReactivateFreezeYWhenGrounded");
				if(auxiliar.name.Contains("IAKart"))
				{
					auxiliar.SendMessage("DeactivateObstacleDetector", false);
				}
			}
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if(other.CompareTag("KartCollider")&& other.GetType() == typeof(BoxCollider))
		{
			GameObject auxiliar = other.transform.root.gameObject;
			if(isSlopeStart)
			{
				if(auxiliar.name.Contains("IAKart"))
				{
					auxiliar.SendMessage("DeactivateObstacleDetector", false);
				}
			}
			else
			{
				auxiliar.SendMessage("ReactivateFreezeYWhenGrounded");
				if(auxiliar.name.Contains("IAKart"))
				{
					auxiliar.SendMessage("DeactivateObstacleDetector", false);
				}
			}
		}
	}
}
