using UnityEngine;

public class NetworkWeaponGeneric : Photon.MonoBehaviour
{
    private PhotonView photonView;
    private float speed = 5f;
    private Vector3 correctPlayerPos = Vector3.zero;
    private Quaternion correctPlayerRot = Quaternion.identity;

    void Awake()
    {
        photonView = GetComponent<PhotonView>();
    }

    /// <summary>
    /// On remote copies, parents the weapon to the racer whose view ID is spawn-data item 0. It is
    /// placed at a fixed offset and tilted -90° on X. The owner's copy, or one whose racer is not
    /// here, is left as spawned.
    /// </summary>
    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (!photonView.isMine)
        {
            object[] instObjectData = photonView.instantiationData;

            if (instObjectData == null)
            {
                Debug.LogWarning("warning - data null");
            } else
            {
                int viewId = (int)instObjectData[0];
                PhotonView target = PhotonView.Find(viewId);
                if (target == null) return;

                transform.parent = target.gameObject.transform;
                transform.localPosition = new Vector3(-0.6f, 1.9f, -4.5f); 
                transform.localEulerAngles = new Vector3(-90, 0, 0);
            }
        }
    }
}
