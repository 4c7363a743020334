/*
 * Spins the object about its local y axis by degreesPerSecond; Left reverses the direction.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	public enum Sense
	{
		Right = 0,
		Left = 1
	}
	public Sense sense;
	public int degreesPerSecond = 30;
	
	private int senseInt = 1;
   
    void Start()
    {
        if (sense == Sense.Left)
        {
            senseInt = -1;
     
        }
    }
	void Update ()
	{
		Vector3 euler = transform.localEulerAngles; 
		// The step is scaled by frame time, so the turning speed does not depend on frame rate.
		euler.y += (degreesPerSecond * senseInt * Time.deltaTime);
		transform.localEulerAngles = euler;
	}
}
