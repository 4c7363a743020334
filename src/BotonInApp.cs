/*
 * Shows on a button whether KartBillingManager is initialised. Start waits ten seconds, then init
 * starts billing if needed and reads the flag three seconds later to pick the BillingAndroid or
 * BillingAndroidOFF sprite. A release while uninitialised calls init again and rechecks after
 * three seconds; once ready, a release just refreshes the sprite.
 */
using UnityEngine;

public class BotonInApp : MonoBehaviour
{
		string onSpriteName = "BillingAndroid";
		string offSpriteName = "BillingAndroidOFF";
		string onSpriteNameIOS = "AppStore";
		string offSpriteNameIOS = "AppStoreOFF";

	UIImageButton imageButton;
	
	// Use this for initialization
	void Start () 
	{
		imageButton= (UIImageButton)gameObject.GetComponent ("UIImageButton");
	    // Billing setup starts ten seconds after Start, so the first sprite update comes at about
	    // thirteen seconds.
	    Invoke("init",10f);
		

	}
    void init()
    {
        // The guard skips init once the flag is already set.
        if (KartBillingManager.isInited == false)
            KartBillingManager.init();

        Invoke("CheckBillingConnection", 3f);
    }
	void CheckBillingConnection()
	{
        bool status = KartBillingManager.isInited;
		
		if(status==false)
		{
			imageButton.normalSprite = offSpriteName;
		}
		else
		{
			Debug.Log("Billing active.");
			imageButton.normalSprite = onSpriteName;
		}
		imageButton.SendMessage("UpdateImage"); 
        
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && !isPressed) {
			
			bool status = KartBillingManager.isInited;
			if(status==false)
			{
                // Unlike the init method, this call is not guarded, but it is reached only while
                // the flag is false.
                KartBillingManager.init();
				Invoke("CheckBillingConnection",3f);
			}
			else
			{
				CheckBillingConnection();
			}
            
           
		}
	}
	
}
