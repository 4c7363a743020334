/*
 * Ranks the CPU-tagged karts found at start and gives each a 1-based place. The karts'
 * PlayerPositioner components go into one ArrayList, which is re-sorted every 0.3 seconds through
 * PlayerPositioner.CompareTo so the leader sits at index 0. Every position query reads that order,
 * so its answers are at most 0.3 seconds old.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUIPositioner : MonoBehaviour {

    public ArrayList allCars;

    public Vector2 centerPoint = new Vector2(25,35);

    Rect myRect = new Rect(0, 0, 200, 30);

    public int GetTempPosition(PlayerPositioner PPositioner) {
        int i = allCars.IndexOf(PPositioner);

        return i + 1; //sumamos 1 a la posicion, ya que empiezan desde 0
    }

    /// <summary>
    /// Takes the first entry whose id is 0 and returns its list index plus one.
    /// </summary>
    public int GetPlayerTempPosition(){
        PlayerPositioner PPositioner= null;

        foreach (PlayerPositioner pp in allCars)
        {
            if (pp.id == 0)
            {
                PPositioner = pp;
                break;
            }
        }

        int i = allCars.IndexOf(PPositioner);

        // kartsBehind counts the karts behind, so the result equals index + 1; with no id 0 kart the
        // result is 0.
        int kartsBehind = allCars.Count - (i + 1);
        return allCars.Count - kartsBehind;

    }

    public PlayerPositioner GetPlayerPositioner()
    {
        PlayerPositioner PPositioner = null;

        foreach (PlayerPositioner pp in allCars)
        {
            if (pp.id == 0)
            {
                PPositioner = pp;
                break;
            }
        }

        return PPositioner;
    }

	// Use this for initialization
	void Start () {
        allCars = new ArrayList();

        GameObject[] allCPU = GameObject.FindGameObjectsWithTag("CPUPlayer");



        foreach (GameObject go in allCPU)
        {
            allCars.Add(go.GetComponent<PlayerPositioner>());
        }


        // Runs only after allCars is filled; a zero delay sorts at once, then every 0.3 seconds.
        InvokeRepeating("SortPlayers", 0f, 0.3f);
        
	}

    void SortPlayers(){
        // The order is more laps first, then more sensors passed, then greater distance past the
        // current sensor.
        allCars.Sort();
    }
}
