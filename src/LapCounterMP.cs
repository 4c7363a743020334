/*
 * Runs the finish line of a multiplayer race: it counts laps as kart box colliders cross this
 * trigger, records each finished kart with its time and place, and builds the results table. The
 * master client decides places and times. It broadcasts each arrival through the KartArrived RPC,
 * and other clients overwrite their own entries with the received values. When the local player's
 * kart finishes, an AI driver takes over the kart, rewards and leaderboard scores are sent, and
 * the results panel is refreshed every second. PositionsList is shared by the trigger handlers,
 * the RPC and the display code.
 */
using UnityEngine;
using System.Collections.Generic;


public class LapCounterMP : Photon.MonoBehaviour
{
	
		/// <summary>
		/// Holds one entry per finished kart. createdByMasterClient is true only for an entry that
		/// KartArrived added before this client saw the kart cross the line. That flag lets the
		/// first local crossing still run ManageKartEndRace once, and ManageKartEndRace then clears
		/// it so later crossings are ignored.
		/// </summary>
		public List<PositionsDataMP> PositionsList;
		
		/// <summary>
		/// Start replaces this with the lap count stored for the room. A kart finishes when its lap
		/// reaches numberOfLaps + 1, because the first crossing takes lap from 0 to 1.
		/// </summary>
		public int numberOfLaps = 3;
		/// <summary>
		/// Delay in seconds before ShowScores first runs after the local kart finishes; after that
		/// it repeats every second.
		/// </summary>
		public int showScoreTime = 3;
		
		private int totalNumCars = 8;
		
		public GameObject panelEndRace;
		public UILabel labelPositions;
		
		private PositionerManager positionerScript;
		
		private RaceTotalTimeCounter TimeCounterScript;
		
		private float posXScoreLabel = 0f;
		private float posYScoreLabel = 0f;
		private float widthScoreLabel = 0f;
		private float heightScoreLabel = 0f;
		
		/// <summary>
		/// Set when the first kart other than the local player's finishes, so the spectator cameras
		/// are told a name only once.
		/// </summary>
		private bool isArrivedFirstIACar = false;
		
		private StartLevelMP StartLvlMPScript;
		
		private GameObject masterClientPanel;
		private GameObject masterClientButton;
		
		PhotonView photonView;
		
		public string facebookText;
	
		/// <summary>
		/// Stops the repeating results refresh and forgets every finished kart.
		/// </summary>
		public void DisableScores()
		{
			CancelInvoke("ShowScores");
			PositionsList.Clear();
		}

		void Awake()
		{
			photonView = GetComponent<PhotonView>();
		}

		// Use this for initialization
		void Start ()
		{
			posXScoreLabel = Screen.width / 2.4f;
			posYScoreLabel = Screen.height / 6.0f;
			widthScoreLabel = Screen.width / 2.0f;
			heightScoreLabel = Screen.height / 20f;
			
			PositionsList = new List<PositionsDataMP>();
			
			TimeCounterScript = GameObject.Find ("_TimeCounter").GetComponent<RaceTotalTimeCounter>();
			
			
			StartLvlMPScript = GameObject.Find("Start").GetComponent<StartLevelMP>();
			
			numberOfLaps = Singleton.GetInstance().numberLapsMP;
			
			totalNumCars = PhotonNetwork.room.playerCount;
			
			masterClientPanel = GameObject.Find("PanelMasterClient");
			masterClientButton = GameObject.Find("BtnMaster");
			
		}
	
