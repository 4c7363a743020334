using UnityEngine;
using System.Collections;

/// <summary>
/// One weapon slot per kart. The player's kart fires on input and shows an icon; every other kart
/// fires its weapon on the first frame it holds one.
/// </summary>
public class KartWeapon : MonoBehaviour {

	// Enumerado que contiene los tipos de armas disponibles
	public enum weaponTypes{
		/// <summary>
		/// Values are fixed integers, so anything that stores or sends a weapon as a number depends
		/// on this order staying the same.
		/// </summary>
		None = 0,
		GloboFalso = 1,
		Turbo = 2,
		TurboDoble = 3,
		LataAceite = 4,
		Pintura = 5,
		Tirachinas = 6,
		TNT = 7,
		Tornado = 8,
		BOOM = 9
	}
	//Arma activa al principio, cada kart empieza con "None"
	public weaponTypes ActiveWeapon;
	//Icono del arma activa
	private UISprite WeaponSprite;
	//Manager de las armas, donde se hayan todas las armas y sus iconos
	private WeaponsManager WeaponsMngrScript;
	//Input del jugador
	private NGUI_SelectInput InputScript;

    // Script con la cuenta del progreso de los karts en la carrera
	private PositionerManager carsPositioner;
	
	// Kart del jugador
	private GameObject playerCar;
	
