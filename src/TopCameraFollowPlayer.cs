/*
 * Keeps this camera above the player's kart. Each frame it copies the kart's x and z position and
 * its rotation, while keeping the camera's own height.
 */
using UnityEngine;

public class TopCameraFollowPlayer : MonoBehaviour {
    PositionerManager carsPositioner;
    PlayerPositioner playerCarPositioner;
    Transform playerCarTransform;
	
	void Start() {
        carsPositioner = GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>();
        if (carsPositioner != null)
        {
            playerCarPositioner = carsPositioner.GetPlayerPositioner();
        }
        if (playerCarPositioner != null)
        {
            playerCarTransform = playerCarPositioner.gameObject.transform;
        }
	}

    void Update()
    {
        // The player positioner may not exist yet at Start, so Update keeps asking
        // PositionerManager until it does, then caches the kart's transform.
        if (playerCarPositioner == null) {
            playerCarPositioner = carsPositioner.GetPlayerPositioner();
        }

        if (playerCarTransform == null && playerCarPositioner != null)
        {
            playerCarTransform = playerCarPositioner.gameObject.transform;
        }

        if (playerCarTransform != null) {
            Vector3 pos = transform.position;
            pos.x = playerCarTransform.position.x;
            pos.z = playerCarTransform.position.z;
            transform.position = pos;
            transform.rotation = playerCarTransform.rotation;
        }
    }
}
