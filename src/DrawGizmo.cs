/*
 * Draws a sphere gizmo in the editor at this object's position and at each child transform's
 * position.
 */
using UnityEngine;

/// <summary>
/// Draw gizmo sphere
/// </summary>
public class DrawGizmo : MonoBehaviour
{
    public float radius = 0.1f;
    public Color color = Color.white;

	void OnDrawGizmos()
	{
		// The result includes this object's own transform, so a childless object still gets one
		// sphere.
		Transform[] transforms = GetComponentsInChildren<Transform>();
        Gizmos.color = color;
		foreach(Transform t in transforms)
		{
			Gizmos.DrawSphere(t.position, radius);
		}
	}
}
