/*
 * Keeps a networked TNT object in step across Photon clients. The owner streams its position and
 * rotation, and remote copies smooth toward the last received pose each frame. On non-owned
 * copies, Awake makes the rigidbody kinematic, turns off the collider and disables the timed
 * trigger script.
 */
using UnityEngine;

public class NetworkTNT : Photon.MonoBehaviour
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

            // Unlike the balloon and oil can scripts, the component is only disabled here, not
            // destroyed, so it stays on the remote copy.
            TNTTimedEnabledTrigger script = GetComponent<TNTTimedEnabledTrigger>();
            if (script != null)
            {
                script.enabled = false;
            }
        }
    }

    void Update()
    {
        if (!photonView.isMine)
        {
            // With speed 5 at 60 fps the factor is about 0.083 per frame.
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
