/*
 * Activates the tntTrigger object timeToEnable seconds after Start, which is one second by
 * default.
 */
using UnityEngine;

public class TNTTimedEnabledTrigger : MonoBehaviour {
    public GameObject tntTrigger;
    public float timeToEnable = 1;

	// Use this for initialization
	void Start () {
        Invoke("EnableTrigger", timeToEnable);
	}
	void EnableTrigger ()
    {
        tntTrigger.SetActive(true);
	}
}
