/*
 * At start, every descendant transform becomes a waypoint in hierarchy order and gets a trigger
 * box of triggerSize. Each waypoint's WaypointData then stores the distance to the previous
 * waypoint, and these distances are summed into trackLenght.
 */
using UnityEngine;

public class WaypointStarter : MonoBehaviour 
{
	public float trackLenght;
	private Transform[] waypoints;
	public Vector3 triggerSize = new Vector3(70,6,5);
	// Use this for initialization
	void Start () 
	{
		Transform[] t = GetComponentsInChildren<Transform>();
		waypoints = new Transform[t.Length-1];
		int j=0;
		foreach(Transform child in t)
		{
			if(child!=this.transform)
			{
				waypoints[j++] = child;
				BoxCollider c = (BoxCollider) child.gameObject.AddComponent(typeof(BoxCollider));
				c.size = triggerSize;
				c.isTrigger = true;
			}
		}
		
		for(j=0; j<waypoints.Length;j++)
		{
			float dist=0f;
			if(j!=0)
			{
				dist = Vector3.Distance(waypoints[j].transform.position, waypoints[j-1].transform.position);
			}else{
				// The first waypoint measures back to the last one, closing the loop so
				// trackLenght covers a full lap.
				dist = Vector3.Distance(waypoints[j].transform.position, waypoints[waypoints.Length-1].transform.position);
			}
			waypoints[j].GetComponent<WaypointData>().distancePrevious=dist;
			trackLenght+=dist;
		}
	}
}
