/*
 * Persistent singleton wrapping the Android Twitter manager: Awake subscribes to its events and
 * initializes it, and the handlers update two static flags shared across instances. Login
 * authenticates when needed and requests user data five seconds later; that request runs only when
 * authenticated and not already loaded. Posts can carry text or a captured screenshot, and their
 * results are shown on onPostPanel. LogOut clears both flags so a later Login authenticates again.
 */
using UnityEngine;
using System.Collections;

public class TwitterMngr : Singletone<TwitterMngr> {

	[HideInInspector]
	public GameObject onPostPanel;
	
    // Obtener KEYs de: apps.twitter.com
	private static string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	private static string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	

   /// <summary>
   /// Listeners are added before Init is called, so the handlers are in place for the events that
   /// Init produces.
   /// </summary>
   private void Awake() {
      //subscribe for twitter  events
      Singletone<AndroidTwitterManager>.instance.addEventListener( "twitter_inited", OnInit);
      

      Singletone<AndroidTwitterManager>.instance.addEventListener( "authentication_succeeded", OnAuth );
      Singletone<AndroidTwitterManager>.instance.addEventListener( "post_succeeded", OnPostSuccses);
      Singletone<AndroidTwitterManager>.instance.addEventListener( "post_failed",  OnPostFailed);
      
      Singletone<AndroidTwitterManager>.instance.addEventListener( "user_data_loaded",  OnUserDataLoaded);
      Singletone<AndroidTwitterManager>.instance.addEventListener( "user_data_failed_to_load",  OnUserDataLoadFailed);
      
      Debug.Log("init");
     	Singletone<AndroidTwitterManager>.instance.Init(TWITTER_CONSUMER_KEY, TWITTER_CONSUMER_SECRET);


      
      DontDestroyOnLoad (this.gameObject);
   }




   static public bool IsUserInfoLoaded  = false;

   static public bool IsAuntifivated  = false;



    public void Login() {
      if(!IsAuntifivated) {
      Singletone<AndroidTwitterManager>.instance.AuthificateUser();
      }
      // The delay runs whether or not authentication was started; if it has not succeeded within
      // five seconds, LoadUserData does nothing and must be called again.
      Invoke("LoadUserData",5.0f);
   }

   public void LoadUserData() {

      if(IsAuntifivated && !IsUserInfoLoaded) { 
         Singletone<AndroidTwitterManager>.instance.LoadUserData();
      }

   }

   
   public void PostMgs(string _text) {
       Singletone<AndroidTwitterManager>.instance.Post(_text);
   }
   
   
   public void PostScreenShoot(string _text, Texture2D image) {
      StartCoroutine(PostScreenshot(_text, image) );
     
   }
   
   public void TwitterLogOut() {
      LogOut();
   }
   
   private void OnUserDataLoadFailed() {
      Debug.Log("Opps, user data load failed, something was wrong");
   }
   
   private void OnUserDataLoaded() {
      IsUserInfoLoaded = true;
      Singletone<AndroidTwitterManager>.instance.userInfo.LoadProfileImage();
      Singletone<AndroidTwitterManager>.instance.userInfo.LoadBackgroundImage();
   }
   
   
   private void OnPostFailed() {
      Debug.Log("Opps, post failed, something was wrong");
      // onPostPanel must be assigned before a post result arrives, and the scene must contain a
      // FacebookMsgLabel object with a UILabel.
      onPostPanel.SetActive(true);
      UILabel label = GameObject.Find("FacebookMsgLabel").GetComponent<UILabel>();
      label.text = "Twitter \nmessage failed";
      
   }
   
   private void OnPostSuccses() {
      Debug.Log("Congrats, you just posted something to twitter");
      Singletone<GooglePlayManager>.instance.reportAchievement("achievement_social");

      onPostPanel.SetActive(true);
      UILabel label = GameObject.Find("FacebookMsgLabel").GetComponent<UILabel>();
      label.text = "Twitter \nmessage posted";
      
   }




   /// <summary>
   /// When init reports an existing session, it is handled the same way as a fresh authentication.
   /// </summary>
   void OnInit() {
      
      if(Singletone<AndroidTwitterManager>.instance.IsAuthed) {
         OnAuth();
      }
      
   }
   void OnAuth() {
      IsAuntifivated = true;
   }


	private  IEnumerator PostScreenshot(string _text, Texture2D image) {

      // Waiting for end of frame lets ReadPixels copy the fully rendered screen into the texture.
      yield  return new WaitForEndOfFrame();
      int width = Screen.width;
      int height = Screen.height;
      Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
      tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
      tex.Apply();
      
      
      Singletone<AndroidTwitterManager>.instance.Post( _text, tex );

      // The texture is destroyed after Post returns, so each screenshot texture lasts for this one
      // call.
      Destroy (tex);
	}





   private void LogOut() {
      IsUserInfoLoaded  = false;
      IsAuntifivated  = false;
      Singletone<AndroidTwitterManager>.instance.LogOut();
   }

}
