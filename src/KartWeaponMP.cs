/*
 * Holds one weapon item per kart, shows it in the HUD sprite and fires it over Photon when the
 * owning client presses fire. AssignWeapon fills the slot only on the owning client and only while
 * it is empty. Update then picks a Disparo method based on ActiveWeapon and clears the slot in the
 * same frame; rear drops and the slingshot shot are delayed with Invoke while the disparo flags
 * stay set. Most Disparo methods spawn a networked prefab with PhotonNetwork.Instantiate and then
 * reset the flags after a short Invoke. The RPC methods run on every client's copy of the kart,
 * and most of them act only where photonView.isMine.
 */
using UnityEngine;
using System.Collections;

public class KartWeaponMP : Photon.MonoBehaviour {
	/// <summary>
	/// None means the slot is empty. Input never fires BOOM; Update sets it off by itself on the
	/// first frame it is held.
	/// </summary>
	public enum weaponTypes{None, GloboFalso, Turbo, TurboDoble, LataAceite, Pintura, Tirachinas, TNT, Tornado, BOOM};

	/// <summary>
	/// AssignWeapon refuses a new item unless this is None, so a second pickup is ignored and plays
	/// no sound.
	/// </summary>
	public weaponTypes ActiveWeapon;

	private UISprite WeaponSprite;
	private WeaponsManager WeaponsMngrScript;
	private NGUI_SelectInput InputScript;
	private PositionerManager carsPositioner;
	private GameObject playerCar;

	/// <summary>
	/// The three flags are set when a shot starts and cleared together by SetMarkersToFalse shortly
	/// after the projectile spawns.
	/// </summary>
	public bool disparoAdelante;
	public bool disparoAtras;
	public bool disparoTirachinas;

	private SoundManager SoundMngrScript;

	/// <summary>
	/// Cached in Awake. Its isMine gates pickups, input and most RPC effects to the client that
	/// owns this kart.
	/// </summary>
	private PhotonView photonView;
	private GameObject TirachinasObj;


