using UnityEngine;
using System.Collections;

/** This class manage the kart initialization when level is loaded.
 * 
 * StartLevelMP.cs
 */
public class StartLevelMP : Photon.MonoBehaviour {


	public int numPlayer;
    public Transform[] positions;             // The starting positions of player karts.
    public GameObject PlayerCar;              // Player Kart instantiated during initializePlayer. 
	public GameObject characterSelected;  // Character associated to Player Kart

	public GameObject waypointsTrack;			// Waypoints prefab

	public float countdown;						// StartRace Total Countdown
	public float startCountdown;					// StartRace Countdown Initial Time
	public float raceCountdown;					// Race New Countdown
	public float raceStartCountdown;				// Race New Countdown Initial Time

	public SensorDetector startSensor;			// First waypoint in race

	PositionerManager posMngrScript; // Referencia al script PositionerManager

	public GameObject masterButton;


	GameObject panelControles;

	// GUI.
	public UILabel labelMsgMP;


	// Control de MP.
	bool connectionFailed;
	
	LapCounterMP lapCounterScript;  // Referencia a script de laps.

	public bool disableCountdown = true; //when true disables the start countdown of the level
	bool hasEndedCountdown; //true once the semaphore countdown has enabled the controls
	bool isSingleton = true; //true if the Singleton class is present in the level

	public bool isInRace;
	public bool hasFinishedRace;
	public bool isWaitingForRace;
	public bool isWaitingForPlayers = true;
	public bool raceDisableCountdown = true;
	public bool isShowingPublicity;
	public bool hasShownPublicity = true;
	int minimunNumberPlayers = 2;
	void OnLevelWasLoaded()
	{
		Debug.Log("OnLevelWasLoaed");

		if (photonView.isMine)
		{
			Debug.Log("soy propietario");
		}

		if (PhotonNetwork.player.isMasterClient )
		{
			Debug.Log("soy Materclient");
			
		}

		if (PhotonNetwork.player.isLocal)
			Debug.Log("soy Local");

		Singletone<GooglePlayManager>.instance.reportAchievement("achievement_multiplayer");

		// The room must carry the custom properties "nl", "l", "n" and "m"; "nl" must parse as an
		// integer, and "m" is unboxed with a direct cast, so it must be stored as an int.
		Singleton.GetInstance().numberLapsMP = int.Parse (PhotonNetwork.room.customProperties ["nl"].ToString());

		string trackSelected = PhotonNetwork.room.customProperties ["l"].ToString();	// SceneName.
		Debug.Log("Joining in Level: "+trackSelected);
		// Only the part before the first underscore is kept, so "Track3_MP" becomes "Track3"; a
		// name with no underscore is kept whole.
		Singleton.GetInstance().trackSelectedMP = trackSelected.Split('_')[0];
		Singleton.GetInstance().trackNameSelectedMP = PhotonNetwork.room.customProperties ["n"].ToString();	// Natural Name.

		this.minimunNumberPlayers = (int)PhotonNetwork.room.customProperties["m"];

		Debug.Log("OnLevelWasLoaded, MinimunNumberPlayers: "+this.minimunNumberPlayers+"- Laps: "+Singleton.GetInstance().numberLapsMP);

		// This must run before InitializePlayer, which sends the name as instantiation data and
		// uses it as the kart's object name.
		PhotonNetwork.playerName = this.GetUniqueName(PhotonNetwork.playerName); // Unique name check
		this.InitializePlayer();

		

	}

	/***
	 * Takes the name parameter to search in the connected players names, and load in a recursive way.
	 * */
	string GetUniqueName( string _name)
	{
		// On a clash, one digit from 1 to 8 is appended and every other player is checked again,
		// so "Kart" can become "Kart5", then "Kart53". Recursion stops once no other player has
		// the name.
		foreach ( PhotonPlayer player in PhotonNetwork.otherPlayers)
		{
			if ( _name == player.name )
			{
				_name += Random.Range(1,9).ToString();
				return this.GetUniqueName(_name); // Recursive if player name exists
			}
		}
		return _name;
	}

	void Awake()
	{

		this.isSingleton = (bool) Singleton.GetInstance();

		if (! this.isSingleton ) Debug.LogError("StartLevelMP: No encuentro el Singleton.");

		posMngrScript = GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>();

		if (this.disableCountdown )
			GameObject.Find("PanelSemaphore").SendMessage("DeactivateSemaphore");

		this.panelControles = GameObject.Find ("PanelControls");

		// The lap counter is looked up under this object's parent, so this component must not sit
		// at the root.
		lapCounterScript = transform.parent.GetComponentInChildren<LapCounterMP>();

		labelMsgMP = GameObject.Find("LbMsgMP").GetComponent<UILabel>();
		labelMsgMP.text = string.Empty;

	}


