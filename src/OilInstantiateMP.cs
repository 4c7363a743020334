/*
 * When the thrown can hits a Track-tagged collider, spawns a networked oil zone 0.4 units above
 * the first contact point, tilts it -90° on X and destroys the can on every client.
 */
using UnityEngine;

public class OilInstantiateMP : Photon.MonoBehaviour
{
    public GameObject ZonaAceiteProv;

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Track"))
        {
            Vector3 collisionPoint = other.contacts[0].point;
            collisionPoint.y += 0.4f;

            GameObject zonaAceiteInstantiated = PhotonNetwork.Instantiate(ZonaAceiteProv.name, collisionPoint, Quaternion.identity, 0);

            zonaAceiteInstantiated.transform.eulerAngles = new Vector3(-90, 0, 0);
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
