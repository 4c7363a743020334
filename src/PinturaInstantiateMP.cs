/*
 * Applies a paint hit to the one kart a paint projectile is aimed at. A trigger hit is ignored
 * unless the collider's root is the target of the attached PhysicsMissile. When that kart's box
 * collider enters, slowdown values, the paint screen effect and a damage sound are sent by RPC to
 * all clients, and the projectile is destroyed over the network.
 */
using UnityEngine;

public class PinturaInstantiateMP : Photon.MonoBehaviour
{
    /// <summary>
    /// The Range attributes only bound the inspector sliders; values set from code are not clamped.
    /// </summary>
    [Range(0.1f, 5.0f)]
    public float slowTime = 3.0f;
    [Range(0.1f, 3.0f)]
    public float slowMultiplier = 0.8f;

    private GameObject PantallaPintura;
    private PhysicsMissile MissileScript;
    private SoundManager SoundMngrScript;

    void Start()
    {
        PantallaPintura = GameObject.Find("WeaponsMngrMP").GetComponent<WeaponsManager>().PantallaPintura;
        MissileScript = GetComponent<PhysicsMissile>();
        SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        //El objetivo que pilla la pintura sera el unico afectado
        if (MissileScript.target != other.transform.root)
        {
            // Any other kart or object passes through without effect, including non-kart parts of
            // the target whose root still matches.
            return;
        }
        //COLISION: KART
        if (other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
        {
            GameObject target = other.transform.root.gameObject;

            // These inspector values reach every client through the target's view, so all copies
            // of the kart share the same slowdown.
            target.GetPhotonView().RPC("SetSlowTimeMP", PhotonTargets.All, slowTime);
            target.GetPhotonView().RPC("SetSlowMultiplierMP", PhotonTargets.All, slowMultiplier);
            target.GetPhotonView().RPC("SetSlowModeMP", PhotonTargets.All, true);
            //Pintura tapa la vista y le afecta durante unos segundos
            target.GetPhotonView().RPC("ActivateDecallPintura", PhotonTargets.All);
            target.GetPhotonView().RPC("PlayPinturaDmgSoundEffect", PhotonTargets.All);

            PhotonNetwork.Destroy(gameObject);
        }
    }
}
