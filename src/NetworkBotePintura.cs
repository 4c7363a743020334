using UnityEngine;

public class NetworkBotePintura : Photon.MonoBehaviour
{
	/// <summary>
	/// This field hides the inherited photonView and is filled in Awake.
	/// </summary>
	PhotonView photonView;
	float speed = 5;
	
	Vector3 correctPlayerPos = Vector3.zero; //We lerp towards this
	Quaternion correctPlayerRot = Quaternion.identity; //We lerp towards this
	
	void Awake()
	{
		photonView = GetComponent<PhotonView>();
		
		// Copies not owned here follow received poses only, so physics and paint spawning are
		// switched off.
		if (!photonView.isMine)
		{
			//Network player, so maybe we disable some stuff
			Rigidbody rbody = GetComponent<Rigidbody>();
			if (rbody != null)
			{
				rbody.isKinematic = true;
			}
			
			PhysicsMissile physMissile = GetComponent<PhysicsMissile>();
			if (physMissile != null)
			{
				physMissile.enabled = false;
			}
			
			SimpleVelocityLimiter vel = GetComponent<SimpleVelocityLimiter>();
			if (vel != null)
			{
				vel.enabled = false;
			}
			
			PinturaInstantiate pinturaScript = GetComponent<PinturaInstantiate>();
			if (pinturaScript != null)
			{
				pinturaScript.enabled = false;
			}
		}
	}
	
	void Update()
	{
		if (!photonView.isMine)
		{
			//Update remote player (smooth this, this looks good, at the cost of some accuracy)
			transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * speed);
			// Each frame moves deltaTime times 5 of the remaining gap: at 60 fps, about 8%.
			transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * speed);
		}
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		//stream.isWriting = true is the "owner" is serializing this view
		
		if (stream.isWriting)
		{
			//This is OUR player. We need to send our actual position to the network.
			stream.SendNext(transform.position);
			// The write order, position then rotation, must match the read order below.
			stream.SendNext(transform.rotation);
		}
		else
		{
			//Someone is remote
			
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
		}
	}
}
