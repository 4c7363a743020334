/*
 * Sits on the trigger of a TNT charge and acts only on the owning client. When a kart's box
 * collider enters, the owner spawns a networked explosion at the trigger's position, sends
 * slowdown values and a damage sound to that kart on all clients, then destroys the whole TNT
 * object.
 */
using UnityEngine;

public class TNTExplosionMP : Photon.MonoBehaviour
{
    [Range(0.1f, 5.0f)]
    public float slowTime = 4.0f;
    [Range(0.1f, 3.0f)]
    public float slowMultiplier = 0.6f;
    public GameObject tntExplosion;

    private SoundManager SoundMngrScript;
    private PhotonView photonView;

    void Awake()
    {
        // The view is read from the root object, so this script can live on a child of the
        // networked object; the same root is what gets destroyed after a hit.
        photonView = transform.root.gameObject.GetComponent<PhotonView>();
    }

    void Start()
    {
        SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
    }

    //TRIGGERS
    void OnTriggerEnter(Collider other)
    {
        if (photonView.isMine)
        {
            if (other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
            {
                GameObject target = other.transform.root.gameObject;

                //Instantiate TNT Explosion
                GameObject tntExplosionInstantiated = PhotonNetwork.Instantiate(tntExplosion.name, transform.position, Quaternion.identity, 0);

                target.GetPhotonView().RPC("SetSlowTimeMP", PhotonTargets.All, slowTime);
                target.GetPhotonView().RPC("SetSlowMultiplierMP", PhotonTargets.All, slowMultiplier);
                target.GetPhotonView().RPC("SetSlowModeMP", PhotonTargets.All, true);

                target.GetPhotonView().RPC("PlayTNTDmgSoundEffect", PhotonTargets.All);

                // Destroying the root removes the trigger child along with it.
                PhotonNetwork.Destroy(transform.root.gameObject);
            }
        }
    }
}
