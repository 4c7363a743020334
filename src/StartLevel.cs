/*
 * Sets up a race on Awake by spawning one kart per start slot: the player at slot
 * playerRealPosition and AI karts in all others. Each kart is configured from the Singleton's
 * selections, or without one from the test objects in the scene, and then the positioner manager
 * is initialized. Update runs a countdown from the first frame. At four seconds the player kart is
 * switched to player mode and each AI kart to AI mode, and at six seconds the countdown stops.
 */
using UnityEngine;

public class StartLevel : MonoBehaviour 
{
	public Transform[] positions;
	public GameObject[] carsAvalibles;
	public GameObject PlayerCar;
	public GameObject myPlayerTest;
	public GameObject myCharacterTest;
	public GameObject waypointsTrack;
	public float countdown;
	/// <summary>
	/// A value of 0 means the countdown has not begun, and the next Countdown call takes the
	/// current time as its reference.
	/// </summary>
	public float startCountdown;
	public bool disableCountdown;
	public GameObject[] carsAI;
	public SensorDetector startSensor;
	/// <summary>
	/// 1-based start slot of the player, so slot index playerRealPosition - 1 receives the player
	/// kart.
	/// </summary>
	public int playerRealPosition = 8;
	private bool isSingleton = true;
	private bool isRaceStarted = false;

	void Awake () 
	{
		// Without a Singleton, the level falls back to the test kart and character already placed
		// in the scene.
		isSingleton = Singleton.GetInstance() ? true : false;
		if (!isSingleton)
		{
			Debug.LogError("StartLevel: No encuentro el Singleton.");
		}

		InitializeAIAndPlayer();
	}
	
	void Update () 
	{
		if(!disableCountdown)
			Countdown();
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		foreach(Transform t in positions)
		{
			Gizmos.DrawSphere(t.position,1);
		}
	}

