using UnityEngine;

public class CharacterAnimScript : MonoBehaviour {

	private float animSpeed = 1f;
	
	public Transform HandBone;
	
	private Animator anim;							// a reference to the animator on the character
	private AnimatorStateInfo currentBaseState;		// a reference to the current state of the animator, used for base layer
	static int idleState = Animator.StringToHash("Base Layer.AgarraVolante");
	static int locoState = Animator.StringToHash("Base Layer.GiroVolante");
	
	private bool isPlayerKart;								// boolean to know if he is a player kart
	
	//Player controller 
	private PlayerControllerFinal1 playerScript;
	
	private AICarv3 IAScript;
	
	private KartWeapon WeaponScript;
	
	private float direction;
	
	private bool disparoAdelante;
	
	private bool disparoAtras;
	
	private bool disparoTirachinas;
	
	private float directionAux;
	

	void Start () {
		
		// initialising reference variables
		anim = GetComponent<Animator>();					  

		// Layer 1 is set to full weight only when the animator has exactly two layers.
		if(anim.layerCount ==2)		
			anim.SetLayerWeight(1, 1f);
		
		//Got the kart root transform
		Transform kartRoot = transform.root;
		
		//If the name doesnt contain IAKart
		if(!kartRoot.name.Contains("IAKart")) isPlayerKart= true;
		
		//if true equal to playerbot script, if isnt getcomponent IAScript
		 if(isPlayerKart){
			// Only one of playerScript and IAScript is assigned; LateUpdate reads the one matching
			// isPlayerKart.
			playerScript = kartRoot.GetComponent<PlayerControllerFinal1>();
		}else{
			IAScript = kartRoot.GetComponent<AICarv3>();
		}
		
		WeaponScript = kartRoot.GetComponent<KartWeapon>();
		
	}
	
	/// <summary>
	/// LateUpdate runs after every Update, so it reads this frame's axis and weapon flags.
	/// </summary>
	void LateUpdate () {
		//if it is player kart
		if(isPlayerKart){
			directionAux = playerScript.GetHorizontalAxis();	// store the Horizontal axis from the Character
			
		}else{
		     directionAux = IAScript.GetHorizontalAxis();	
		}

		//Got all variables
		disparoAdelante = WeaponScript.disparoAdelante;
		
		disparoAtras = WeaponScript.disparoAtras;
		
		disparoTirachinas = WeaponScript.disparoTirachinas;
		
		//Lerp de direcction variable
		direction = Mathf.Lerp(direction,directionAux,4.0f*Time.deltaTime);

		// Eased above: at 60 fps, 4*deltaTime is about 0.067, closing roughly 7% of the gap each
		// frame. Lerp clamps, so frames of 0.25 s or more snap.
		anim.SetFloat("Direction",direction);
		
		//Bullet
		anim.SetBool("DisparoAdelante",disparoAdelante);
		
		//Flash
		anim.SetBool("DisparoAtras",disparoAtras);
		
		//Tirachinas
		anim.SetBool("DisparoTirachinas",disparoTirachinas);
		
		//Set speed animator
		anim.speed = animSpeed;								// set the speed of the animator to the variable 'animSpeed'
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);	// set our currentState variable to the current state of the Base Layer (0) of animation
	}
}
