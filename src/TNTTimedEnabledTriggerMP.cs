/*
 * Activates the TNT trigger child after timeToEnable seconds on every copy, and lets the owner
 * remove the TNT once a new race is awaited, checked every second.
 */
using UnityEngine;

public class TNTTimedEnabledTriggerMP : Photon.MonoBehaviour
{
    public float timeToEnable = 1f;
    public GameObject tntTrigger;

    private StartLevelMP StartLevelMPscript;

    void Start()
    {
        StartLevelMPscript = GameObject.Find("Start").GetComponent<StartLevelMP>();
        // This runs on every copy, owned or not, so the trigger object becomes active everywhere
        // after the delay.
        Invoke("EnableTrigger", timeToEnable);

        if (photonView.isMine)
        {
            InvokeRepeating("DestroyInNewRace", 1f, 1.0f);
        }
    }

    void DestroyInNewRace()
    {
        if (photonView.isMine && StartLevelMPscript.isWaitingForRace)
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    void EnableTrigger()
    {
        tntTrigger.SetActive(true);
    }
}
