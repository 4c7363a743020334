// Stand-in for Unity's standard-asset camera script SmoothLookAt: turns towards the target in LateUpdate, eased or at once.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;

	void LateUpdate()
	{
		if (!target) return;

		if (smooth)
		{
			Vector3 toTarget = target.position - transform.position;
			if (toTarget == Vector3.zero) return;
			Quaternion rotation = Quaternion.LookRotation(toTarget);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
		}
		else
		{
			transform.LookAt(target);
		}
	}
}
