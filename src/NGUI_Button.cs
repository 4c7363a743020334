/*
 * Tracks whether this widget is held, clearing the flag only when the same touch id that pressed
 * it is released.
 */
using UnityEngine;

public class NGUI_Button : MonoBehaviour {
	
	[HideInInspector]
	public bool isBeingPressed;
	
	int mTouchID = -123456;
	
	void OnPress (bool isDown){
		if(isDown){
			mTouchID = UICamera.currentTouchID;
			isBeingPressed = true;	
		}else if (!isDown && mTouchID == UICamera.currentTouchID){
			mTouchID = -123456;
			isBeingPressed = false;
		}
	}
}
