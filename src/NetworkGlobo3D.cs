/*
 * Keeps a networked balloon in step across Photon clients. The owning client writes its position
 * and rotation on each serialization tick, and other clients store the received pose and ease
 * toward it every frame. On copies this client does not own, Awake makes the rigidbody kinematic,
 * turns off the collider and removes GloboInstantiateMP, so only the owner simulates physics and
 * runs that script.
 */
using UnityEngine;

public class NetworkGlobo3D : Photon.MonoBehaviour
{
    private PhotonView photonView;
    private float speed = 5f;
    private Vector3 correctPlayerPos = Vector3.zero;
    private Quaternion correctPlayerRot = Quaternion.identity;

    void Awake()
    {
        photonView = GetComponent<PhotonView>();

        if (!photonView.isMine)
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = true;
            }
            if (collider != null)
            {
                collider.enabled = false;
            }

            GloboInstantiateMP script = GetComponent<GloboInstantiateMP>();
            if (script != null)
            {
                Destroy(script);
            }
        }
    }


    void Update()
    {
        if (!photonView.isMine)
        {
            // The blend factor is deltaTime times speed: at 60 fps with speed 5 it is about 0.083,
            // so each frame closes roughly 8% of the remaining gap to the last received pose.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * speed);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * speed);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }
        else
        {
            // Reads must follow the write order above, position then rotation, or the casts would
            // be applied to the wrong values.
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
        }
    }
}
