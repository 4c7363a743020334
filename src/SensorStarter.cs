/*
 * Builds the sensor ring when the scene starts. Each child transform gets its SensorDetector and a
 * trigger BoxCollider of triggerSize, which is added if missing. The sensors are then sorted by
 * name length and then by name, and each is linked to its neighbours, with the first and last
 * joined to close the loop.
 */
using System;
using UnityEngine;

public class SensorStarter : MonoBehaviour {

    private SensorDetector[] sensorList;
    public Vector3 triggerSize = new Vector3(45, 4, 4);

	void Start () {
        
        //obtenemos el numero de waypoints
        Transform[] childObjects = GetComponentsInChildren<Transform>();
        // The size is one less than the count because GetComponentsInChildren also returns this
        // object's own transform.
        sensorList = new SensorDetector[childObjects.Length - 1];

        int i = 0;
        foreach (Transform c in childObjects)
        {
            if (c != this.transform)
            {
                sensorList[i] = c.GetComponent<SensorDetector>();
                // Copies the object name into the sensor's name field, which the sort below
                // compares.
                sensorList[i++].name = c.name;


                //Cambiamos el size del boxcollider
                BoxCollider bc = c.gameObject.GetComponent<BoxCollider>();
                if(bc == null){
                    bc = c.gameObject.AddComponent<BoxCollider>();
                }

                bc.size = triggerSize;
                bc.isTrigger = true;
            }
        }


        //ordenamos la lista que ha llegado por unity.
        Array.Sort(sensorList, delegate(SensorDetector sensor1, SensorDetector sensor2)
        {
            // Sorting by length first keeps numeric suffixes in order: "W2" comes before "W10",
            // while a plain string comparison would put "W10" first.
            int comp = sensor1.name.Length.CompareTo(sensor2.name.Length);

            if (comp == 0 )
            {
                comp = sensor1.name.CompareTo(sensor2.name);
            }
            return comp;
        });

        // Needs at least two sensors, since the first sensor's next link reads index 1.
        for (i = 0; i < sensorList.Length; i++)
        {
            if (i > 0 && i < sensorList.Length - 1)
            {
                sensorList[i].previousSensor = sensorList[i - 1];
                sensorList[i].nextSensor = sensorList[i + 1];
            }
            else if (i == 0)
            {
                // The first sensor's previous link is the last sensor, and the last sensor's next
                // link is the first, which closes the loop.
                sensorList[i].previousSensor = sensorList[sensorList.Length - 1];
                sensorList[i].nextSensor = sensorList[i + 1];
            }
            else if (i == sensorList.Length - 1)
            {
                sensorList[i].previousSensor = sensorList[i - 1];
                sensorList[i].nextSensor = sensorList[0];
            }

        }

	}


}
