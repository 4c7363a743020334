/*
 * Runs an oil patch that only its owner acts on. The owner schedules removal after 30 seconds and,
 * from one second on, checks once per second whether a new race is awaited, destroying the patch
 * if so. When a kart's box collider enters, the owner sends oil and slowdown RPCs to that kart on
 * all clients, plays its damage sound and removes the patch.
 */
using UnityEngine;
using System.Collections;

public class OilWeaponModeMP : Photon.MonoBehaviour
{
    private float timeToDestroy = 30f;

    private SoundManager SoundMngrScript;
    private StartLevelMP StartLevelMPscript;

    void Start()
    {
        SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
        StartLevelMPscript = GameObject.Find("Start").GetComponent<StartLevelMP>();

        if (photonView.isMine)
        {
            StartCoroutine(DestroyOil());
            // Polling starts after 1 second and repeats every second until the object is
            // destroyed.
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

    IEnumerator DestroyOil()
    {
        if (photonView.isMine)
        {
            yield return new WaitForSeconds(timeToDestroy);
            PhotonNetwork.Destroy(gameObject);
        }
    }

    //COLISIONS
    void OnTriggerEnter(Collider other)
    {
        if (photonView.isMine)
        {
            // The exact-type check skips other collider kinds on the kart that carry the same tag.
            if (other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
            {
                GameObject target = other.transform.root.gameObject;

                // Each RPC targets the kart's own view with PhotonTargets.All, so every client
                // applies the same oil time 1.0, slow time 2, multiplier 0.6; the values are sent
                // before the mode flags that turn them on.
                target.GetPhotonView().RPC("SetOilTimeMP", PhotonTargets.All, 1.0f);
                target.GetPhotonView().RPC("SetOilModeMP", PhotonTargets.All, true);
                target.GetPhotonView().RPC("SetSlowTimeMP", PhotonTargets.All, 2f);
                target.GetPhotonView().RPC("SetSlowMultiplierMP", PhotonTargets.All, 0.6f);
                target.GetPhotonView().RPC("SetSlowModeMP", PhotonTargets.All, true);
                target.GetPhotonView().RPC("PlayLataAceiteDmgSoundEffect", PhotonTargets.All);

                PhotonNetwork.Destroy(gameObject);
            }
        }
    }
}
