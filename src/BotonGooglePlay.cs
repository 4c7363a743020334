/*
 * Toggles the Google Play connection from a button and shows it with the Google-Play or
 * Google-PlayOFF sprite. Start checks the connection three seconds in. A release disconnects when
 * connected and sets the off sprite at once; otherwise it calls CheckState and reads the state
 * again three seconds later.
 */
using UnityEngine;

public class BotonGooglePlay : MonoBehaviour
{
	string onSpriteName = "Google-Play";
	string offSpriteName = "Google-PlayOFF";
	string onSpriteNameIOS = "GameCenter";
	string offSpriteNameIOS = "GameCenterOFF";


	UIImageButton imageButton;
	
	// Use this for initialization
	void Start () 
	{
		imageButton= (UIImageButton)gameObject.GetComponent ("UIImageButton");
		Invoke("CheckCloudConnection",3f);
	}
	
	void CheckCloudConnection()
	{
        bool status = GooglePlayConnection.CheckState();	
		if(status==false)
		{
			imageButton.normalSprite = offSpriteName;
		}
		else
		{
			Debug.Log("GooglePlay Connected.");
			imageButton.normalSprite = onSpriteName;
		}
		imageButton.SendMessage("UpdateImage"); 
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && !isPressed) 
		{

            // The toggle reads the state field directly, while CheckCloudConnection relies on what
            // CheckState returns.
            bool status = GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
			if (status == true)
            {
                Singletone<GooglePlayConnection>.instance.disconnect();
                imageButton.normalSprite = offSpriteName;
                imageButton.SendMessage("UpdateImage"); 
			}
			else
            {
                // The result here is ignored; the delayed CheckCloudConnection calls CheckState
                // again and uses that answer.
                GooglePlayConnection.CheckState();
                Invoke("CheckCloudConnection",3f);
            }
		}
	}
}
