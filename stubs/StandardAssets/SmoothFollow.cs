// Stand-in for Unity's standard-asset camera script SmoothFollow: stays distance behind and height above the target, easing in LateUpdate.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	// Distance behind the target on the ground plane.
	public float distance = 10.0f;
	// Height above the target.
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void LateUpdate()
	{
		if (!target) return;

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		Vector3 position = target.position - currentRotation * Vector3.forward * distance;
		position.y = currentHeight;
		transform.position = position;

		transform.LookAt(target);
	}
}
