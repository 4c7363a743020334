using UnityEngine;

/// <summary>
/// Animates the driver in a network race, as CharacterAnimScript does offline: Direction eases
/// towards the steering, and the three shot flags go to the animator. The local player's driver reads
/// them from its kart (PlayerControllerFinal1, KartWeaponMP) and NetworkDriver sends them; a remote
/// player's driver gets them from NetworkDriver.
/// </summary>
public class CharacterAnimMPScript : Photon.MonoBehaviour {
	
	public Transform HandBone;
	
	private Animator anim;							// a reference to the animator on the character
	
	//Scripts of the local player's kart (null on remote players)
	private PlayerControllerFinal1 playerScript;
	
	private KartWeaponMP WeaponScript;
	
	private float direction;
	
	private bool disparoAdelante;
	
	private bool disparoAtras;
	
	private bool disparoTirachinas;
	
	private float directionAux;
	
	
	void Start () {
		anim = GetComponent<Animator>();
		
		if(anim.layerCount ==2)
			anim.SetLayerWeight(1, 1f);
		
		// Only the local player's driver reads its kart; the kart is the root once StartLevelMP has parented it.
		if(photonView.isMine){
			playerScript = transform.root.GetComponent<PlayerControllerFinal1>();
			WeaponScript = transform.root.GetComponent<KartWeaponMP>();
		}
	}
	
	void LateUpdate () {
		if(playerScript != null){
			directionAux = playerScript.GetHorizontalAxis();
			disparoAdelante = WeaponScript.disparoAdelante;
			disparoAtras = WeaponScript.disparoAtras;
			disparoTirachinas = WeaponScript.disparoTirachinas;
		}
		
		//Lerp de direcction variable
		direction = Mathf.Lerp(direction,directionAux,4.0f*Time.deltaTime);
		anim.SetFloat("Direction",direction);
		
		//Bullet
		anim.SetBool("DisparoAdelante",disparoAdelante);
		
		//Flash
		anim.SetBool("DisparoAtras",disparoAtras);
		
		//Tirachinas
		anim.SetBool("DisparoTirachinas",disparoTirachinas);
	}
	
	// StartLevelMP, new race: the driver holds the wheel straight again.
	public void resetCharacterAnimaction(){
		direction = directionAux = 0;
		disparoAdelante = disparoAtras = disparoTirachinas = false;
	}
	
	// NetworkDriver: the steering before easing, so both ends ease it the same way.
	public float GetDirection(){
		return directionAux;
	}
	
	public void SetDirection(float _direction){
		directionAux = _direction;
	}
	
	public bool GetDisparoAdelante(){
		return disparoAdelante;
	}
	
	public void SetDisparoAdelante(bool _disparo){
		disparoAdelante = _disparo;
	}
	
	public bool GetDisparoAtras(){
		return disparoAtras;
	}
	
	public void SetDisparoAtras(bool _disparo){
		disparoAtras = _disparo;
	}
	
	public bool GetDisparoTirachinas(){
		return disparoTirachinas;
	}
	
	public void SetDisparoTirachinas(bool _disparo){
		disparoTirachinas = _disparo;
	}
}