	void Update()
	{
		// Every step below reads the room, so nothing runs before joining or after leaving.
		if (PhotonNetwork.room == null) return;



			// When at least X Players are conected.
			if (! this.isInRace && this.isWaitingForPlayers && PhotonNetwork.room.playerCount >= minimunNumberPlayers )
			{
				// Once enough players are present, the state moves from waiting for players to
				// waiting for the race. Only the master client starts it; other clients follow its
				// RPCs.
				this.isWaitingForPlayers = false;
				this.isWaitingForRace = true;
				if (PhotonNetwork.isMasterClient)
					this.RestartRace();
			} 

			if (!this.isInRace && this.isWaitingForRace && PhotonNetwork.room.playerCount < minimunNumberPlayers ) 
			{
				// If the count drops below the minimum before the race begins, the state goes back
				// to waiting. raceDisableCountdown stops the pre-race countdown.
				this.isWaitingForPlayers = true;
				this.isWaitingForRace = false;
				this.raceDisableCountdown = true;
				PhotonNetwork.room.open = true; 	// Open room for new players.
			}



	
		// This block runs only after a finished race whose ad has been shown (ShowPubli sets
		// hasShownPublicity).
		if (this.hasFinishedRace && this.hasShownPublicity)
		{
			if (PhotonNetwork.room.playerCount >=  minimunNumberPlayers){
				this.isInRace = false;
				this.isWaitingForRace = true;
				this.isWaitingForPlayers = false;
				this.hasFinishedRace = false;
				PhotonNetwork.room.open = true; 	// Open room for new players.
				// The master client restarts after 20 s. RestartRace cancels this pending call, so
				// an earlier restart prevents a second one.
				if (PhotonNetwork.isMasterClient)
					this.Invoke("RestartRaceTimed",20f);
					
			}

			if (PhotonNetwork.room.playerCount < minimunNumberPlayers){
				this.isWaitingForPlayers = true;
				this.isWaitingForRace = false;
				PhotonNetwork.room.open = true; 	// Open room for new players.
			}
				
		}


		if (this.isWaitingForPlayers)
		{
				labelMsgMP.text = "Waiting for Players";
				// Returning here keeps the semaphore Countdown from running while the game waits
				// for players.
				return;
		}
		else if ( this.isWaitingForRace && !this.raceDisableCountdown )
			{
				// Only the master client computes the remaining time. Every client, the master
				// included, gets it through SetNewRaceCoundDown and checks it in
				// CheckRaceCountDown.
				if (PhotonNetwork.isMasterClient)	
					this.RaceCountdown();
				this.CheckRaceCountDown();
			}


	
		// disableCountdown is cleared only by CheckRaceCountDown or ResetCountdownMsg, so the
		// semaphore runs only after the pre-race wait ends.
		if (!this.disableCountdown)	this.Countdown(); // Si hay cuenta atrás en cada level.

	}



