    using UnityEngine;
	
	/// <summary>
	/// Shows a skid mark under the wheel and plays the kart's skid sound while it slides sideways.
	/// </summary>
	[RequireComponent(typeof (WheelCollider))]
    public class  WheelAlignmentBasic : MonoBehaviour {
       public WheelCollider CorrespondingCollider;
       public GameObject SlipPrefab;
	   private GameObject mySlip;
	   
	   private SoundManager SoundMngrScript;
	   private AudioSource slipAS;
	   public bool isPlaySound = false;	//Activa solo en player	
	   private PlayerControllerFinal1 playerScript;
	   private float internalTimePlay;
	   private float timePlay = 0.133f;
	   
	   [HideInInspector]
	   public bool isGrounded = true;


	   void Start(){
	   		// Karts whose root name contains "IAKart" take the slip sound from AICarv3; all others
	   		// take it from PlayerControllerFinal1.
	   		if(transform.root.name.Contains("IAKart")){
	   				slipAS = transform.parent.GetComponent<AICarv3>().slipAS;//El sonido es del kart no de la rueda
				}else{
					playerScript = transform.parent.GetComponent<PlayerControllerFinal1>();
					slipAS = playerScript.slipAS;
				}
			GameObject _playerSoundMngr = GameObject.Find("SoundMngr");
			if(_playerSoundMngr != null){
				SoundMngrScript = _playerSoundMngr.GetComponent<SoundManager>();
			}
	   }

	   void Update(){
	   		// Without a SoundMngr object, neither skid marks nor the skid sound run.
	   		if(SoundMngrScript == null) return;

	   		WheelHit wheelHit;
	   		isGrounded	=	CorrespondingCollider.GetGroundHit(out wheelHit);
		

			// right is the kart's right axis and y is dropped, so dot is the horizontal sideways
			// speed.
			Vector3 right	=	transform.parent.right;
			Vector3 vel		=	transform.parent.rigidbody.velocity;
			
			Vector3 _vel	=	new Vector3(vel.x, 0f, vel.z);
			float dot		=	Vector3.Dot(right, _vel);
			 
			 if(Mathf.Abs(dot)>15){
					// Each wheel gets only one skid mark object, made where it touches the ground,
					// parented to it and shown only while the wheel is on the ground after that.
					if(SlipPrefab && mySlip == null && isGrounded){
						mySlip 					= (GameObject) Instantiate (SlipPrefab, wheelHit.point, Quaternion.identity);
						mySlip.transform.parent	= transform;
					}
					else if(mySlip){
						mySlip.SetActive(isGrounded);
					}
				//Play audio
				if(isPlaySound && slipAS.enabled && slipAS.clip != SoundMngrScript.Derrape && Time.time >= internalTimePlay && playerScript && !playerScript.IsInOilMode() && playerScript.GetBrake() == 0f && playerScript.enabled){
						// Plays only on a player kart that is not braking or in oil mode, once the
						// cooldown has passed and the skid clip is not already set.
						slipAS.clip = SoundMngrScript.Derrape;
						slipAS.loop	= false;
						slipAS.Play();
				}
			}else{
				if(mySlip!=null){
					mySlip.SetActive(false);
				}
				// Clears the clip and blocks a replay for timePlay seconds (0.133).
				if(isPlaySound && slipAS.clip == SoundMngrScript.Derrape){
						slipAS.Stop();
						slipAS.clip = null;
						slipAS.loop	= false;
						internalTimePlay = Time.time + timePlay;
				}	
			 }
	   		
				

	   }

   }