		/// <summary>
		/// OnTriggerEnter called when attached gameobject is enter collider
		/// </summary>
		/// 
		void OnTriggerEnter(Collider other)
		{
			
			
			
			// Only colliders tagged KartCollider whose exact type is BoxCollider count; other
			// collider types on the same kart are ignored.
			if (other.CompareTag("KartCollider"))
			{
				
				if (other.GetType() == typeof(BoxCollider))
				{
					GameObject kart = other.transform.root.gameObject;
					
					PlayerPositioner kartPositioner = kart.GetComponent<PlayerPositioner>();
					
					if (!kartPositioner.blockLapCounter)
					{
						// A lap counts on the first crossing (lap 0), or once more than 8 track
						// sensors have been passed since the last count, so crossing the line
						// again too soon adds nothing. With 3 laps, crossings take lap 0→1→2→3→4,
						// and 4 is the finish.
						if (kartPositioner.lap == 0 || (kartPositioner.lap > 0 && kartPositioner.nsensors > 8))
						{
							kartPositioner.lap += 1;
							// The clamp holds lap at numberOfLaps + 1 once the kart has finished,
							// so the finish test below keeps matching on later contacts.
							kartPositioner.lap = Mathf.Clamp(kartPositioner.lap,0,numberOfLaps+1);
							// Detection is blocked and the sensor count reset right after a count,
							// so several frames spent inside the trigger add one lap, not many.
							kartPositioner.BlockLapDetection(10);
							kartPositioner.nsensors = 0;
						}
					}
					
					totalNumCars = PhotonNetwork.room.playerCount;
					
					if (kartPositioner.lap == numberOfLaps+1)
					{
						Debug.Log("Entrado en final de carrera (Enter): " + kart.name);
						
						// A listed kart has already been handled. The exception is an entry from
						// KartArrived that still carries createdByMasterClient, which lets this
						// first local crossing through.
						if (IsKartInPositionList(kart))
						{
							int nPosData = GetKartInPositionList(kart.name);
							
							if (nPosData != -1)
							{
								if (!PositionsList[nPosData].createdByMasterClient)
								{
									return;
								}
							}
						}
						
						Debug.Log ("Llamando a ManageKart (Enter): " + kart.name);
						
						ManageKartEndRace(kart, kartPositioner);
					}
					
				}
							
			}
		}
		
		
		/// <summary>
		/// Runs the same steps as OnTriggerEnter and also catches a kart whose lap reaches the
		/// finish while it is already inside the trigger. The PositionsList check keeps repeated
		/// frames from handling it twice.
		/// </summary>
		void OnTriggerStay(Collider other)
		{
			
			
			
			if (other.CompareTag("KartCollider"))
			{
				
				if (other.GetType() == typeof(BoxCollider))
				{
					GameObject kart = other.transform.root.gameObject;
					
					PlayerPositioner kartPositioner = kart.GetComponent<PlayerPositioner>();
					
					if (!kartPositioner.blockLapCounter)
					{
						if (kartPositioner.lap == 0 || (kartPositioner.lap > 0 && kartPositioner.nsensors > 8))
						{
							kartPositioner.lap += 1;
							kartPositioner.lap = Mathf.Clamp(kartPositioner.lap,0,numberOfLaps+1);
							kartPositioner.BlockLapDetection(10);
							kartPositioner.nsensors = 0;
						}
					}
					
					totalNumCars = PhotonNetwork.room.playerCount;
					
					if (kartPositioner.lap == numberOfLaps+1)
					{
						Debug.Log("Entrado en final de carrera (Stay): " + kart.name);
						
						
						if (IsKartInPositionList(kart))
						{
							int nPosData = GetKartInPositionList(kart.name);
							
							if (nPosData != -1)
							{
								if (!PositionsList[nPosData].createdByMasterClient)
								{
									return;
								}
							}
						}
						
						Debug.Log ("Llamando a ManageKart (Stay): " + kart.name);
						
						ManageKartEndRace(kart, kartPositioner);
					}
					
				}
							
			}
		}
		
