/*
 * Ranks the karts in the race on every frame. The first Update only initializes. In multiplayer it
 * adds the local player kart; in single player it adds every CPU-tagged kart and adjusts the lap
 * count. AddKart and RemoveKart change the set later. Each frame, every kart with a current sensor
 * is projected onto the line from its previous sensor to its current one, which gives a signed
 * distance along that stretch. The list is then sorted through PlayerPositioner.CompareTo, each
 * kart's tempPosition is set to its 1-based place, and the HUD position and lap labels are
 * refreshed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PositionerManager : MonoBehaviour
{
    public bool showDebugGUI = false;
    private bool hasInicialized = false;

    /// <summary>
    /// Scratch values shared by GetVectors and the methods that read them. Each call to GetVectors
    /// overwrites them, so it must run just before the projection for the same kart.
    /// </summary>
    Vector2 puntoRecta = Vector2.zero;
    Vector2 vectorRecta = Vector2.zero;
    Vector2 vectorPlayer = Vector2.zero;

    Vector3 myPosition = Vector3.zero;

    int position;
    int tempPosition = 8;
    int numberOfLaps = 5; //Numero de Laps Definidos en el Singleton.GetIstance().lap!

    PlayerPositioner pp_PlayerKart = null;
    GameObject playerKart;

    /// <summary>
    /// Tracked karts kept in race order after each sortPlayers call.
    /// </summary>
    ArrayList positionsPlayers = new ArrayList();

    string debugStr = string.Empty;
    public UILabel lbPlayerPosition;
   	public UILabel lbPlayerLap;

	CamerasEndManager FinalRaceCamerasMngr;


    public void AddKart(GameObject kart)
    {
        Debug.Log("PositionerMngr - Trying to add Kart to PositionManager List");

        bool exists = false;
        PlayerPositioner playerPos = kart.GetComponent<PlayerPositioner>();

        // Matches by component reference, so adding a kart twice leaves one entry.
        foreach (PlayerPositioner plpos in positionsPlayers)
        {
            if (plpos == playerPos)
            {
                exists = true;
            }
        }

        if (!exists)
        {
            positionsPlayers.Add(playerPos);
            // position becomes the new count of tracked karts.
            position = positionsPlayers.Count;
            Debug.Log("DONE! PositionerMngr - Added Kart '" + kart.name + "' to list. Karts in Play: " + position);
        }
        else
        {
            Debug.Log("PositionerMngr -  already exits! " + kart.name);
        }
    }
    public void RemoveKart(GameObject kart)
    {
        Debug.Log("PositionerMngr - Trying to delete Kart from PositionManager List");

        bool exists = false;
        PlayerPositioner playerPos = kart.GetComponent<PlayerPositioner>();

        foreach (PlayerPositioner plpos in positionsPlayers)
        {
            if (plpos == playerPos)
            {
                exists = true;
            }
        }

        if (exists)
        {
            // ArrayList.Remove drops the first matching entry.
            positionsPlayers.Remove(playerPos);
            Debug.Log("PositionerMngr - Removed Kart: " + kart.name);
        }
        else
        {
            Debug.Log("PositionerMngr - doesn't exits anymore! " + kart.name);
        }
    }



	void Start(){
		FinalRaceCamerasMngr = GameObject.Find("_Spectator Cameras").GetComponent<CamerasEndManager>();


			if(!lbPlayerPosition)
				Debug.LogError("lbPlayerPosition no asignado en Positionmanager. No se mostrará correctamente la posicion");

			if(!lbPlayerLap)
				Debug.LogError("lbPlayerLap no asignado en Positionmanager. No se mostrará correctamente la vuelta actual");
	}



    /// <summary>
    /// Runs from Update until hasInicialized is set; in single player, position is set to the
    /// number of start slots.
    /// </summary>
    public void Inicialize()
    {
        if (Singleton.isMultiplayer)
        {
            playerKart = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevelMP>().PlayerCar;
            pp_PlayerKart = playerKart.GetComponent<PlayerPositioner>();
            numberOfLaps = Singleton.GetInstance().numberLapsMP;
            positionsPlayers.Add(pp_PlayerKart);
            Debug.Log("PositionerMngr - Inicializing player Kart. Kartz in Play.");
        }
        else
        {

            position = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevel>().positions.Length;
            numberOfLaps = GameObject.Find("Goal").GetComponent<LapCounter>().numberOfLaps;

            // The lap count is changed here: below 1 becomes 1, 2 becomes 3 and 4 becomes 5, while
            // values such as 3 or 5 stay as they are.
            if (numberOfLaps < 1)
            {
                numberOfLaps = 1;
            }
            else if (numberOfLaps == 2)
            {
                numberOfLaps = 3;
            }
            else if (numberOfLaps == 4)
            {
                numberOfLaps = 5;
            }


            playerKart = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevel>().PlayerCar;
            pp_PlayerKart = playerKart.GetComponent<PlayerPositioner>();

            Debug.Log("Creando lista de Players");

            GameObject[] allCPU = GameObject.FindGameObjectsWithTag("CPUPlayer");

            foreach (GameObject go in allCPU)
            {
                positionsPlayers.Add(go.GetComponent<PlayerPositioner>());

                Debug.Log("Anadido: " + go.name);
            }
        }

        hasInicialized = true;
    }



    void Update()
    {
        // The first frame only initializes, so ranking starts on the next frame.
        if (!hasInicialized)
        {
            Inicialize();
            return;
        }


        foreach (PlayerPositioner pp in positionsPlayers)
        {
            if (pp.currentSensor == null)
            {
                Debug.LogError("El coche " + pp.transform.gameObject.name + " no tiene el sensor activo.");
                // A kart with no current sensor is skipped for the distance update but is still
                // sorted with its old distance.
                continue;
            }

            GetVectors(pp);
            GetRelativeDistance(pp);
        }

        sortPlayers();

		// The labels keep updating until the player has arrived and the race has also ended.
		if (!FinalRaceCamerasMngr.isPlayerArrived || !FinalRaceCamerasMngr.isEndRace)
		{
			if(lbPlayerPosition)
			{
				if (Singleton.isMultiplayer)
				{
					lbPlayerPosition.text = pp_PlayerKart.tempPosition + "/" + PhotonNetwork.room.playerCount;
				}
				else
				{
					// In single player the total shown is always 8.
					lbPlayerPosition.text = pp_PlayerKart.tempPosition + "/8";
				}
			}

			if(lbPlayerLap)
				lbPlayerLap.text = Mathf.Clamp(pp_PlayerKart.lap, 1, numberOfLaps) + "/" + numberOfLaps;
		}
    }

    //retorna el punto en la recta del player, y la distancia en el waypoint
    private void GetVectors(PlayerPositioner pp)
    {
        //calculamos el 1er vector de recta (waypoint actual del coche - la anterior)
        Vector3 myLine = pp.currentSensor.transform.position - pp.currentSensor.previousSensor.transform.position;
        Debug.DrawRay(pp.currentSensor.previousSensor.transform.position, myLine);

        // In the XZ plane this turns the segment by 90 degrees; a segment along (1,0,0) gives
        // (0,0,1).
        Vector3 myPerpendicular = new Vector3(-myLine.z, myLine.y, myLine.x);
        Debug.DrawRay(pp.transform.position, myPerpendicular);

        //obtenemos la recta formada por los 2 waypoint del sensor.
        Transform t = pp.currentSensor.previousSensor.transform;
        puntoRecta = new Vector2(t.position.x, t.position.z);
        vectorRecta = new Vector2(myLine.x, myLine.z);
        vectorPlayer = new Vector2(myPerpendicular.x, myPerpendicular.z);   //calculamos el vector del play
    }
    private void GetRelativeDistance(PlayerPositioner pp)
    {
        Vector2 jpos2d = new Vector2(pp.transform.position.x, pp.transform.position.z);
        // The kart is projected along the perpendicular onto the sensor line, so the result is the
        // foot of the perpendicular on that line.
        Vector3 temppos = calculatePoint(puntoRecta, vectorRecta, jpos2d, vectorPlayer);
        Vector2 n2d = new Vector2(temppos.x, temppos.z);
        // Distance from the segment start to the kart's projection, which is how far along the
        // segment the kart is; negative when the projection lies behind the start.
        float d = Vector2.Distance(n2d, puntoRecta);

        //check if the point is back or forward;

        float sign = 1;
        // The dot product is negative when the projected point lies behind the previous sensor,
        // and then the distance is made negative.
        float dot = Vector2.Dot(n2d - puntoRecta, vectorRecta);
        if (dot < 0)
        {
            sign = -1;
        }

        // A kart whose projection is 3 units past the previous sensor gets 3; one that is 3 units
        // short of it gets -3.
        pp.distanceSensor = d * sign;
        pp.waypointPos = temppos;


    }

    private void sortPlayers()
    {
        lock (positionsPlayers)
        {
            positionsPlayers.Sort();
            foreach (PlayerPositioner pp in positionsPlayers)
            {
                // Indexes are read after the sort, so tempPosition is the 1-based place in the new
                // order.
                pp.tempPosition = GetTempPosition(pp);
            }
        }
    }

    //retorna el punto en la recta
    private Vector3 calculatePoint(Vector2 p1, Vector2 v1, Vector2 p2, Vector2 v2)
    {
        Vector3 punto = new Vector3();
        //suponemos que v1.x esta normalizado a 1 (formato del waypoint)
        float s = ((p1.y - p2.y) * v1.x - (p1.x - p2.x) * v1.y) / (v1.x * v2.y - v2.x * v1.y);
        float nx = p2.x + s * v2.x;
        float nz = p2.y + s * v2.y;

        // The 2D y value goes into z, and y is left at 0.
        punto.x = nx;
        punto.z = nz;
        return punto;
    }

    private Vector3 GetPositionInTrack(PlayerPositioner pp)
    {
        Vector2 jpos2d = new Vector2(pp.transform.position.x, pp.transform.position.z);
        return calculatePoint(puntoRecta, vectorRecta, jpos2d, vectorPlayer);
    }

    public Vector3 GetCarPositionInTrack(PlayerPositioner pp)
    {
        // Fills the shared vectors for this kart alone and then projects it, which overwrites the
        // values used by Update.
        GetVectors(pp);

        return GetPositionInTrack(pp);
    }

    public int GetTempPosition(PlayerPositioner PPositioner)
    {
        int index = positionsPlayers.IndexOf(PPositioner);
        return (index + 1); //sumamos 1 a la posicion, ya que empiezan desde 0
    }

    public int GetPlayerTempPosition()
    {
        int index = positionsPlayers.IndexOf(pp_PlayerKart);
        return (index + 1);
    }

    public PlayerPositioner GetPlayerPositioner()
    {
        return pp_PlayerKart;
    }

    public ArrayList GetPositionerList(){
        return positionsPlayers;
    }

    /// <summary>
    /// Returns null when no kart holds that place.
    /// </summary>
    public GameObject GetCarAtPosition(int _position)
    {
        foreach (PlayerPositioner pp in positionsPlayers)
        {
            if (pp.tempPosition == _position)
            {
                return pp.gameObject;
            }
        }

        return null;
    }


    public void DisplayPositions()
    {
        debugStr = string.Empty;
        foreach (PlayerPositioner pp in positionsPlayers)
        {
            debugStr += pp.gameObject.name + ": " + pp.tempPosition + " - ";
        }

        Debug.Log("POSITIONS: " + debugStr);
    }
}
