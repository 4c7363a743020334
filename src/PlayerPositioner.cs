using System;
using UnityEngine;

/// <summary>
/// Per-kart race state. Sorting a list of these puts the leader first.
/// </summary>
public class PlayerPositioner : MonoBehaviour, IComparable {

    public int id;  //FIJA DIFERENCIACION ENTRE PLAYER O CPU
    public int lap;     //REGISTRAR LA VUELTA
    public int nsensors;
    public float distanceSensor;        //distancia del jugador al sensor actual
    public SensorDetector currentSensor;
    public int tempPosition;
    public Vector3 waypointPos;
    public bool blockLapCounter = false;


    public int CompareTo(object obj)
    {
        PlayerPositioner p2 = (PlayerPositioner)obj;

        // Operands are reversed to get descending order: more laps, then more sensors, then more
        // distance on the segment ranks higher.
        int comp = p2.lap.CompareTo(lap); //este metodo esta en reversa ya que la funcion sort ordena de manera inversa
        if (comp == 0){
            comp = p2.nsensors.CompareTo(nsensors);
        }

        if (comp == 0)
        {
            comp = p2.distanceSensor.CompareTo(distanceSensor);
        }

        return comp;
    }

    public void BlockLapDetection(float _time)
    {
        blockLapCounter = true;
        // Calling again while still blocked schedules a second re-enable; the earliest one clears
        // the block.
        Invoke("EnableLapDetection", _time);
    }
    void EnableLapDetection()
    {
        blockLapCounter = false;
    }

}