	// Gizmos for positions of player and AI.
	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		foreach (var t in this.positions) Gizmos.DrawSphere(t.position, 1);
	}



	void RepositionPlayerKart()
	{
		// numPlayer is 1-based, so positions must hold at least numPlayer entries.
		int tempPosicion = this.numPlayer - 1;

		this.PlayerCar.transform.position = this.positions[tempPosicion].position;
		this.PlayerCar.transform.rotation = this.positions[tempPosicion].rotation;

		// Velocities are cleared so the physics engine does not carry earlier motion past the
		// teleport.
		this.PlayerCar.rigidbody.velocity = Vector3.zero;
		this.PlayerCar.rigidbody.angularVelocity = Vector3.zero;
	}


	// Si es singleton, establece las propiedades del kart MP en posicion del Player.
	void InitializePlayer()
	{
		
		// The slot is the room's player count at load time: the third player in the room gets
		// numPlayer 3 and grid index 2.
		this.numPlayer = PhotonNetwork.room.playerCount;

		Debug.Log("StartLevelMP. Nombre Player :"+PhotonNetwork.playerName+", numPlayer: "+this.numPlayer);

		this.isInRace = false;
		this.isWaitingForRace = false;
		this.isWaitingForPlayers = true;
		this.hasFinishedRace = false;

		this.hasShownPublicity = true;
	
		if (this.isSingleton )
		{
			int tempPosicion = this.numPlayer - 1;

			object[] networkInstantiationData = new object[2];
			networkInstantiationData[0] = PhotonNetwork.playerName;
			// The skin number is sent 1-based to match the SKIN_1 to SKIN_3 children, so
			// skinSelectedMP must be 0 to 2.
			networkInstantiationData[1] = Singleton.GetInstance().skinSelectedMP + 1;

			// The prefab name is the kart name plus "_MP" and is loaded by name, so a prefab with
			// that exact name must exist.
			this.PlayerCar = PhotonNetwork.Instantiate( Singleton.GetInstance().kartSelectedMP.name+"_MP", this.positions[tempPosicion].position,this.positions[tempPosicion].rotation,0,networkInstantiationData);


			// While the message queue is paused, incoming RPCs and instantiations stay queued.
			// This resumes it.
			if (!PhotonNetwork.isMessageQueueRunning)
			{
				PhotonNetwork.isMessageQueueRunning = true;
			}

			// Inicializamos el PositionerManager
			GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>().Inicialize();

			this.RepositionPlayerKart();	// first set

			this.PlayerCar.name = PhotonNetwork.playerName;
			// Controls stay off until Countdown reaches 4 s and calls SetPlayer.
			this.PlayerCar.GetComponent<InfoCar>().SetNone();
			this.PlayerCar.rigidbody.velocity = Vector3.zero;

			this.PlayerCar.rigidbody.constraints = RigidbodyConstraints.None;

			this.PlayerCar.GetComponent<PlayerControllerFinal1>().currentWaypoint = 0;
			this.PlayerCar.GetComponent<PlayerPositioner>().lap = 0;
			this.PlayerCar.GetComponent<PlayerPositioner>().nsensors = 0;
			this.PlayerCar.GetComponent<PlayerPositioner>().distanceSensor = 0;
			this.PlayerCar.GetComponent<PlayerPositioner>().tempPosition = tempPosicion;
			this.PlayerCar.GetComponent<PlayerPositioner>().currentSensor = this.startSensor;
			this.PlayerCar.GetComponent<PlayerControllerFinal1>().waypointContainer = this.waypointsTrack;
			

			// All three skins are hidden first, so exactly one remains visible.
			PlayerCar.transform.Find("SKIN_1").renderer.enabled = false;
			PlayerCar.transform.Find("SKIN_2").renderer.enabled = false;
			PlayerCar.transform.Find("SKIN_3").renderer.enabled = false;
			PlayerCar.transform.Find("SKIN_"+(Singleton.GetInstance().skinSelectedMP+1)).renderer.enabled = true;

			object[] instantiationData = new object[2];
			// The kart's view ID and grid rotation go with the character, so remote copies can be
			// matched to the kart.
			instantiationData[0] = PlayerCar.GetPhotonView().viewID;
			instantiationData[1] = this.positions[tempPosicion].localRotation;

			this.characterSelected = PhotonNetwork.Instantiate(Singleton.GetInstance().characterSelectedMP.name+"_MP",Vector3.zero,Quaternion.identity, 0, instantiationData);
			this.characterSelected.transform.parent = this.PlayerCar.transform;
			this.characterSelected.transform.localPosition = Singleton.GetInstance().positionCharactersLowPoly;
			this.characterSelected.transform.localRotation = this.positions[tempPosicion].localRotation;

			Camera.main.GetComponent<SmoothFollow>().target = this.PlayerCar.transform;

            // Para iOS reposicionamos posición kart, porque a veces no lee el rigidbody.transform.
            Invoke("RepositionPlayerKart",0.5f);
            // These re-apply the grid pose at 0.5 s and 1.5 s. Countdown cancels any still pending
            // when it ends.
            Invoke("RepositionPlayerKart",1.5f);
		}



	}

	// When at least X Player are connected. Race Start Countdown is  launched .
	 void RaceCountdown()
	{
		// Zero means the wait has not started; StartingNewRaceCountDown resets it to zero. With a
		// 15 s waiting time and 4 s elapsed, 11 is broadcast.
		if (raceStartCountdown == 0) raceStartCountdown = Time.time;
		this.raceCountdown = Singleton.GetInstance().waitingTimeStartRace - (Time.time - raceStartCountdown);

		// This is broadcast every frame while the master client counts down.
		photonView.RPC("SetNewRaceCoundDown", PhotonTargets.All, this.raceCountdown );
	}

	void CheckRaceCountDown()
	{
		if( this.raceCountdown < 0 )
		{
			// Zeroing startCountdown makes Countdown restart its semaphore clock. The room is then
			// closed so nobody joins mid-race.
			this.startCountdown = 0f;

			this.disableCountdown = false;
			PhotonNetwork.room.open = false; 	// Close room for new players.
			this.isInRace = true;
			this.isWaitingForRace = false;
			this.isWaitingForPlayers = false;
			this.hasFinishedRace = false;
			this.raceDisableCountdown = true;
			
			photonView.RPC("ResetCountdownMsg", PhotonTargets.All, null );

			// Enable Arrow Controller sounds
			GameObject.Find("SoundMngr").SendMessage("EnableSoundEffects");
		}
	}

	// Cuenta atrás de inicio con semáforo en cada nivel.
	void Countdown()
    {
		
		// Zero means the semaphore clock has not started. The end block runs once, in the first
		// frame at or after 4 s, however long that frame is.
		if ( this.startCountdown == 0) { this.startCountdown = Time.time; this.hasEndedCountdown = false; }
		
		this.countdown = Time.time - this.startCountdown;

		if ( this.countdown >= 4 && !this.hasEndedCountdown)
		{
			this.hasEndedCountdown = true;
			// fin de la cuenta atrás
			this.CancelInvoke("RepositionPlayerKart");
			this.PlayerCar.GetComponent<InfoCar>().SetPlayer(); 	// Habilitamos el uso de las flechas de control de velocidad.
			GameObject.Find("_TimeCounter").GetComponent<RaceTotalTimeCounter>().ResetTimer();

			this.isInRace = true;
			this.isWaitingForRace = false;
			this.isWaitingForPlayers = false;
			this.hasFinishedRace = false;

			this.hasShownPublicity = false;
			this.isShowingPublicity = false;
		} 
		else if ( this.countdown >= 6 )
		{
			// After 6 s, Update stops calling Countdown.
			this.disableCountdown = true;
		} 
	}




	/***
	 * Restarts the race after a delay.
	 */
	public void RestartRaceTimed()
	{
		this.RestartRace();

	}

	public void RestartRace()
	{
		// Only the master client renumbers players, and only while nobody is racing.
		if (PhotonNetwork.isMasterClient)
		{
			if ( this.isWaitingForRace || this.isWaitingForPlayers)
			{
				
				// The master client keeps slot 1 and the others get 2, 3 and so on in otherPlayers
				// order. With three players, the two others get 2 and 3.
				int count = 2;
				this.numPlayer = 1;

				PhotonNetwork.room.open = true; 	// Open room for new players.

				foreach(PhotonPlayer player in PhotonNetwork.otherPlayers)
				{
					Debug.Log("Asignado a :"+player.name+"numPlayer: "+count);
					// Every other client receives each assignment; AssingNewNumplayer applies it
					// only on the named player.
					photonView.RPC("AssingNewNumplayer",PhotonTargets.Others,player, count++ );
				}

				// The new slots are sent before StartNewRace, which places each kart by numPlayer.
				photonView.RPC("StartingNewRaceCountDown", PhotonTargets.All, null);		// Init countdown process.
				photonView.RPC("StartNewRace", PhotonTargets.All, null); // Race is moved to StarLevelManagerMP
				CancelInvoke( "RestartRaceTimed");
	
			}
		}

	}


	public void ShowPubli() {
		Debug.Log ("Sending Msg to PubliMngr");
		this.masterButton.SetActive(PhotonNetwork.isMasterClient);
		this.isShowingPublicity = true;
		// This lets Update's finished-race block schedule the next race.
		this.hasShownPublicity = true;
		Singletone<PubliMngr>.instance.ShowInterstitialPubli();
	}

	/****************************************************************************************************/
	/** RPC MEthods **/

	/** Setting Countdown 15 Seg to new race ***/
