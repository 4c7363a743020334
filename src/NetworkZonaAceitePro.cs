/*
 * Sets remote copies of the oil zone to -90° on X at instantiation, matching the tilt
 * OilInstantiateMP applies to the owner's copy.
 */
using UnityEngine;

public class NetworkZonaAceitePro : Photon.MonoBehaviour
{
    private PhotonView photonView;

    void Awake()
    {
        photonView = GetComponent<PhotonView>();
    }

    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (!photonView.isMine)
        {
            transform.eulerAngles = new Vector3(-90, 0, 0);
        }
    }
}
