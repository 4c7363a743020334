/*
 * Acts as one checkpoint in the ring that SensorStarter links together. While a kart's box
 * collider stays inside, the sensor acts only if it is the kart's current sensor: it then moves
 * the kart on to the next sensor and adds one to nsensors. Sensors must therefore be passed in
 * order. Because currentSensor changes at once, a kart that lingers inside still counts only once.
 */
using UnityEngine;

public class SensorDetector : MonoBehaviour {

    public SensorDetector previousSensor;
    public SensorDetector nextSensor;
    public string name;

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
        {
            GameObject car = other.transform.root.gameObject;
            PlayerPositioner ppos = car.GetComponent<PlayerPositioner>();

            if (ppos == null)
            {
                Debug.Log("Sensor Detector: Al coche " + car.name + ", le falta el PlayerPositioner");
                return;
            }

            // Any sensor other than the one the kart expects ignores it, so a kart that skips a
            // sensor counts nothing until it reaches that one.
            if (gameObject != ppos.currentSensor.gameObject)     //comprobamos que el sensor que acaba de detectar el coche es el correcto
                return;

            ppos.currentSensor = this.nextSensor;
            ppos.nsensors++;
        }
    }

    void OnDrawGizmos()
    {

        // Editor drawing only: the sensor's forward direction, and a line to the next sensor.
        Debug.DrawRay(transform.position, transform.forward*20, Color.blue);
        if (nextSensor != null)
            Debug.DrawLine(transform.position, nextSensor.transform.position, Color.white);
    }

}
