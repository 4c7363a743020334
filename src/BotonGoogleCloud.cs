/*
 * Shows on a button whether cloud saves are synced, reading KartGoogleCloud's isSincronized flag
 * seven seconds after Start and again after presses. A release while unsynced asks InAppShop to
 * load all states from the cloud and rechecks two seconds later; when synced it only refreshes the
 * sprite.
 */
using UnityEngine;

public class BotonGoogleCloud : MonoBehaviour
{
	string onSpriteName = "GGcloud";
	string offSpriteName = "GGcloudOFF";
	UIImageButton imageButton;

	// Use this for initialization
	void Start () 
	{
		imageButton= (UIImageButton)gameObject.GetComponent ("UIImageButton");
		// Until this first check runs, the button keeps whatever sprite it starts with.
		Invoke("CheckCloudConnection",7f);
	}
	
	void CheckCloudConnection()
	{
        bool status = Singletone<KartGoogleCloud>.instance.isSincronized;
		
		if(status==false)
		{
			imageButton.normalSprite = offSpriteName;
		}
		else
		{
			Debug.Log("GoogleCloud Connected.");
			imageButton.normalSprite = onSpriteName;
		}
		imageButton.SendMessage("UpdateImage"); 
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && !isPressed) {

            bool status = Singletone<KartGoogleCloud>.instance.isSincronized;
			if(status==false)
		    {
			    // The reload and the recheck run on every release while unsynced, so repeated
			    // presses start repeated loads.
			    Singletone<InAppShop>.instance.LoadAllStatesCloud();
                Invoke("CheckCloudConnection", 2f);

		     }
		   else
		    {
			    CheckCloudConnection();
		    }
		}
	}
}