	void InitializeAIAndPlayer()
	{
		// One entry fewer than positions, leaving out the player's slot.
		carsAI = new GameObject[positions.Length -1];
		float auxShieldTime=1000f;
		// This default deactivation time applies when slot 0 holds the player. Otherwise it is
		// overwritten from the AI kart in slot 0 before later slots use it.
		float sensorActiveAux=5.0f;
		for(int i = 0; i != positions.Length; i++)
		{
			if(i != playerRealPosition-1)
			{
				//CREATE AI KARTS WITH THIS CONDITION
				int randCars = Mathf.CeilToInt(Random.Range(0, (positions.Length-1)));
				// With int arguments Random.Range returns 0 to positions.Length - 2, and the
				// modulo wraps randCars into carsAvalibles. Example: 8 slots and 3 prefabs give
				// 0–6, mapped to 0, 1, 2, 0, 1, 2, 0.
				GameObject currentCharacter = (GameObject) Instantiate(carsAvalibles[randCars%carsAvalibles.Length], positions[i].position, positions[i].rotation);
				currentCharacter.GetComponent<PlayerPositioner>().id = i+1;
				// The clone suffix is split off and the slot number plus IA is prefixed, so index
				// 2 of a prefab named Kart becomes 3IAKart.
				string[] tempName=currentCharacter.name.Split(new string[]{"(Clone)"},System.StringSplitOptions.None);
				currentCharacter.name = (i+1).ToString()+"IA"+tempName[0].ToString();
				currentCharacter.GetComponent<InfoCar>().nameCar= currentCharacter.name;
				currentCharacter.GetComponent<InfoCar>().SetNone();
				currentCharacter.GetComponent<AICarv3>().waypointContainer = waypointsTrack;

				//SPEED MODE (EASY, HARD)
				if(isSingleton)
				{
					if(Singleton.GetInstance().gameLevel == Singleton.level.Easy)
					{
						// Each later slot is 25 slower: a base speed of 300 gives 300, 275 and 250
						// for indices 0, 1 and 2.
						currentCharacter.GetComponent<AICarv3>().speed = Singleton.GetInstance().IAEasySpeed.speed-(i*25);
						currentCharacter.GetComponent<AICarv3>().multPursuitSpeed=Singleton.GetInstance().IAEasySpeed.multPursuitSpeed;
						currentCharacter.GetComponent<AICarv3>().waypointFollower=Singleton.GetInstance().IAEasySpeed.waypointFollower;
					}
					else if(Singleton.GetInstance().gameLevel == Singleton.level.Hard)
					{
						currentCharacter.GetComponent<AICarv3>().speed = Singleton.GetInstance().IAHardSpeed.speed-(i*25);
						currentCharacter.GetComponent<AICarv3>().multPursuitSpeed=Singleton.GetInstance().IAHardSpeed.multPursuitSpeed;
						currentCharacter.GetComponent<AICarv3>().waypointFollower=Singleton.GetInstance().IAHardSpeed.waypointFollower;
					}
				}
				
				//INGAME INIT DATA
				currentCharacter.GetComponent<PlayerPositioner>().currentSensor = startSensor;
				
				//RETRIEVE SENSORS TIME
				if(i==0)
				{
					sensorActiveAux=currentCharacter.GetComponent<AICarv3>().deactivateTimeSensors;
				}
				
				//SENSORS TIME
				if(i>=0 && i<2)
				{
					// Slot pairs get rising sensor times: indices 0–1 get 1, 2–3 get 40%, 4–5 get
					// 70% and 6–7 get the full slot-0 value. For example, 5 gives 2, 3.5 and 5.
					// Index 8 and beyond keep the prefab value.
					currentCharacter.GetComponent<AICarv3>().deactivateTimeSensors=1.0f;
				}
				else if(i>=2 && i<4)
				{
					currentCharacter.GetComponent<AICarv3>().deactivateTimeSensors=sensorActiveAux*0.4f;
				}
				else if(i>=4 && i<6)
				{
					currentCharacter.GetComponent<AICarv3>().deactivateTimeSensors=sensorActiveAux*0.7f;
				}
				else if(i>=6 && i<8)
				{
					currentCharacter.GetComponent<AICarv3>().deactivateTimeSensors=sensorActiveAux;
				}
				
				//RANDOM SKIN FOR IA KART
				currentCharacter.transform.Find("SKIN_1").gameObject.SetActive(false);
				currentCharacter.transform.Find("SKIN_2").gameObject.SetActive(false);
				currentCharacter.transform.Find("SKIN_3").gameObject.SetActive(false);
				// With int arguments the result is 1 to 3, so exactly one of the three skins ends
				// up active.
				currentCharacter.transform.Find("SKIN_"+(Random.Range(1,4).ToString())).gameObject.SetActive(true);
				
				//INSTANCIATE CHARACTER
				GameObject cha=null;
				if(isSingleton)
				{
					// Indexed by start slot i rather than by AI count, so the array must reach the
					// highest AI slot index.
					cha = (GameObject) Instantiate(Singleton.GetInstance().characteresIASelected[i],Vector3.zero, Quaternion.identity);
					cha.name=Singleton.GetInstance().charactersIASelectedNames[i];
				}
				else if(myCharacterTest)
				{
					cha = (GameObject) Instantiate(myCharacterTest,Vector3.zero, Quaternion.identity);
				}
				
				if(cha != null)
				{	
					cha.transform.parent = currentCharacter.transform;
					
					if(isSingleton)
					{
						cha.transform.localPosition = Singleton.GetInstance().positionCharactersLowPoly;
					}
					else
					{
						cha.transform.localPosition = new Vector3(0.05f,-0.05f,0.05f);
					}
					
					cha.transform.localRotation = positions[i].localRotation;
				}
				
				//HANDLER AI KARTS
				carsAI[i < playerRealPosition - 1 ? i : i - 1] = currentCharacter;
			}
			else
			{
				//CREATE PLAYER KART
				if(isSingleton)
				{
					//SINGLETON KART, CHARACTER
					if(myPlayerTest.activeSelf){
						// An active test kart is deactivated and destroyed before the selected
						// kart is spawned.
						myPlayerTest.SetActive(false);
						Destroy(myPlayerTest);
					}
					PlayerCar = (GameObject) Instantiate(Singleton.GetInstance().kartSelected,positions[i].position,positions[i].rotation);
					PlayerCar.transform.position = positions[i].position;
					PlayerCar.transform.rotation = positions[i].rotation;
					string[] tempName=PlayerCar.name.Split(new string[]{"(Clone)"},System.StringSplitOptions.None);
					PlayerCar.name = tempName[0];
					PlayerCar.GetComponent<InfoCar>().SetNone();
					PlayerCar.GetComponent<PlayerPositioner>().currentSensor = startSensor;
					PlayerCar.GetComponent<PlayerControllerFinal1>().waypointContainer = waypointsTrack;

					//PLAYER KART, SKIN ACTIVATION
					PlayerCar.transform.Find("SKIN_1").gameObject.SetActive(false);
					PlayerCar.transform.Find("SKIN_2").gameObject.SetActive(false);
					PlayerCar.transform.Find("SKIN_3").gameObject.SetActive(false);
					// skinSelected is 0-based, so 0 shows SKIN_1.
					PlayerCar.transform.Find("SKIN_"+(Singleton.GetInstance().skinSelected+1).ToString()).gameObject.SetActive(true);

					//PLAYER KART, CHARACTER INSTANTIATE
					GameObject cha = (GameObject) Instantiate(Singleton.GetInstance().characterSelected,Vector3.zero, Quaternion.identity);
					cha.name=Singleton.GetInstance().characterSelectedName;
					cha.transform.parent = PlayerCar.transform;
					cha.transform.localPosition = Singleton.GetInstance().positionCharactersLowPoly;
					cha.transform.localRotation = positions[i].localRotation;
					Camera.main.GetComponent<SmoothFollow>().target = PlayerCar.transform;
				}
				else if(!isSingleton)
				{
					if(!myPlayerTest.activeSelf){
						myPlayerTest.SetActive(true);
					}
					// The scene's test kart becomes the player and is moved onto the player's
					// slot.
					PlayerCar = myPlayerTest;
					myPlayerTest.transform.position = positions[i].position;
					myPlayerTest.transform.rotation = positions[i].rotation;
					myPlayerTest.GetComponent<InfoCar>().SetNone();
					myPlayerTest.GetComponent<PlayerPositioner>().currentSensor = startSensor;
					myPlayerTest.GetComponent<PlayerControllerFinal1>().waypointContainer = waypointsTrack;
					myPlayerTest.transform.Find("SKIN_1").gameObject.SetActive(false);
					myPlayerTest.transform.Find("SKIN_2").gameObject.SetActive(false);
					myPlayerTest.transform.Find("SKIN_3").gameObject.SetActive(false);
					myPlayerTest.transform.Find("SKIN_"+(Random.Range(1,4).ToString())).gameObject.SetActive(true);
					if(myCharacterTest)
					{
						GameObject cha = (GameObject) Instantiate(myCharacterTest, Vector3.zero, Quaternion.identity);
						cha.transform.parent = myPlayerTest.transform;
						cha.transform.localPosition = new Vector3(0.05f,-0.05f,0.05f);
						cha.transform.localRotation = positions[i].localRotation;
					}
					Camera.main.GetComponent<SmoothFollow>().target = myPlayerTest.transform;
				}
			}
		}
		
		// Called only after every kart has been spawned, and it needs an object named
		// _PositionerMngr.
		GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>().Inicialize();
	}
	
	/// <summary>
	/// startCountdown doubles as a started flag, so countdown reads 0 on the first frame and grows
	/// with real time from there.
	/// </summary>
	void Countdown()
	{
		if(startCountdown == 0)
		{
			startCountdown = Time.time;
		}
		
		countdown = Time.time - startCountdown;
		// Control is handed over once, on the first frame at or after 4s, however long that frame
		// is.
		if((countdown >= 4.0f) && !isRaceStarted)
		{
			isRaceStarted = true;
			//SET ALL KART IN IA MODE
			if(isSingleton)
			{
				// PlayerCar is the spawned kart with a Singleton, and the same object as
				// myPlayerTest without one.
				PlayerCar.GetComponent<InfoCar>().SetPlayer();
			}
			else
			{
				myPlayerTest.GetComponent<InfoCar>().SetPlayer();
			}
			
			foreach(GameObject car in carsAI)
			{
				car.GetComponent<InfoCar>().SetIA();
			}
		}
		
		// Once set, Update stops calling Countdown, so countdown freezes at its last value.
		if(countdown >= 6.0f)
			disableCountdown = true;
	}
}