	//Booleanos para disparar armas
	public bool disparoAdelante,disparoAtras,disparoTirachinas;
	//Script pa los sonidos
	private SoundManager SoundMngrScript;
	//Assign Weapon - Método para asignar un arma al kart, lo único que hace es coger el input del jugador y asignárselo al kart
	public void AssignWeapon(weaponTypes _selectedWeapon){

			//Mientras no tengamos ya un arma activa no, nos dejará asignar otra, si queremos podemos cambiarlo para coger armas ilimitadas
			if(ActiveWeapon == weaponTypes.None){
			      // A pickup while a weapon is held is ignored entirely, including the pickup
			      // sound.
			      ActiveWeapon = _selectedWeapon;
				  
				  // Only the local player's kart owns the shared HUD sprite; other karts must
				  // never write to it.
				  if(gameObject == playerCar){
						//Mostramos el icono del arma
						ShowWeaponIcon();
	              }

                // SoundMngrScript is set at the end of Start, so a pickup before Start has run
                // would hit a null reference.
                SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Pickup);
			}
	}
	//Start
	void Start () {
		//Buscamos el sprite del arma
		WeaponSprite = GameObject.Find("SpriteVacio").GetComponent<UISprite>();		
		//Buscamos el manager de las armas
		WeaponsMngrScript = GameObject.Find("WeaponsMngr").GetComponent<WeaponsManager>();
		
		//Buscamos el input del jugador
		InputScript = GameObject.Find("NGUI").GetComponent<NGUI_SelectInput>();

		GameObject goPositionerMngr = GameObject.Find("_PositionerMngr"); 
		// The positioner manager may be missing from the scene, and then carsPositioner stays
		// null. Pintura, Tirachinas and Tornado use it without a check.
		if(goPositionerMngr) {
			carsPositioner  = goPositionerMngr.GetComponent<PositionerManager>();
        }
		
		// Buscar el coche del jugador
		if(Singleton.isMultiplayer) {
			// playerCar comes from the start script matching the mode. If Start runs before that
			// script sets PlayerCar, every kart is treated as computer-driven.
			playerCar = GameObject.Find("Start").GetComponent<StartLevelMP>().PlayerCar;
		}else {
			playerCar = GameObject.Find("Start").GetComponent<StartLevel>().PlayerCar;
		}	
        //Y lo mostramos en la pantalla del jugador
		if(gameObject == playerCar && ActiveWeapon != weaponTypes.None){
			// Covers a weapon assigned in the inspector or before Start, which AssignWeapon could
			// not show because playerCar was still unset.
			ShowWeaponIcon();
		}
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
	}
	
	//Update
	void Update () {
		// Player and other karts take separate paths: input-driven versus immediate fire.
		if(gameObject == playerCar){
			// BOOM is never fired by input. It goes off 1 s after pickup, and the slot is cleared
			// now so the block runs only once.
			if(ActiveWeapon == weaponTypes.BOOM){
				Invoke("DisparoBOOM",1f);
				Invoke("HideIconOnly",1f);
				ActiveWeapon = weaponTypes.None;
			}
			//Como estamos dentro del update, vamos a estar a cada frame comprobando el input del jugador
			if(InputScript.GetFire() > 0 && ActiveWeapon != weaponTypes.None){
				// HideWeaponIcon clears ActiveWeapon in every case, so a held fire button cannot
				// fire twice on the next frame. Delayed weapons still leave the slot empty right
				// away.
				switch(ActiveWeapon){
				//Dependiendo del arma que tengamos, llamaremos a un método u otro
				case weaponTypes.Turbo:
					DisparoTurbo();
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
					
				case weaponTypes.TurboDoble:
					DisparoTurboDoble();
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
					
				case weaponTypes.GloboFalso:
					//Para el globo falso y la lata de aceite ponemos el marker a true, después del disparo lo ponemos a false usando el método SetMarkersToFalse()
					disparoAtras = true;
					// The 0.5 s delay lets the disparoAtras flag be seen, presumably by animation,
					// before the projectile spawns.
					Invoke("DisparoGloboFalso",0.5f);
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
					
				case weaponTypes.LataAceite:
					disparoAtras = true;
					Invoke("DisparoLataAceite",0.5f);
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
					
				case weaponTypes.Pintura:
					disparoAtras = true;
					Invoke("DisparoPintura",0.5f);
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
					
				case weaponTypes.Tirachinas:
					disparoTirachinas = true;
					// The hand slingshot appears at once, and the stone follows 0.5 s later.
					InstanciarTirachinas();
					Invoke("DisparoTirachinas",0.5f);
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
					
				case weaponTypes.TNT:
					disparoAtras = true;
					Invoke("DisparoTNT",0.5f);
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
					
				case weaponTypes.Tornado:
					DisparoTornado();
					// Ponemos el kart como si le faltase un arma para proporcionar ese efecto donde había una y ahora no
					HideWeaponIcon();
					break;
				// BOOM and None need no case here: BOOM is handled above and None is excluded by
				// the condition.
				default:
					break;
				}
			}

		}else{
            // Los karts que no son del jugador disparan el arma en cuanto la tienen
            if(ActiveWeapon != weaponTypes.None)
			{
				// Unlike the player branch, turbo and tornado are also delayed 0.5 s, and BOOM is
				// dropped without firing.
				switch(ActiveWeapon){
				case weaponTypes.GloboFalso:
					disparoAtras = true;
					Invoke("DisparoGloboFalso",0.5f);
					break;
					
				case weaponTypes.Turbo:
					Invoke("DisparoTurbo",0.5f);
					break;
					
				case weaponTypes.TurboDoble:
					Invoke("DisparoTurboDoble",0.5f);
					break;
					
				case weaponTypes.LataAceite:
					disparoAtras = true;
					Invoke("DisparoLataAceite",0.5f);
					break;
					
				case weaponTypes.Pintura:
					disparoAtras = true;
					Invoke("DisparoPintura",0.5f);
					break;
					
				case weaponTypes.Tirachinas:
					disparoTirachinas = true;
					InstanciarTirachinas();
					Invoke("DisparoTirachinas",0.5f);
					break;
					
				case weaponTypes.TNT:
					disparoAtras = true;
					Invoke("DisparoTNT",0.5f);
					break;
					
				case weaponTypes.Tornado:
					Invoke("DisparoTornado",0.5f);
					break;
				default:
					break;
				}
				// Cleared straight after scheduling. The Invoke calls run later, so a new pickup
				// during the 0.5 s window can be fired before the old one lands.
				ActiveWeapon = weaponTypes.None;
			}
		}
	}
	//Método para ocultar el icono del arma en pantalla
	public void HideWeaponIcon(){
		// Clears the slot as well as the icon; HideIconOnly is used where the slot is already
		// cleared.
		ActiveWeapon = weaponTypes.None;
		WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.vacio;
	    WeaponSprite.MarkAsChangedLite();
	}

	void HideIconOnly() {
		// An item picked up since BOOM went off keeps its icon.
		if(ActiveWeapon != weaponTypes.None) return;
		WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.vacio;
	    WeaponSprite.MarkAsChangedLite();
	}
	
	//Método para mostrar el icono del arma en pantalla
    void ShowWeaponIcon(){
		//Asignación del sprite correspondiente en pantalla dependiendo del arma que tengamos
        switch(ActiveWeapon){
			case weaponTypes.None:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.vacio;
				break;
			case weaponTypes.GloboFalso:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.globoFalso;
				break;
			case weaponTypes.Turbo:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.turbo;
				break;
			case weaponTypes.TurboDoble:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.turboDoble;
				break;
			case weaponTypes.LataAceite:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.lataAceite;
				break;
			case weaponTypes.Pintura:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.pintura;
				break;
			case weaponTypes.Tirachinas:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.tirachinas;
				break;

			case weaponTypes.TNT:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.TNT;
				break;
			case weaponTypes.Tornado:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.tornado;
				break;

			case weaponTypes.BOOM:
				WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.BOOM;
				break;
		default:
			WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.vacio;
			break;
		}
		//Actualizamos el icono
		WeaponSprite.MarkAsChangedLite();
	}
	//Metodo para poner los booleans a false, se llamará pasados x segundos desde que llamamos al disparo de un arma
	void SetMarkersToFalse(){
		// Called 0.1–0.2 s after each shot so the fire flags act as short pulses.
		disparoAdelante = false;
		disparoAtras = false;
		disparoTirachinas = false;
	}
	
	//Disparo del TNT
	void DisparoTNT()
	{
		Vector3 position = transform.position;
		// Spawned 4 units up and pushed backwards, so it drops behind the kart.
		position.y += 4;
		
		GameObject goTNT = (GameObject) Instantiate(WeaponsMngrScript.TNTPrefab, position,  Quaternion.identity);
		goTNT.rigidbody.AddForce(-transform.forward * 300,ForceMode.Force);
		goTNT.rigidbody.AddTorque(Vector3.one * 100);
		Invoke("SetMarkersToFalse",0.2f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.TNT); 
	}
	void DisparoBOOM() {
		GameObject goExplosion = (GameObject) Instantiate(WeaponsMngrScript.BOOMExplosion, transform.position,  Quaternion.identity);
		// The firing kart slows itself: 0.6× speed for 2 s.
		gameObject.SendMessage("SetSlowTime"      , 2f);
        gameObject.SendMessage("SetSlowMultiplier", 0.6f);
        gameObject.SendMessage("SetSlowMode"      , true);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.BOOM); 
	}
	//Disparo de Lata de aceite
	void DisparoLataAceite()
    {
		Vector3 position = transform.position;
		position.y += 4;
		
		GameObject goAceite = (GameObject) Instantiate(WeaponsMngrScript.lataAceite, position,  Quaternion.identity);
		goAceite.rigidbody.AddForce(-transform.forward * 300,ForceMode.Force);
		goAceite.rigidbody.AddTorque(Vector3.one * 10);
		Invoke("SetMarkersToFalse",0.2f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.LataAceite); 
	}
	//Disparo del Globo Falso
	void DisparoGloboFalso()
    {
		Vector3 position = transform.position;
		position.y += 6;
		
		GameObject goGloboFalso = (GameObject) Instantiate(WeaponsMngrScript.globoFalso, position,  Quaternion.identity);
		goGloboFalso.rigidbody.AddForce(-transform.forward * 300,ForceMode.Force);
		Invoke("SetMarkersToFalse",0.2f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.GloboFalso); 
    }
	//Disparo de la bola de Pintura
	void DisparoPintura()
    {
        int carPosition = GetComponent<PlayerPositioner>().tempPosition;
        GameObject leader ;

        // Target is the car at tempPosition + 1, falling back to −1 at position 8 or more, so 8 is
        // assumed to be the last place. A missing car there gives a null leader and an exception
        // below.
        if(carPosition < 8)	{ 
        	leader =  carsPositioner.GetCarAtPosition(carPosition+1);

        }else {
        	leader =  carsPositioner.GetCarAtPosition(carPosition-1);
        }

        

		Vector3 position = transform.position;
		position.y += 6;
		
		GameObject goPintura = (GameObject) Instantiate(WeaponsMngrScript.botePintura, position,  Quaternion.identity);
        goPintura.SendMessage("SetTarget", leader.transform);
		Invoke("SetMarkersToFalse",0.2f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Pintura); 
    }
	//Disparo de la bola de Tirachinas
	void DisparoTirachinas()
    {
        int carPosition = GetComponent<PlayerPositioner>().tempPosition;
        GameObject leader ;

        // Aims at the car one place ahead (position − 1). The leader, at position 1, aims at the
        // car behind instead.
        if(carPosition > 1)	{ 
        	leader =  carsPositioner.GetCarAtPosition(carPosition-1);

        }else {
        	leader =  carsPositioner.GetCarAtPosition(carPosition+1);
        }

		Vector3 position = transform.position;
		position.y += 6;
		
		GameObject goTirachinas = (GameObject) Instantiate(WeaponsMngrScript.TirachinasPrefabs.bola, position,  Quaternion.identity);
        goTirachinas.SendMessage("SetTarget", leader.transform);
        goTirachinas.rigidbody.AddForce(transform.up * 500,ForceMode.Force);
		Invoke("SetMarkersToFalse",0.1f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Tirachinas); 
    }
	//Tirachinas en la mano
	void InstanciarTirachinas()
    {
		CharacterAnimScript charScript = GetComponentInChildren<CharacterAnimScript>();
		Vector3 position = charScript.HandBone.position;
		GameObject goTirachinas = (GameObject) Instantiate(WeaponsMngrScript.TirachinasPrefabs.tirachinas, position,  Quaternion.identity);
		goTirachinas.transform.parent = charScript.HandBone;
		// Fixed hand rotation for the slingshot model. The model is destroyed after 2 s, which
		// outlasts the 0.5 s fire delay.
		goTirachinas.transform.localEulerAngles = new Vector3(42.6f,311.3f,272.9f);			
		Destroy(goTirachinas, 2);
    }
	//Disparo del boost del turbo
	void DisparoTurbo(){
		Vector3 position = transform.position;
		
		GameObject goTurbo = (GameObject) Instantiate(WeaponsMngrScript.turboParticula, position,  Quaternion.identity);
		goTurbo.transform.parent = transform;
		goTurbo.transform.localPosition = new Vector3(-0.6f,1.9f,-4.5f);
		goTurbo.transform.localEulerAngles = new Vector3(-90,0,0);
		// Turbo gives 2× speed for 3 s; TurboDoble below gives the same 2× for 6 s.
		gameObject.gameObject.SendMessage("SetTurboTime", 3f);
		gameObject.gameObject.SendMessage("SetTurboMultiplier", 2.0f);
		gameObject.gameObject.SendMessage("SetTurbo", true);
		Invoke("SetMarkersToFalse",0.2f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Turbo); 
	}
	//Disparo del turbo doble
	void DisparoTurboDoble()
    {
		Vector3 position = transform.position;
		GameObject goTurboDoble = (GameObject) Instantiate(WeaponsMngrScript.turboDobleParticula, position,  Quaternion.identity);
		goTurboDoble.transform.parent = transform;
		goTurboDoble.transform.localPosition = new Vector3(-0.6f,1.9f,-4.5f);
		goTurboDoble.transform.localEulerAngles = new Vector3(-90,0,0);
		gameObject.gameObject.SendMessage("SetTurboTime", 6f);
		gameObject.gameObject.SendMessage("SetTurboMultiplier", 2.0f);
		gameObject.gameObject.SendMessage("SetTurbo", true);
		Invoke("SetMarkersToFalse",0.2f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.TurboDoble); 
    }
	//Disparo del tornado
	void DisparoTornado(){
		// Slow a todos los demás corredores
        ArrayList positionerList = carsPositioner.GetPositionerList();

        foreach (PlayerPositioner pp in positionerList) {
            // este coche que lo ha disparado, no se frena a sí mismo
			GameObject aCar = pp.gameObject;
            if(aCar != gameObject)	{
                Vector3 position = aCar.transform.position;
				position.y += 4;
				
				GameObject goTornado = (GameObject) Instantiate(WeaponsMngrScript.tornadoParticula, position,  Quaternion.identity);
				goTornado.transform.parent = aCar.transform;
				goTornado.transform.localEulerAngles = new Vector3(-90,0,0);	

				// Only effective for computer karts in single player or for the player's own kart.
				// A remote kart's tornado spawns effects but applies no slow.
				if(gameObject!=playerCar && !Singleton.isMultiplayer)
				{
					// A tornado cancels an active turbo instead of slowing; otherwise it applies
					// oil for 1.5 s and 0.6× speed for 1.5 s.
					if (aCar.GetComponent<AICarv3>().IsTurboActive()) 
					{					
						aCar.SendMessage("SetTurbo", false);	
						
					}else {
						aCar.SendMessage("SetOilTime"      , 1.5f);
						aCar.SendMessage("SetOilMode"      , true);
						aCar.SendMessage("SetSlowTime"      , 1.5f);
						aCar.SendMessage("SetSlowMultiplier", 0.6f);
						aCar.SendMessage("SetSlowMode"      , true);
					}
				}else if(gameObject == playerCar){
					// Assumes every other car has PlayerControllerFinal1; a car without it throws
					// here.
					if(aCar.GetComponent<PlayerControllerFinal1>().IsTurboActive())
					{
						
						aCar.SendMessage("SetTurbo", false);
					}else{
						aCar.SendMessage("SetOilTime", 1.5f);
						aCar.SendMessage("SetOilMode", true);
						aCar.SendMessage("SetSlowTime" ,1.5f);
						aCar.SendMessage("SetSlowMultiplier" ,0.6f);
						aCar.SendMessage("SetSlowMode" ,true);
						SoundMngrScript.PlayWeaponEffect(aCar.transform, SoundMngrScript.TornadoDmg);
					}
					// Also wipes the victim's weapon slot; HideWeaponIcon clears ActiveWeapon on
					// that kart.
					aCar.SendMessage("HideWeaponIcon");
				}
            }
        }
		Invoke("SetMarkersToFalse",0.2f);
		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Tornado); 
    }
    
}
