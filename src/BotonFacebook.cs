/*
 * Drives a share button that logs the player in to Facebook through FacebookMngr and then posts a
 * message. A release either starts a login and checks the result five seconds later, or, if
 * already logged in, checks at once. CheckFacebookConnection sets the button sprite from the login
 * flag and schedules PostMessage one second later. PostMessage hands onPostPanel to the shared
 * manager and posts text, or text with image when postScreenshoot is set. The screenshot coroutine
 * grabs the screen at end of frame and posts it through IOSSocialManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotonFacebook : MonoBehaviour
{
    public string text = "Playing Kartoon Crazy Racing! https://itunes.apple.com/es/app/kartoon-racing/id868039146?mt=8";
    private bool  postScreenshoot= false;
    string onSpriteName = "facebook";
	string offSpriteName = "facebook";
	/// <summary>
	/// Looked up by type name in Start; every sprite change below writes to it.
	/// </summary>
	UIImageButton imageButton;
    public bool isEndRace;
    public Texture2D image;
    public GameObject onPostPanel;
    

    // Use this for initialization
    void Start ()
    {
        imageButton= (UIImageButton)gameObject.GetComponent ("UIImageButton");
    }

    void CheckFacebookConnection()
	{
        bool status = FacebookMngr.IsAuntifivated;
		
		if(status==false)
		{
			Debug.Log("Facebook inactive.");
            imageButton.normalSprite = offSpriteName;
            imageButton.normalSprite = offSpriteName;
		}
		else
		{
			Debug.Log("Facebook active.");
			imageButton.normalSprite = onSpriteName;
		}
		// UpdateImage is sent after normalSprite changes so the button can apply the new sprite.
		imageButton.SendMessage("UpdateImage"); 

        // PostMessage runs one second later and posts only if the login flag is still set then.
        Invoke("PostMessage",1);
	}

    void PostMessage()
    {
        if (FacebookMngr.IsAuntifivated)
        {
            // The panel is handed to the shared manager on every post, so the last button that
            // posts decides which panel it holds.
            Singletone<FacebookMngr>.instance.onPostPanel = onPostPanel;
            // postScreenshoot starts false and nothing in this class changes it, so the text-only
            // branch is the one taken.
            if (postScreenshoot)
            {
                Singletone<FacebookMngr>.instance.PostSCreenshoot(text, image);

            }
            else
                Singletone<FacebookMngr>.instance.PostMessage(text);
        }
    }
	
	void OnPress (bool isPressed)
	{
		// Acts on release only; a press that is still held down does nothing.
		if (enabled && !isPressed) {
            if (!FacebookMngr.IsAuntifivated)
            {
                // Login is followed by a check five seconds later; if the flag is still false
                // then, the button shows the off sprite and nothing is posted.
                Singletone<FacebookMngr>.instance.Login();
                Invoke("CheckFacebookConnection", 5f);
            }
            else
            {
                CheckFacebookConnection();
            }
            
		}
	}


    IEnumerator screenshot()
    {
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the pixels read from the screen into the texture before it is handed on.
        tex.Apply();

        IOSSocialManager.instance.FacebookPost("Playing Kartoon Crazy Racing! https://itunes.apple.com/es/app/kartoon-racing/id868039146?mt=8", tex);

        // The texture is destroyed right after the post call, in the same frame.
        Destroy(tex);
    }


}