		private void ManageKartEndRace(GameObject obj, PlayerPositioner ppObj)
		{
			// The local player's kart is marked finished and handed to the AI driver. The AI
			// continues from the player's current waypoint, so the kart keeps driving after the
			// line.
			if (obj == StartLvlMPScript.PlayerCar)
			{
				StartLvlMPScript.isInRace = false;
				StartLvlMPScript.isWaitingForRace = false;
				StartLvlMPScript.isWaitingForPlayers = false;
				StartLvlMPScript.hasFinishedRace = true;
				
				StartLvlMPScript.hasShownPublicity = false;
				
				GameObject.Find("_Spectator Cameras").SendMessage("PlayerArrived");
				obj.GetComponent<AICarv3>().waypointContainer = obj.GetComponent<PlayerControllerFinal1>().waypointContainer;
				obj.GetComponent<AICarv3>().currentWaypoint = obj.GetComponent<PlayerControllerFinal1>().currentWaypoint;
				obj.GetComponent<PlayerControllerFinal1>().enabled = false;
				obj.GetComponent<AICarv3>().enabled = true;
			}
			else
			{
				if (!isArrivedFirstIACar)
				{
					GameObject.Find("_Spectator Cameras").BroadcastMessage("SetCarname", obj.name);
					isArrivedFirstIACar = true;

				}
			}
			
			// An entry added by KartArrived keeps the master client's time and place; only its
			// flag is cleared, so this kart is not processed again.
			if (IsKartInPositionList(obj))
			{
				int nPosData = GetKartInPositionList(obj.name);
				
				if (nPosData != -1)
				{
					if (PositionsList[nPosData].createdByMasterClient)
					{
						PositionsList[nPosData].createdByMasterClient = false;
					}

				}				
			}
			else
			{
				// Otherwise the local race clock gives the time and tempPosition gives the place.
				// Only the master then broadcasts them, and other clients overwrite their entry
				// when KartArrived reaches them.
				float kartTime = TimeCounterScript.GetTotalTimePlayed();
				
				if (obj == StartLvlMPScript.PlayerCar)
				{
					Singleton.GetInstance().currentTime = kartTime;
				}
				
				PositionsDataMP playerData = new PositionsDataMP();
			
				playerData.carObj = obj;
				playerData.carName = ppObj.transform.name;
				playerData.carTime = FormatTime(kartTime);
				playerData.carPosition = ppObj.tempPosition;
				playerData.createdByMasterClient = false;
			
				PositionsList.Add(playerData);
				
				if (PhotonNetwork.isMasterClient)
				{
					Debug.Log ("Llamando a KartArrived en todos los Photon: " + playerData.carName + " Time: " + FormatTime(kartTime));
					photonView.RPC("KartArrived", PhotonTargets.Others, playerData.carName, kartTime, playerData.carPosition);
				}
			}			
			
			if (obj == StartLvlMPScript.PlayerCar)
			{
				
				// Gold is awarded here only on the master; other clients award it in KartArrived
				// using the master's place.
				if (PhotonNetwork.isMasterClient && InAppShop.instance != null)
				{
					InAppShop.instance.UpdateGoldRewardMP(ppObj.tempPosition.ToString());
					InAppShop.instance.SaveToCloud();
				}
				
				// ShowScores first runs showScoreTime seconds later, then every second until
				// DisableScores cancels it.
				InvokeRepeating("ShowScores", showScoreTime, 1);
				
				Invoke("ShowPubli", 5);
				
				if (PhotonNetwork.isMasterClient && Singleton.GetInstance().isScoresInCloud)
				{
					Debug.Log ("Mandando score del coche del MasterClient: " + obj.name);
					
					Singleton.GetInstance().currentPosition = ppObj.tempPosition;
					
					facebookText = "Playing Kartoon Crazy Racing! https://itunes.apple.com/es/app/kartoon-racing/idYOUR_APP_ID?mt=8";
					
					
					// Converts seconds to whole milliseconds for the leaderboard, e.g. 83.5 s
					// gives 83500.
					int finalIntTime = (int)(Singleton.GetInstance().currentTime * 1000.0f);
					
					SubmitScoreMPGooglePlayAndroid(finalIntTime);
				}
				
				
				Debug.Log ("PositionsList Count: " + PositionsList.Count + " Numcars: " + totalNumCars);
			}
			
		}
		
