/*
 * Drives a share button that logs the player in to Twitter through TwitterMngr and then posts. A
 * release either starts a login and checks three seconds later, or, if already logged in, checks
 * at once. CheckTwitterConnection sets the sprite from the login flag and schedules PostMessage
 * one second later. Because postScreenshoot is true, PostMessage hands onPostPanel to the manager
 * and sends text together with image. The screenshot coroutine captures the screen itself and
 * posts through IOSSocialManager.
 */
using UnityEngine;
using System.Collections;

public class BotonTwitter : MonoBehaviour
{
    public string text = "Playing Kartoon Crazy Racing! https://itunes.apple.com/es/app/kartoon-racing/id868039146?mt=8";
    string onSpriteName = "twitter";
    string offSpriteName = "twitter";
    UIImageButton imageButton;
    public bool isEndRace;
    /// <summary>
    /// True, so PostMessage takes the image branch; the fixed test string in the other branch goes
    /// out only when this is false.
    /// </summary>
    private bool postScreenshoot=true;
    public Texture2D image;
    public GameObject onPostPanel;

    // Use this for initialization
    void Start()
    {
        imageButton = (UIImageButton)gameObject.GetComponent("UIImageButton");
    }

    void CheckTwitterConnection()
    {
        bool status = TwitterMngr.IsAuntifivated;

        if (status == false)
        {
            Debug.Log("Twitter inactive.");
            imageButton.normalSprite = offSpriteName;
            imageButton.normalSprite = offSpriteName;
        }
        else
        {
            Debug.Log("Twitter active.");
            imageButton.normalSprite = onSpriteName;
        }
        imageButton.SendMessage("UpdateImage");
        // Every check, including the one after login, leads to a post one second later if the
        // login flag is set.
        Invoke("PostMessage", 1);
    }
    void PostMessage()
    {
        if (TwitterMngr.IsAuntifivated)
        {
            // The panel is handed to the shared manager on every post, so the last button that
            // posts decides which panel it holds.
            Singletone<TwitterMngr>.instance.onPostPanel = onPostPanel;

            if (postScreenshoot)
            {
                // image is the texture assigned on the component; the screenshot coroutine builds
                // its own texture and does not set this field.
                Singletone<TwitterMngr>.instance.PostScreenShoot(text, image);

            }
            else
                Singletone<TwitterMngr>.instance.PostMgs("Hi there, testing Kartoon racing...");
        }
    }


    void OnPress(bool isPressed)
    {
        // Acts on release only; a press that is still held down does nothing.
        if (enabled && !isPressed)
        {

            bool status = TwitterMngr.IsAuntifivated;

            if (status == false)
            {
                // Login is followed by a check three seconds later; if the flag is still false
                // then, only the off sprite is shown.
                Singletone<TwitterMngr>.instance.Login();
                Invoke("CheckTwitterConnection", 3f);

            }            
            else
            {
                CheckTwitterConnection();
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

        IOSSocialManager.instance.TwitterPost("Playing Kartoon Crazy Racing! https://itunes.apple.com/es/app/kartoon-racing/id868039146?mt=8", tex);

        // The texture is destroyed right after the post call, in the same frame.
        Destroy(tex);
    }
}
