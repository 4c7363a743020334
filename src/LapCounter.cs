/*
 * Acts as the finish-line trigger: it counts laps and records the karts that finish. A kart's box
 * collider that enters while moving forward gains a lap, if this is its first crossing or it has
 * passed more than 8 sensors since the last count. Lap counting is then blocked for 10 seconds.
 * When lap reaches numberOfLaps + 1 the kart has finished and is added once to PositionsList. For
 * the human kart, control is handed to the AI, scores and track records are saved, and ShowScores
 * starts repeating to fill the results panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LapCounter : MonoBehaviour
{
    /// <summary>
    /// Finishers in arrival order, one entry per kart; IsKartInPositionList keeps out repeats.
    /// </summary>
    public List<PositionsData> PositionsList;
    public GameObject panelEndRace;
    public UILabel labelPositions;

	PositionerManager positionerScript;
    public int numberOfLaps = 3;
    /// <summary>
    /// Seconds to wait before ShowScores first runs.
    /// </summary>
    public int showScoreTime = 3;
    /// <summary>
    /// Starts at 8 and is replaced by the positioner list count the first time ShowScores runs;
    /// OnTriggerEnter uses it as the cap on recorded finishers.
    /// </summary>
    int totalNumCars = 8;
    RaceTotalTimeCounter TimeCounterScript;

    float posXScoreLabel;
    float posYScoreLabel;
    float widthScoreLabel;
    float heightScoreLabel;
    /// <summary>
    /// Lets only the first CPU finisher send SetCarname to the spectator cameras.
    /// </summary>
    bool isArrivedFirstIACar;

    void Awake()
    {
        posXScoreLabel = Screen.width / 2.4f;
        posYScoreLabel = Screen.height / 6f;
        widthScoreLabel = Screen.width / 2f;
        heightScoreLabel = Screen.height / 20f;
        PositionsList = new List<PositionsData>();

        TimeCounterScript = GameObject.Find("_TimeCounter").GetComponent<RaceTotalTimeCounter>();

        //Coger Singleton de Laps
        if (Singleton.GetInstance() != null)
        {
            // The singleton's lap count, when there is one, overrides the value set in the
            // inspector.
            numberOfLaps = Singleton.GetInstance().numberOfLaps;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Only a box collider tagged KartCollider counts; the kart itself is taken as the root of
        // that collider's hierarchy.
        if (other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
        {
            GameObject car = other.transform.root.gameObject;
            PlayerPositioner ppos = car.GetComponent<PlayerPositioner>();
            Vector3 v1 = transform.forward;
            Vector3 v2 = car.rigidbody.velocity.normalized;
            // Vector3.Angle is in the range 0 to 180, so the test below accepts any velocity
            // within 90 degrees of the goal's forward direction; a kart reversing through the line
            // gains no lap.
            float angle = Vector3.Angle(v1, v2);

            if (angle <= 90 && angle >= -90)
            {
                if (!ppos.blockLapCounter)
                {
                    // The first crossing, from lap 0 to lap 1 at the start, needs no sensors.
                    // Later crossings need nsensors above 8, so a kart that turns back over the
                    // line without driving the course gains nothing.
                    if (ppos.lap == 0 || (ppos.lap > 0 && ppos.nsensors > 8))
                    {
                        ppos.lap++;
                        // The clamp stops lap at the finished value; with 3 laps it never goes
                        // past 4.
                        ppos.lap = Mathf.Clamp(ppos.lap, 0, numberOfLaps + 1);
                        // The 10-second block and the sensor reset together keep one crossing from
                        // counting twice.
                        ppos.BlockLapDetection(10f);
                        ppos.nsensors = 0;
                    }
                }
            }


            // A kart that has finished can trigger again, so one already in the list returns here
            // with nothing recorded.
            if (ppos.lap == numberOfLaps + 1 && PositionsList.Count <= totalNumCars)
            {
                if (IsKartInPositionList(car))
                {
                    return;
                }

                // A name without "IAKart" marks the human kart.
                if (!car.name.Contains("IAKart"))
                {
                    GameObject.Find("_Spectator Cameras").SendMessage("PlayerArrived");

                    //Cambiar AI y IAControl
                    car.GetComponent<AICarv3>().waypointContainer = car.GetComponent<PlayerControllerFinal1>().waypointContainer;
                    // Handing over the waypoint container and current waypoint lets the AI drive
                    // on from the point where the player stopped.
                    car.GetComponent<AICarv3>().currentWaypoint = car.GetComponent<PlayerControllerFinal1>().currentWaypoint;
                    car.GetComponent<PlayerControllerFinal1>().enabled = false;
                    car.GetComponent<AICarv3>().enabled = true;
                }
                else if(!isArrivedFirstIACar)
                {
                    GameObject.Find("_Spectator Cameras").BroadcastMessage("SetCarname", car.name);
                    isArrivedFirstIACar = true;
                }

	            PositionsData PosData = new PositionsData();

                PosData.carObj = car;
                // The display name is the object name of the child CharacterAnimScript; CPU karts
                // get the suffix that ShowScores looks for when padding.
                PosData.carName = car.GetComponentInChildren<CharacterAnimScript>().name;
                if (car.name.Contains("IAKart"))
                {
                    PosData.carName += " (CPU)";
                }
                
                // Every finisher, CPU karts included, overwrites the singleton's currentTime with
                // the race time at its crossing.
                Singleton.GetInstance().currentTime = TimeCounterScript.GetTotalTimePlayed();
                PosData.carTime = FormatTime(Singleton.GetInstance().currentTime);

				if (!car.name.Contains("IAKart"))
				{
                PosData.carPosition = ppos.transform.GetComponent<PlayerControllerFinal1>().GetPlayerCarPosition();
                PositionsList.Add(PosData);

                if (InAppShop.instance != null)
                            InAppShop.instance.UpdateGoldReward(""+ PosData.carPosition);

                // First shown after showScoreTime seconds, then redrawn every second, so karts
                // that finish later still appear.
                InvokeRepeating("ShowScores", showScoreTime ,1);

                /* GUI */
                //Comprobamos Admob y activamos si es necesario
                PubliMngr.instance.ShowInterstitialPubli();                

                // salvar datos :)
                Singleton.GetInstance().currentPosition = PosData.carPosition;

                //SALVAR DATOS DE CHAMPIOSNHIP O DE QUICKRACE
                if (Singleton.GetInstance().isScoresLocal)
                {

                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        Singleton.GetInstance().gestionLocalScoresChampion();

                    }
                    else
                    {
                        Singleton.GetInstance().gestionLocalScoresQuick();

                    }
                }

                if (Singleton.GetInstance().isScoresInCloud)
                {           
                    // Seconds are turned into whole milliseconds; 83.456 becomes 83456.
                    int scoresTime = (int)(Singleton.GetInstance().currentTime * 1000); //send time score
                    SubmitScoreGooglePlayAndroid(scoresTime);
                }

                /* CASO DE CONSEGUIR MEDALLA*/
                    //GUARDAD EN VARIABLE EL TRACK ACTUAL
                string tempTrack = Singleton.GetInstance().trackSelected;
                //Usamos el ultimo numero del string de selectedTrack como ID de Track
                int trackID = int.Parse(tempTrack.Split('k')[1]);

                    // The track number is the text after 'k'; "Track3" splits into "Trac" and "3",
                    // giving 3. int.Parse throws if there is no 'k' or no number after it.
                    Debug.Log("Comprobando achievement de Track: " + trackID);

                    //SOLO SI ES MODO CHAMPIONSHIP Y CONSEGUIMOS PRIMERA POSICION
                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip && PosData.carPosition == 1)
                    {

                        // Only track numbers 1 to 8 report an achievement.
                        switch (trackID)
                        {
                            case 1:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_1");
                                break;
                            case 2:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_2");
                                break;
                            case 3:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_3");
                                break;
                            case 4:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_4");
                                break;
                            case 5:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_5");
                                break;
                            case 6:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_6");
                                break;
                            case 7:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_7");
                                break;
                            case 8:
                                GooglePlayManager.instance.reportAchievement("achievement_champion_track_8");
                                break;
                        }
                    }

                            //Comprobar PosData.carPosition < Singleton.GetInstance().trackList[trackID-1]
                            //Actualizar los records del track y desbloquear el siguiente si corresponde
                            trackID--;

                            // Only a top-three finish unlocks the next track and updates this
                            // track's records.
                            if (PosData.carPosition <= 3)
                            {


                                // The last track in trackList has no next track to unlock.
                                if (trackID + 1 < Singleton.GetInstance().trackList.Length)
                                    Singleton.GetInstance().trackList[trackID + 1].isLocked = false;

                                // A value of -1 means no record yet, so the first podium result is
                                // stored outright.
                                if (Singleton.GetInstance().trackList[trackID].bestPosition == -1)
                                {
                                    Singleton.GetInstance().trackList[trackID].bestPosition = PosData.carPosition;
                                }

                                if (Singleton.GetInstance().trackList[trackID].medalType == -1)
                                {
                                    // The medal is the position minus one: 1st gives 0, 2nd gives
                                    // 1, 3rd gives 2. Lower is better, as the check further down
                                    // shows.
                                    Singleton.GetInstance().trackList[trackID].medalType = PosData.carPosition - 1;
                                }

                                // bestTime only ever gets lower.
                                if (Singleton.GetInstance().trackList[trackID].bestTime > Singleton.GetInstance().currentTime)
                                {
                                    Singleton.GetInstance().trackList[trackID].bestTime = Singleton.GetInstance().currentTime;
                        }

                                if (Singleton.GetInstance().trackList[trackID].bestPosition > PosData.carPosition)
                                {
                                    Singleton.GetInstance().trackList[trackID].bestPosition = PosData.carPosition;
                                }

                                if (Singleton.GetInstance().trackList[trackID].medalType > PosData.carPosition - 1)
                                {
                                    Singleton.GetInstance().trackList[trackID].medalType = PosData.carPosition - 1;
                                }

                                Singleton.GetInstance().SalvarTracks();
                            }

                // ShowScores copies this text onto both share buttons.
                facebookText = "Kartoon Racing. " + Singleton.GetInstance().trackNameSelected + " ended in " + PosData.carPosition + " position at " + PosData.carTime + " time.";

                // Runs for any position, so a 4th place or worse can still set a new best time.
                // After a podium finish the block above has already lowered bestTime, so this test
                // is false.
                if (Singleton.GetInstance().trackList[trackID].bestTime > Singleton.GetInstance().currentTime)
                {
                    Singleton.GetInstance().trackList[trackID].bestTime = Singleton.GetInstance().currentTime;
                    Singleton.GetInstance().SalvarTracks();
                }
                

				InAppShop.instance.SaveToCloud();
				}else{

					// ia
					PosData.carPosition = ppos.transform.GetComponent<AICarv3>().GetIACarPosition();
					// The CPU kart's place comes from its AICarv3 component.
					PositionsList.Add(PosData);

				}

            }

        }
    }
    
    /// <summary>
    /// Submits only while connected. The currentTrack name chooses the pair of leaderboards and the
    /// game type picks one of the two; any name not listed submits nothing.
    /// </summary>
    void SubmitScoreGooglePlayAndroid( int scoreTime )
    {
        if(GooglePlayConnection.CheckState())
        {
            switch (Singleton.GetInstance().currentTrack)
            {

                case "Track1":

                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_volcano_island_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_volcano_island_quickrace", scoreTime);
                    }

                    break;

                case "Track2":

                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_maya_territory_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_maya_territory_quickrace", scoreTime);
                    }

                    break;

                case "Track3":

                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_cake_paradise_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_cake_paradise_quickrace", scoreTime);
                    }

                    break;
                case "Track4":
                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_north_pole_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_north_pole_quickrace", scoreTime);
                    }

                    break;

                case "Track5":
                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_temple_of_pharaoh_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_temple_of_pharaoh_quickrace", scoreTime);
                    }

                    break;

                case "Track6":
                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_sound_system_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_sound_system_quickrace", scoreTime);
                    }

                    break;

                case "Track7":
                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_kitchen_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_kitchen_quickrace", scoreTime);
                    }

                    break;

                case "Track8":
                    if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_moon_station_championship", scoreTime);
                    }
                    else
                    {
                        GooglePlayManager.instance.submitScore("leaderboard_moon_station_quickrace", scoreTime);
                    }

                    break;
            }
        }

    }

    void SubmitScoreGooglePlayIOS(int scoreTime)
    {

        
    }


    /// <summary>
    /// Compares GameObject references by a straight scan of the finishers.
    /// </summary>
    bool IsKartInPositionList(GameObject _Kart)
    {                
        bool exists = false;
        for (int i = 0; i < PositionsList.Count; i++)
        {
            if (PositionsList[i].carObj == _Kart)
            {
                exists = true;
                break;
            }
        }

        return exists;
    }

    /// <summary>
    /// Filled when the human kart finishes and read by ShowScores.
    /// </summary>
    public String facebookText;

    /// <summary>
    /// Called every second once the player finishes. The first call caches the positioner manager
    /// and resets totalNumCars; each call then shows the end panel, hides the controls and rebuilds
    /// the whole results label.
    /// </summary>
    void ShowScores()
    {
        if (positionerScript == null)
        {
            positionerScript = GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>();
            totalNumCars = positionerScript.GetPositionerList().Count;
        }


        if (!panelEndRace.activeSelf)
        {
            panelEndRace.SetActive(true);
        }

        GameObject PanelControl = GameObject.Find("PanelControls");
        if (PanelControl != null)
        {
            if (PanelControl.activeSelf)
            {
                PanelControl.SetActive(false);
            }
        }


        GameObject.Find("Facebook Button").GetComponent<BotonFacebook>().text = facebookText;
        GameObject.Find("Twiter Button").GetComponent<BotonTwitter>().text = facebookText;


        int i = 0;
        // Cleared before each rebuild so that repeated calls don't add the list twice.
        labelPositions.text = string.Empty;
        for (i = 0; i < PositionsList.Count; i++)
        {
            PositionsData tempPosData = PositionsList[i];
            labelPositions.text += tempPosData.carPosition.ToString() + ".- " + tempPosData.carName;
            // Pads names with underscores so the times line up. A CPU name, suffix included, is
            // padded to 16 characters; a human name gets a space and is padded to 14. "Bob"
            // becomes "Bob " plus 11 underscores, and longer names get no padding.
            int maxNumLetters = 16;

            if (!tempPosData.carName.Contains("(CPU)"))
            {
                maxNumLetters = 14;
                labelPositions.text += " ";
            }

            for (int j = tempPosData.carName.Length; j < maxNumLetters; j++)
            {
                labelPositions.text += "_";
            }

            labelPositions.text += tempPosData.carTime + "\n";

        }

    }

    /// <summary>
    /// Returns minutes, seconds and hundredths. For 125.678: minutes is 2, seconds is 5, and
    /// (int)12567.8 % 100 is 67, giving "02:05:67". The cast happens before the division, so
    /// minutes is an integer division.
    /// </summary>
    string FormatTime(float time)
    {
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;
        int fraction = (int)(time * 100) % 100;


        return String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
    }


}