		/// <summary>
		/// Picks the leaderboard for trackSelectedMP, Track1 to Track8. Any other value submits
		/// nothing, and nothing is submitted when the Google Play connection check fails.
		/// </summary>
		void SubmitScoreMPGooglePlayAndroid(int scoreTime)
		{
			
			if (GooglePlayConnection.CheckState())
			{
				switch (Singleton.GetInstance().trackSelectedMP)
				{
				    case "Track1":
					{
						GooglePlayManager.instance.submitScore("leaderboard_volcano_island_multiplayer", scoreTime);
						
						break;
					}
					
					    case "Track2": 
					{
						GooglePlayManager.instance.submitScore("leaderboard_maya_territory_multiplayer", scoreTime);
						
						break;
					}
					
					    case "Track3":
					{
						GooglePlayManager.instance.submitScore("leaderboard_cake_paradise_multiplayer", scoreTime);
						
						break;
					}
					
					    case "Track4":
					{
						GooglePlayManager.instance.submitScore("leaderboard_north_pole_multiplayer", scoreTime);
						
						break;
					}
					
					    case "Track5":
					{
						GooglePlayManager.instance.submitScore("leaderboard_temple_of_pharaoh_multiplayer", scoreTime);
						
						break;
					}
					
					    case "Track6":
					{
						GooglePlayManager.instance.submitScore("leaderboard_sound_system_multiplayer", scoreTime);
						
						break;
					}
					
					    case "Track7":
					{
						GooglePlayManager.instance.submitScore("leaderboard_kitchen_multiplayer", scoreTime);
						
						break;
					}
					
					    case "Track8":
					{
						GooglePlayManager.instance.submitScore("leaderboard_moon_station_multiplayer", scoreTime);
						
						break;
					}
					
				}
				
			}
					
		}
		
		void SubmitScoreMPGooglePlayIOS(int scoreTime)
		{
		}
		
		/// <summary>
		/// Matches by object reference; entries whose carObj is null never match.
		/// </summary>
		private bool IsKartInPositionList(GameObject _Kart)
		{
			
			bool isInList = false;
			
			for(int i=0; i < PositionsList.Count; i++)
			{
				if (PositionsList[i].carObj != null && PositionsList[i].carObj == _Kart)
				{
					isInList = true;
					break;
				}
			}
			
			return isInList;
		}
		
		
		/// <summary>
		/// Matches on the kart object's name rather than carName, and skips entries that have no
		/// kart object.
		/// </summary>
		private bool IsKartInPositionList(string _KartName)
		{
			
			bool isInList = false;
			
			for(int i=0; i < PositionsList.Count; i++)
			{
				if (PositionsList[i].carObj != null && PositionsList[i].carObj.name == _KartName)
				{
					isInList = true;
					break;
				}
			}
			
			return isInList;
		}
		
		
		/// <summary>
		/// Returns the index of the first entry whose kart object has this name, or -1.
		/// </summary>
		private int GetKartInPositionList(string _KartName)
		{
			
			int nPositionData = -1;
			
			for(int i=0; i < PositionsList.Count; i++)
			{
				if (PositionsList[i].carObj != null && PositionsList[i].carObj.name == _KartName)
				{
					nPositionData = i;
					break;
				}
			}
			
			return nPositionData;
		}
		
		
		private void ShowPubli()
		{
			Debug.Log ("LapCounterMP: Sending Msg to StartLevelMP");
			StartLvlMPScript.SendMessage("ShowPubli");
		}
		
		void ShowScores()
		{
			
			// The manager is looked up on the first call only; totalNumCars then takes the number
			// of karts it tracks.
			if (positionerScript == null)
			{
				positionerScript = GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>();
				
				totalNumCars = positionerScript.GetPositionerList().Count;
			}
			
			// The panel and the share texts are set only when the panel first opens.
			if (!panelEndRace.activeSelf)
			{
				panelEndRace.SetActive(true);
				GameObject.Find ("Facebook Button").GetComponent<BotonFacebook>().text = facebookText;
				GameObject.Find ("Twiter Button").GetComponent<BotonTwitter>().text = facebookText;
			}
			
			GameObject panelControls = GameObject.Find("PanelControls");
			if (panelControls != null)
			{
				if (panelControls.activeSelf)
				{
					panelControls.SetActive(false);
				}
			}
		
			
			int i = 0;
			int Npos = 1;
			labelPositions.text = string.Empty;
			
			// Rows print in place order: the loop asks for place 1, 2 and so on up to the entry
			// count. An entry whose place falls outside that range is not printed, and a missing
			// place is logged instead.
			for (i=0; i < PositionsList.Count; i++)
			{
				PositionsDataMP kartPosData = GetDataFromPositionList(Npos++);
				
				if (kartPosData == null)
				{
					Debug.Log ("LapCounterMP - ShowScores() ERROR: No encuentro Kart en la lista. Posicion: " + (Npos - 1));
				}
				else
				{
					labelPositions.text += kartPosData.carPosition.ToString() + ".- " + kartPosData.carName;
					

					// Underscores pad the name to 16 characters before the time, e.g. "Kart5" gets
					// 11, giving "1.- Kart5___________01:23:45"; names of 16 or more characters
					// get none.
					for(int j=kartPosData.carName.Length; j < 16; j++)
					{
						labelPositions.text += "_";
					}
					
					labelPositions.text += kartPosData.carTime + "\n";
				}
				
				
			}
		
		}
		