[RPC]
	 void StartingNewRaceCountDown()
	{
		// Resetting to zero makes RaceCountdown restart the full waiting time.
		this.raceStartCountdown = 0f;
		this.raceDisableCountdown = false;
		labelMsgMP.text = "Starting a new race in 15 seconds";
		this.startCountdown = 0;
		this.countdown = 0; // Tiempo total.
		// The semaphore stays held until ResetCountdownMsg clears this.
		this.disableCountdown = true;  
		
		this.isInRace = false;
		this.isWaitingForRace = true;
		this.isWaitingForPlayers = false;
		this.hasFinishedRace = false;

		this.hasShownPublicity = false;
		this.isShowingPublicity = false;
	}

	/**
	 * After 15 seg. Sets next race timer.
	 * */
[RPC]
	void SetNewRaceCoundDown( float _raceCountdown)
	{
		this.raceCountdown = _raceCountdown;
		// The remaining time is rounded down for display, so 11.7 s shows as 11.
		labelMsgMP.text = "Starting a new race in "+ Mathf.FloorToInt(_raceCountdown)+" seconds";
		this.startCountdown = 0;
		this.countdown = 0; // Tiempo total.
		this.disableCountdown = true;  
		
		this.raceDisableCountdown = false;

		this.isInRace = false;
		this.isWaitingForRace = true;
		this.isWaitingForPlayers = false;
		this.hasFinishedRace = false;
	}


	/**
	 * After countdown ResetCountdown
	 * */
