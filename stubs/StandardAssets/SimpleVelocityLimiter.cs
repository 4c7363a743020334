// Stand-in for the community script SimpleVelocityLimiter: caps the speed of the object's rigidbody each fixed step.
using UnityEngine;

public class SimpleVelocityLimiter : MonoBehaviour
{
	// Highest speed allowed, in units per second.
	public float maxVelocity = 20f;

	Rigidbody body;

	void Awake()
	{
		body = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		if (body == null) return;
		Vector3 v = body.velocity;
		if (v.sqrMagnitude > maxVelocity * maxVelocity)
		{
			body.velocity = v.normalized * maxVelocity;
		}
	}
}