		/// <summary>
		/// Returns the last entry with this place, or null if no entry has it.
		/// </summary>
		private PositionsDataMP GetDataFromPositionList(int nPos)
		{
			PositionsDataMP kartPositionData = null;
			
			for (int i=0; i<PositionsList.Count; i++)
			{
				if (nPos == PositionsList[i].carPosition)
				{
					kartPositionData = PositionsList[i];
				}
			}
			
			return kartPositionData;
			
		}
		
	
		
		
		/// <summary>
		/// Formats minutes, seconds and hundredths, each with at least two digits: 83.456 s gives
		/// 01:23:45.
		/// </summary>
		private string FormatTime(float time)
		{
			int minutes = (int) (time / 60);
			int seconds = (int) time % 60;
			int fraction = (int) (time * 100) % 100;
	
			return string.Format ("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
		}
		
		
		/// <summary>
		/// Runs on clients other than the master when the master reports a finished kart. An
		/// existing entry takes the master's place and time. A new entry is added with
		/// createdByMasterClient set, so this client's own later crossing still runs
		/// ManageKartEndRace once without replacing these values.
		/// </summary>
		[RPC]
		void KartArrived(string _name, float _time, int _position)
		{
			GameObject obj = GameObject.Find(_name);
			
			if (IsKartInPositionList(_name))
			{
				int nPositionData = GetKartInPositionList(_name);
						
				if (nPositionData != -1)
				{
					PositionsList[nPositionData].carPosition = _position;
					PositionsList[nPositionData].carTime = FormatTime(_time);
					PositionsList[nPositionData].createdByMasterClient = false; // Lo creo un cliente remoto, no me interesa ya
					
					Debug.Log ("KartArrived: Updating Kart data is in ScoreList: " + _name);
				}
				else
				{
					Debug.LogError ("ERROR: KartArrived but cannot find it in ScoreList and shoud be there.");
				}
	
			}
			else
			{
				PositionsDataMP playerData = new PositionsDataMP();
	
				playerData.carObj = obj;
				playerData.carName = _name;
				playerData.carTime = FormatTime(_time);
				playerData.carPosition = _position;
				
				PositionsList.Add(playerData);
				
				playerData.createdByMasterClient = true; // Xq lo he creado yo, posiblemente Ganando, hay que comprobar que no dé su tiempo al llegar a la meta luego por RPC, si ya esta en la lista, vendrá bien esto
			
				Debug.Log ("KartArrived: Kart NOT in ScoreList. Adding kart: " + _name );
			}
			
			
			if (obj == StartLvlMPScript.PlayerCar) // Si el kart que ha llegado es el mio, calculo el oro que le corresponde segun el KartName que le ha llegado.
			{
				if (InAppShop.instance != null)
				{
					Debug.Log ("KartArrived: Actualizando Oro y gas. Name: " + _name + " Pos: " + _position);
					InAppShop.instance.UpdateGoldRewardMP(_position.ToString());
					InAppShop.instance.SaveToCloud();
					
					Debug.Log ("KartArrived:Mandando score del coche: " + _name);
					
					Singleton.GetInstance().currentPosition = _position;
					Singleton.GetInstance().currentTime = _time;
					
					// The score is sent in milliseconds as on the master's path, but here it is
					// sent whenever the shop instance exists.
					int finalIntTime = (int)(_time * 1000.0f);
					
					SubmitScoreMPGooglePlayAndroid(finalIntTime);
					
					facebookText = "Playing Kartoon Crazy Racing! https://itunes.apple.com/es/app/kartoon-racing/idYOUR_APP_ID?mt=8";
				}
				
			}
	
		}
	
}