	public void AssignWeapon(weaponTypes _selectedWeapon){
		if(photonView.isMine && ActiveWeapon == weaponTypes.None){
			ActiveWeapon = _selectedWeapon;
			ShowWeaponIcon();
			SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Pickup);
		}
	}

	/// <summary>
	/// Scene objects are found by name. If any object other than _PositionerMngr is missing, the
	/// chained GetComponent call throws.
	/// </summary>
	void Awake(){
		photonView = GetComponent<PhotonView>();
		WeaponSprite = GameObject.Find("SpriteVacio").GetComponent<UISprite>();
		WeaponsMngrScript = GameObject.Find("WeaponsMngrMP").GetComponent<WeaponsManager>();
		InputScript = GameObject.Find("NGUI").GetComponent<NGUI_SelectInput>();
		GameObject positionMngr = GameObject.Find("_PositionerMngr");
		// If there is no positioner object, carsPositioner stays null.
		if(positionMngr){
			carsPositioner = positionMngr.GetComponent<PositionerManager>();
		}
		// The local player's car comes from the multiplayer or single-player start script,
		// whichever mode is active.
		if(Singleton.isMultiplayer){
			playerCar = GameObject.Find("Start").GetComponent<StartLevelMP>().PlayerCar;
		} else {
			playerCar = GameObject.Find("Start").GetComponent<StartLevel>().PlayerCar;
		}

		// Only the local player's car sets the shared HUD sprite when it starts, so other karts'
		// items never show there.
		if(gameObject == playerCar && ActiveWeapon != weaponTypes.None){
			ShowWeaponIcon();
		}

		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();
	}

	void Update(){
		if(photonView.isMine){
			// ActiveWeapon is cleared at once so this branch runs only once. The explosion and the
			// icon clear follow one second later. HideIconOnly is used so an item picked up during
			// that second keeps its icon.
			if(ActiveWeapon == weaponTypes.BOOM){
				Invoke ("DisparoBOOM", 1f);
				Invoke("HideIconOnly", 1f);
				ActiveWeapon = weaponTypes.None;
			}

			// The item and icon are cleared in the same frame they fire. Holding fire on the next
			// frame finds None and does nothing.
			if(InputScript.GetFire()>0 && ActiveWeapon != weaponTypes.None){
				switch(ActiveWeapon){
				case weaponTypes.Turbo:
					DisparoTurbo();
					HideWeaponIcon();
					break;
				case weaponTypes.TurboDoble:
					DisparoTurboDoble();
					HideWeaponIcon();
					break;
				case weaponTypes.GloboFalso:
					// For rear drops the spawn waits 0.5 s and the flags are reset 0.2 s after
					// that, so disparoAtras stays true for about 0.7 s.
					disparoAtras = true;
					Invoke ("DisparoGloboFalso", 0.5f);
					HideWeaponIcon();
					break;
				case weaponTypes.LataAceite:
					disparoAtras = true;
					Invoke ("DisparoLataAceite", 0.5f);
					HideWeaponIcon();
					break;
				case weaponTypes.Pintura:
					disparoAtras = true;
					Invoke ("DisparoPintura", 0.5f);
					HideWeaponIcon();
					break;
				case weaponTypes.Tirachinas:
					// The slingshot model appears in the hand at once, and the ball is launched
					// 0.5 s later.
					disparoTirachinas = true;
					InstanciarTirachinas();
					Invoke ("DisparoTirachinas", 0.5f);
					HideWeaponIcon();
					break;
				case weaponTypes.TNT:
					disparoAtras = true;
					Invoke ("DisparoTNT", 0.5f);
					HideWeaponIcon();
					break;
				case weaponTypes.Tornado:
					DisparoTornado();
					HideWeaponIcon();
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// Clears both the slot and the icon, unlike HideIconOnly, which only clears the icon and only
	/// when the slot is already empty.
	/// </summary>
	public void HideWeaponIcon(){
		ActiveWeapon = weaponTypes.None;
		WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.vacio;
		WeaponSprite.MarkAsChangedLite();
	}

	void HideIconOnly(){
		// An item picked up since BOOM went off keeps its icon.
		if(ActiveWeapon != weaponTypes.None) return;
		WeaponSprite.spriteName = WeaponsMngrScript.WeaponIcons.vacio;
		WeaponSprite.MarkAsChangedLite();
	}

	void ShowWeaponIcon(){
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
		
		WeaponSprite.MarkAsChangedLite();
	}

	void SetMarkersToFalse(){
		disparoAdelante = false;
		disparoAtras = false;
		disparoTirachinas = false;
	}

	/// <summary>
	/// The bomb spawns 4 units above the kart, is pushed backwards with a force of 300 along
	/// -forward and is given a spin.
	/// </summary>
	void DisparoTNT(){
		Vector3 posicion = transform.position;
		posicion.y += 4f;
		GameObject bomba = PhotonNetwork.Instantiate(WeaponsMngrScript.TNTPrefab.name, posicion, Quaternion.identity, 0);
		bomba.rigidbody.AddForce(-transform.forward*300);
		bomba.rigidbody.AddTorque(Vector3.one*100);
		Invoke("SetMarkersToFalse",0.2f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.TNT);
	}

	void DisparoBOOM(){
		GameObject explosion = PhotonNetwork.Instantiate(WeaponsMngrScript.BOOMExplosion.name, transform.position, Quaternion.identity, 0);
		// The explosion also puts this kart into slow mode for 2 s at a 0.6 multiplier, through
		// handlers on its own components.
		gameObject.SendMessage("SetSlowTime", 2f);
		gameObject.SendMessage("SetSlowMultiplier", 0.6f);
		gameObject.SendMessage("SetSlowMode", true);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.BOOM);
	}

	void DisparoLataAceite(){
		Vector3 posicion = transform.position;
		posicion.y += 4f;
		GameObject bote = PhotonNetwork.Instantiate(WeaponsMngrScript.lataAceite.name, posicion, Quaternion.identity, 0);
		bote.rigidbody.AddForce(-transform.forward*300);
		bote.rigidbody.AddTorque(Vector3.one*10);
		Invoke("SetMarkersToFalse",0.2f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.LataAceite);
	}
	
	void DisparoGloboFalso(){
		Vector3 posicion = transform.position;
		posicion.y += 6f;
		GameObject globo = PhotonNetwork.Instantiate(WeaponsMngrScript.globoFalso.name, posicion, Quaternion.identity, 0);
		globo.rigidbody.AddForce(-transform.forward*300);
		Invoke("SetMarkersToFalse",0.2f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.GloboFalso);
	}

	void DisparoPintura(){
		// Targets the car one place behind, or one place ahead when this kart is last. With 4
		// players, place 2 aims at place 3 and place 4 aims at place 3. With fewer than 2 players
		// in the room there is no target, and the paint spawns without SetTarget.
		int tempPosition = GetComponent<PlayerPositioner>().tempPosition;
		GameObject target = null;
		if(PhotonNetwork.room.playerCount>=2){
			if(tempPosition < PhotonNetwork.room.playerCount){
				target = carsPositioner.GetCarAtPosition(tempPosition+1);
			} else{
				target = carsPositioner.GetCarAtPosition(tempPosition-1);
			}
		}

		Vector3 posicion = transform.position;
		posicion.y += 6f;
		GameObject bote = PhotonNetwork.Instantiate(WeaponsMngrScript.botePintura.name, posicion, Quaternion.identity, 0);

		if(target!=null){
			bote.SendMessage("SetTarget", target.transform);
		}
		Invoke("SetMarkersToFalse",0.2f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Pintura);
	}

	void DisparoTirachinas(){
		int tempPosition = GetComponent<PlayerPositioner>().tempPosition;
		GameObject target = null;
		// Targets the car one place ahead; a kart at place 1 or lower aims one place behind.
		// Example: place 3 aims at place 2, and place 1 aims at place 2.
		if(tempPosition>1){
			target = carsPositioner.GetCarAtPosition(tempPosition-1);
		} else {
			target = carsPositioner.GetCarAtPosition(tempPosition+1);
		}

		Vector3 posicion = transform.position;
		posicion.y += 6f;
		GameObject bola = PhotonNetwork.Instantiate(WeaponsMngrScript.TirachinasPrefabs.bola.name, posicion, Quaternion.identity, 0);
		
		if(target!=null){
			bola.SendMessage("SetTarget", target.transform);
		}

		// The ball is launched upward with a force of 500. Here the flags reset after 0.1 s
		// instead of 0.2 s.
		bola.rigidbody.AddForce(transform.up*500);

		Invoke("SetMarkersToFalse",0.1f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Tirachinas);
	}

	/// <summary>
	/// The character's view ID and the hand bone name go out as instantiation data. Locally, the
	/// slingshot is parented to the hand bone with a fixed rotation.
	/// </summary>
	void InstanciarTirachinas(){
		CharacterAnimMPScript charAnim = GetComponentInChildren<CharacterAnimMPScript>();
		Vector3 posicion = charAnim.HandBone.position;
		object[] data = new object[2];
		data[0] = charAnim.gameObject.GetPhotonView().viewID;
		data[1] = charAnim.HandBone.name;
		Debug.Log("Data0 Sent: " + data[0] + " Data1 Sent: " + data[1]);
		TirachinasObj = PhotonNetwork.Instantiate(WeaponsMngrScript.TirachinasPrefabs.tirachinas.name, posicion, Quaternion.identity, 0, data);
		TirachinasObj.transform.parent = charAnim.HandBone;
		TirachinasObj.transform.localPosition = charAnim.HandBone.localPosition;
		TirachinasObj.transform.localEulerAngles = new Vector3(42.6f, 311.3f, 272.9f);
		// Every client schedules DestroyTirachinas. Only the client that spawned the slingshot
		// holds a non-null TirachinasObj, so only that client destroys the networked object.
		photonView.RPC ("DisableTirachinas", PhotonTargets.All);
	}

	void DestroyTirachinas(){
		// The null check and the reset make repeated calls do nothing.
		if(TirachinasObj!=null){
			PhotonNetwork.Destroy(TirachinasObj);
			TirachinasObj = null;
		}
	}

	/// <summary>
	/// The particle's instantiation data carries this kart's view ID, and the particle is placed at
	/// a fixed local offset on the kart. The turbo lasts 3 s at a multiplier of 2.
	/// </summary>
	void DisparoTurbo(){
		Vector3 posicion = transform.position;
		object[] data = new object[1];
		data[0] = photonView.viewID;
		GameObject particula = PhotonNetwork.Instantiate(WeaponsMngrScript.turboParticula.name, posicion, Quaternion.identity, 0, data);
		particula.transform.parent = transform;
		particula.transform.localPosition = new Vector3(-0.6f, 1.9f, -4.5f);
		particula.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);

		gameObject.SendMessage("SetTurboTime", 3f);
		gameObject.SendMessage("SetTurboMultiplier", 2f);
		gameObject.SendMessage("SetTurbo", true);
		
		Invoke("SetMarkersToFalse",0.2f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Turbo);
	}
	
	/// <summary>
	/// Same as DisparoTurbo, but with the double-turbo particle and a 6 s turbo.
	/// </summary>
	void DisparoTurboDoble(){
		Vector3 posicion = transform.position;
		object[] data = new object[1];
		data[0] = photonView.viewID;
		GameObject particula = PhotonNetwork.Instantiate(WeaponsMngrScript.turboDobleParticula.name, posicion, Quaternion.identity, 0, data);
		particula.transform.parent = transform;
		particula.transform.localPosition = new Vector3(-0.6f, 1.9f, -4.5f);
		particula.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);

		gameObject.SendMessage("SetTurboTime", 6f);
		gameObject.SendMessage("SetTurboMultiplier", 2f);
		gameObject.SendMessage("SetTurbo", true);
		
		Invoke("SetMarkersToFalse",0.2f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.TurboDoble);
	}

	/// <summary>
	/// Hits every car in the positioner list except this one; each entry is cast to
	/// PlayerPositioner.
	/// </summary>
	void DisparoTornado(){
		ArrayList lista = carsPositioner.GetPositionerList();
		
		foreach(PlayerPositioner car in lista){
			GameObject enemyCar = car.gameObject;
			if(enemyCar != gameObject){
				Vector3 posicion = enemyCar.transform.position;
				posicion.y += 4f;
				object[] data = new object[1];
				data[0] = enemyCar.GetPhotonView().viewID;
				GameObject particula = PhotonNetwork.Instantiate(WeaponsMngrScript.tornadoParticula.name, posicion, Quaternion.identity, 0, data);
				particula.transform.parent = enemyCar.transform;
				particula.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);

				// A car with an active turbo only loses its turbo. Any other car gets 1.5 s of oil
				// and 1.5 s of slow mode at 0.6. The state RPCs go to All so every copy applies
				// them.
				if(enemyCar.GetComponent<PlayerControllerFinal1>().IsTurboActive()){
					enemyCar.GetPhotonView().RPC ("SetTurboMP", PhotonTargets.All, false);
				} else {
					enemyCar.GetPhotonView().RPC ("SetOilTimeMP", PhotonTargets.All, 1.5f);
					enemyCar.GetPhotonView().RPC ("SetOilModeMP", PhotonTargets.All, true);
					enemyCar.GetPhotonView().RPC ("SetSlowTimeMP", PhotonTargets.All, 1.5f);
					enemyCar.GetPhotonView().RPC ("SetSlowMultiplierMP", PhotonTargets.All, 0.6f);
					enemyCar.GetPhotonView().RPC ("SetSlowModeMP", PhotonTargets.All, true);
					// Sent to Others, and the handler plays only where isMine, so the victim's
					// owner hears it.
					enemyCar.GetPhotonView().RPC ("PlayTornadoSoundEffect", PhotonTargets.Others);
				}
			}
		}

		// Clears this kart's item on every other client, whose HUD icon shows that client's own
		// item. The local client already cleared item and icon in Update.
		photonView.RPC("QuitWeaponAndIcon", PhotonTargets.Others);
		
		Invoke("SetMarkersToFalse",0.2f);

		SoundMngrScript.PlayWeaponEffect(transform, SoundMngrScript.Tornado);
	}

	[RPC] void QuitWeaponAndIcon(){
		// Runs on another player's copy of this kart: the shared HUD sprite there is not this kart's.
		ActiveWeapon = weaponTypes.None;
	}

	/// <summary>
	/// Each sound RPC below plays only on the client that owns this kart, at the kart's position.
	/// </summary>
	[RPC] void PlayTornadoSoundEffect(){
		if(photonView.isMine)
			SoundMngrScript.PlayWeaponEffect(gameObject.transform, SoundMngrScript.TornadoDmg);
	}

	[RPC] void PlayTirachinasSoundEffect(){
		if(photonView.isMine)
			SoundMngrScript.PlayWeaponEffect(gameObject.transform, SoundMngrScript.Tirachinas);
	}

	[RPC] void PlayTirachinasDmgSoundEffect(){
		if(photonView.isMine)
			SoundMngrScript.PlayWeaponEffect(gameObject.transform, SoundMngrScript.TirachinasDmg);
	}

	[RPC] void PlayTNTDmgSoundEffect(){
		if(photonView.isMine)
			SoundMngrScript.PlayWeaponEffect(gameObject.transform, SoundMngrScript.TNTDmg);
	}

	[RPC] void PlayGloboFalseDmgSoundEffect(){
		if(photonView.isMine)
			SoundMngrScript.PlayWeaponEffect(gameObject.transform, SoundMngrScript.GloboFalsoDmg);
	}

	[RPC] void PlayPinturaDmgSoundEffect(){
		if(photonView.isMine)
			SoundMngrScript.PlayWeaponEffect(gameObject.transform, SoundMngrScript.PinturaDmg);
	}

	[RPC] void PlayLataAceiteDmgSoundEffect(){
		if(photonView.isMine)
			SoundMngrScript.PlayWeaponEffect(gameObject.transform, SoundMngrScript.LataAceiteDmg);
	}

	/// <summary>
	/// Shows the paint overlay for 3 s only for the owning player. Nothing happens if no overlay is
	/// assigned.
	/// </summary>
	[RPC] void ActivateDecallPintura(){
		if(photonView.isMine && WeaponsMngrScript.PantallaPintura!=null){
			WeaponsMngrScript.PantallaPintura.SendMessage("ActivateDecall", 3f);
		}
	}

	/// <summary>
	/// The 2 s delay leaves the slingshot in hand past the 0.5 s launch of the ball.
	/// </summary>
	[RPC] void DisableTirachinas(){
		Invoke ("DestroyTirachinas", 2f);
	}
}
