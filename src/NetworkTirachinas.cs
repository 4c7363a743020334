using UnityEngine;

public class NetworkTirachinas : Photon.MonoBehaviour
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
    /// On remote copies, hangs this object from a named bone of another racer. Spawn data must be
    /// [view ID as int, bone name as string], in that order. A racer or bone not found here leaves
    /// the object where it spawned.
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
                int viewID = (int)instObjectData[0];
                string handName = (string)instObjectData[1];

                // The view ID identifies the racer holding the weapon.
                PhotonView target = PhotonView.Find(viewID);

                if (target == null)
                {
                    Debug.Log("NO ENCUENTRO EL CHARACTER VIEW");
                    return;
                }

                Transform hand = FindInChildren(target.gameObject, handName);

                if (hand == null)
                {
                    Debug.Log("NO ENCUENTRO EL HAND BONE TRANSFORM");
                    return;
                }

                transform.parent = hand;
                transform.localPosition = hand.localPosition;
                // A fixed local pose sets how the held weapon sits in the hand.
                transform.localEulerAngles = new Vector3(42.6f, 311.3f, 272.9f);
            }
        }
    }

    /// <summary>
    /// Returns the last match in the hierarchy, which may be go itself, or null if nothing matches.
    /// Inactive children are skipped.
    /// </summary>
    public Transform FindInChildren(GameObject go, string name)
    {
        Transform resultTrans = null;
        Transform[] allChildren = go.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.gameObject.name == name)
            {
                resultTrans = child;
            }
        }
        return resultTrans;
    }
}
