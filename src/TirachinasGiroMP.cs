/*
 * Handles a slingshot projectile on its owning client. The owner polls once per second for a new
 * race and removes the projectile then. On a trigger hit whose root is the missile's target and
 * whose collider is a kart box collider, it sends a one-second oil effect and a damage sound to
 * all clients, then destroys the projectile.
 */
using UnityEngine;

public class TirachinasGiroMP : Photon.MonoBehaviour
{
    private PhysicsMissile MissileScript;
    private SoundManager SoundMngrScript;
    private StartLevelMP StartLevelMPscript;

    void Start()
    {
        MissileScript = GetComponent<PhysicsMissile>();
        SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
        StartLevelMPscript = GameObject.Find("Start").GetComponent<StartLevelMP>();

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
    
    void OnTriggerEnter(Collider other)
    {
        if (photonView.isMine)
        {
            // The target check comes first, so non-target karts and objects never reach the tag
            // test.
            if (MissileScript.target != other.transform.root)
            {
                return;
            }

            if (other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
            {
                GameObject target = other.transform.root.gameObject;

                // Only oil is applied here, with no slowdown, unlike the oil patch and paint hits.
                target.GetPhotonView().RPC("SetOilTimeMP", PhotonTargets.All, 1.0f);
                target.GetPhotonView().RPC("SetOilModeMP", PhotonTargets.All, true);
                target.GetPhotonView().RPC("PlayTirachinasDmgSoundEffect", PhotonTargets.All);

                PhotonNetwork.Destroy(gameObject);
            }
        }
    }
}
