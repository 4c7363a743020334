using UnityEngine;

public class RotationTrack : MonoBehaviour {
	
	public float degreesPeerSecond = -18;
	
	// Update is called once per frame
	void Update () {
		// The angle comes from Time.time rather than being accumulated. At -18 a full turn takes
		// 20 seconds.
		transform.eulerAngles = new Vector3(0, 0, (Time.time * degreesPeerSecond));
	}
}
