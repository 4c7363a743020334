/*
 * Keeps a networked oil can in step across Photon clients. The owner streams its position and
 * rotation, and remote copies ease toward the last received pose each frame. Awake makes non-owned
 * copies kinematic and collider-less, and removes OilInstantiateMP from them.
 */
using UnityEngine;

public class NetworkLataAceite : Photon.MonoBehaviour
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

            // OilInstantiateMP spawns the oil zone when the can hits the track, so removing it
            // here means remote copies never spawn a zone of their own.
            OilInstantiateMP script = GetComponent<OilInstantiateMP>();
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
            // Blend factor is deltaTime times speed, so each frame about 8% of the gap closes at
            // 60 fps.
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
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
        }
    }
}