[RPC]
	void ResetCountdownMsg()
	{
		labelMsgMP.text = string.Empty;

		this.disableCountdown = false;
	}


[RPC]
	void AssingNewNumplayer(PhotonPlayer _player, int _numPlayer)
	{
		if(PhotonNetwork.player == _player)
		{
			this.numPlayer = _numPlayer;
		}
	}

	/**
	 * A new race is starting,
	 * Positions are reset 
	 * 
	 */
[RPC]
	void StartNewRace()
	{
		// Pending repositions are cancelled before two new ones are scheduled below.
		this.CancelInvoke( "RepositionPlayerKart");

		// Update de Status of the race.
		this.isInRace = false;
		this.isWaitingForRace = true;
		this.isWaitingForPlayers = false;
		this.hasFinishedRace = false;
	
		// RepositionPanels.
		if(GameObject.Find("PanelSemaphore"))
			GameObject.Find("PanelSemaphore").SendMessage("ActivateSemaphore");

		if ( GameObject.Find("PanelEndRace") )
			GameObject.Find("PanelEndRace").SetActive( false );



		// Reset de PlayerControllerFinal1
		int tempPosicion = this.numPlayer - 1;

		
		// reset de waypoints.
		this.PlayerCar.GetComponent<PlayerControllerFinal1>().ResetPlayerController();

		// Deactivate the SpeedArrows of the Local Player.
		this.PlayerCar.GetComponent<InfoCar>().SetNone();
		
		// we  reset position of kart at the start line.
		this.RepositionPlayerKart();
		this.PlayerCar.rigidbody.velocity = Vector3.zero;
		this.PlayerCar.rigidbody.angularVelocity = Vector3.zero;
		
		this.PlayerCar.rigidbody.constraints = RigidbodyConstraints.None;
		
		
		this.PlayerCar.GetComponent<PlayerControllerFinal1>().currentWaypoint = 0;
		this.PlayerCar.GetComponent<PlayerPositioner>().lap = 0;
		this.PlayerCar.GetComponent<PlayerPositioner>().nsensors = 0;
		this.PlayerCar.GetComponent<PlayerPositioner>().distanceSensor = 0;
		// The slot comes from numPlayer, which AssingNewNumplayer may have just changed.
		this.PlayerCar.GetComponent<PlayerPositioner>().tempPosition = tempPosicion;
		this.PlayerCar.GetComponent<PlayerPositioner>().currentSensor = this.startSensor;

		this.PlayerCar.GetComponent<KartWeaponMP>().HideWeaponIcon(); // hide weapon icon.
		
		// Player dejo de mirar, por ello mandamos un msg para que cambien la posicion del kart.
		this.PlayerCar.GetPhotonView().RPC("ForcePositionKart", PhotonTargets.Others,
		                                   this.PlayerCar.transform.position,this.PlayerCar.transform.rotation, this.numPlayer );

		GameObject.Find("_Spectator Cameras").GetComponent<CamerasEndManager>().DisableSpectatorCameras();

		this.lapCounterScript.DisableScores();

		this.characterSelected.GetComponent<CharacterAnimMPScript>().resetCharacterAnimaction();

		if (panelControles != null && !panelControles.activeSelf)
			panelControles.SetActive (true);



        // Para iOS reposicionamos posición kart, porque a veces no lee el rigidbody.transform.
        Invoke("RepositionPlayerKart", 0.5f);
        // These re-apply the grid pose at 0.5 s and 1.5 s, as in InitializePlayer.
        Invoke("RepositionPlayerKart", 1.5f);
    }



    /***  DISCONNECTING THE GAME ***/
    
    
    private IEnumerator OnApplicationPause(bool pauseStatus)
	{
        // Para evitar la pausa cuando se muestran publicidades
        if (this.isShowingPublicity)
        {
            // A pause caused by an ad is ignored; the resume that follows only clears the ad flag.
            if (!pauseStatus)
            {
                this.isShowingPublicity = false;
            }
            yield return 1;
        }
        else if (pauseStatus)
        {
            // The player's objects are removed and the room is left. Outgoing commands are flushed
            // at once because the app may be suspended before the next send.
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.networkingPeer.SendOutgoingCommands();
            Debug.Log("StartLevelMP: OnApplicationFocus Sent PlayerPaused Msg");
            yield return new WaitForSeconds(1); // time to send Disconnect.
        }
        else
        {
            // Application re-focuses
            Debug.Log("StartLevelMP: OnApplicationFocus, Restore :" + PhotonNetwork.room);
            // A resume that is not from an ad also leaves the room.
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
            PhotonNetwork.networkingPeer.SendOutgoingCommands();
            PhotonNetwork.LeaveRoom();
        }
    }

    
	public void ILeaveTheGame()
	{
        if (PhotonNetwork.room == null) return;
        this.posMngrScript.enabled = false;
		Debug.Log("Num Local Player Disconecting: "+ this.numPlayer);
		// Buffered RPCs are removed so players joining later do not replay them.
		PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
		PhotonNetwork.Destroy(this.characterSelected);
        PhotonNetwork.Destroy(this.PlayerCar);
        Debug.Log("ILeaveTheGame: Llamando a leave the room.");
		// After a connection failure, only the objects are removed; the room is not left.
		if (!this.connectionFailed)
			PhotonNetwork.LeaveRoom();

		// OnLeftRoom will be called when the server acknowledges this
	}


	void OnJoinedRoom()
	{
		Debug.Log("StartLevelMP: OnJoinRoom, Player joining the room:" + PhotonNetwork.room);
	}

	void OnConnectionFail(DisconnectCause cause)
	{
		Debug.Log("StartLevelMP: OnConnectionFail: "+cause);
		this.connectionFailed = true;
		// A timeout skips the object cleanup.
		if ( cause != DisconnectCause.TimeoutDisconnect ) this.ILeaveTheGame();
	}
	
	private IEnumerator OnLeftRoom()
	{

		Debug.Log("GameMP_Manager: OnLeftRoom, Player leaving the room:" + PhotonNetwork.room);


		if (PhotonNetwork.connectionState != ConnectionState.Disconnecting && PhotonNetwork.connectionState != ConnectionState.Disconnected)
		{
			// Disconnecting is required before loading scene 1. The loops below wait until the
			// room is gone and the client is fully disconnected.
			PhotonNetwork.Disconnect(); // this is NOT an offline workflow!
		}
		
		while (PhotonNetwork.room != null || PhotonNetwork.connected == true)
		{
			yield return 0;
		}

		Debug.Log ("Disconecting from Photon MasterServer.");

		while (PhotonNetwork.connectionState == ConnectionState.Disconnecting || PhotonNetwork.connectionState == ConnectionState.Connected)
		{
			yield return 0;
		}
		
		// we will load 1 calls OnConnectedToMaster() when the server accepted this new client.
		PhotonNetwork.LoadLevel(Singleton.SCENE_MENU);


	}
	
	// when AutoCleanUpPlayerObjects (in network reference) is on, the PhotonNetwork will clean this player's objects.
	
	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		Debug.Log("GameMP_Manager, OnPhotonPlayerConnected: "+ player);
	}
	
	
	// AutoCleanUpPlayerObjects (in network reference) is on, the PhotonNetwork will clean this player's objects.
	
	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		Debug.Log("On Player Disconected from room.");
        

		// For the local player, objects are removed only when that player is the master client,
		// then commands are flushed.
		if (player.isLocal) {
			if (player.isMasterClient)				
				PhotonNetwork.DestroyPlayerObjects(player);
			PhotonNetwork.networkingPeer.SendOutgoingCommands ();
		}
		else if (PhotonNetwork.isMasterClient)
		{
			this.masterButton.SetActive(true);
		}

		// If nobody is racing, the master client renumbers the remaining players and restarts;
		// RestartRace does nothing on other clients.
		if (this.isWaitingForRace || this.isWaitingForPlayers )
				this.RestartRace();


	}

}
