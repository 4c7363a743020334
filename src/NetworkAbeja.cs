using UnityEngine;

public class NetworkAbeja : Photon.MonoBehaviour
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
		
		// Copies not owned here follow received poses only. Physics and launcher scripts are
		// switched off so local simulation does not fight those updates.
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
			
			TirachinasGiro missileLauncher = GetComponent<TirachinasGiro>();
			if (missileLauncher != null)
			{
				missileLauncher.enabled = false;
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
				// Position is written before rotation, and the read side must take them in the
				// same order.
				stream.SendNext(transform.rotation);
			}
			else
			{
				//Someone is remote
				
					correctPlayerPos = (Vector3)stream.ReceiveNext();
					correctPlayerRot = (Quaternion)stream.ReceiveNext();
			}
	}


	void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		// Every client sets the volume from SoundManager when this object is instantiated.
		this.GetComponent<AudioSource> ().volume = GameObject.Find("SoundMngr").GetComponent<SoundManager>().GetPlayerKartVolume();
	}


}
