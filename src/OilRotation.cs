/*
 * Spins the object about its local Y axis at degreesPerSecond while SetRotationStatus has switched
 * rotation on. Start reads sense once, and Left reverses the direction.
 */
using UnityEngine;

public class OilRotation : MonoBehaviour {
	
	public enum Sense {Right, Left};

	public Sense sense;
	

	private bool rotateStatus;

	public int degreesPerSecond = 30;
	private int senseInt = 1;
	
	public void SetRotationStatus(bool _active){				
		rotateStatus = _active;
		
	}
	
	void Start(){
		if(sense == Sense.Left){
			senseInt = -1;
		}
		
	}
	
	void Update(){
		if(rotateStatus){
			Vector3 tempAngle = transform.localEulerAngles;
			tempAngle.y += degreesPerSecond * senseInt * Time.deltaTime;
			transform.localEulerAngles = tempAngle;
		}
	}
}
