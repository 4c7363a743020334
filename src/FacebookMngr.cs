/*
 * Wraps SPFacebook for the game. Awake subscribes handlers to its events, starts initialization
 * and keeps the object across scene loads. The public methods start login, user data loading,
 * posting and logout, and their results come back later through the handlers. Those handlers
 * update the static flags IsAuntifivated, IsUserInfoLoaded and IsFrindsInfoLoaded and the
 * statusMessage text. A post result shows onPostPanel and sets a label found by name, and a
 * successful post also reports a Google Play achievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookMngr : Singletone<FacebookMngr> {
	
	/// <summary>
	/// These flags are static, so they are shared by all instances and survive scene changes;
	/// LogOut clears IsUserInfoLoaded and IsAuntifivated but leaves IsFrindsInfoLoaded as it was.
	/// </summary>
	public static bool IsUserInfoLoaded = false;
	
	public static bool IsFrindsInfoLoaded;
	
	public static bool IsAuntifivated;
	
	/// <summary>
	/// Hidden from the inspector, so it must be assigned from code before a post result arrives,
	/// because both post handlers call SetActive on it.
	/// </summary>
	[HideInInspector]
	public GameObject onPostPanel;
	
	//---------------
	// Private Fields
	//---------------
	
	private string statusMessage = string.Empty;
	
	
	private void Awake() {
		
		// Listeners are added before Init is called, so an init result raised from that call still
		// reaches OnInit.
		Singletone<SPFacebook>.instance.addEventListener ("facebook_inited", 		OnInit);
		Singletone<SPFacebook>.instance.addEventListener ("authentication_succeeded",	OnAuth);
		Singletone<SPFacebook>.instance.addEventListener ("user_data_loaded", 		OnUserDataLoaded);
		Singletone<SPFacebook>.instance.addEventListener ("user_data_failed_to_load",OnUserDataLoadFailed);
		Singletone<SPFacebook>.instance.addEventListener ("friends_data_loaded",	OnFriendsDataLoaded);
		Singletone<SPFacebook>.instance.addEventListener ("friends_failed_to_load",OnFriendDataLoadFailed);
		Singletone<SPFacebook>.instance.addEventListener ("post_failed",  OnPostFailed);
		Singletone<SPFacebook>.instance.addEventListener ("post_succeeded",OnPostSuccses);
		Singletone<SPFacebook>.instance.addEventListener ("game_focus_changed", OnFocusChanged);
		
		//now we need to init fb
		Singletone<SPFacebook>.instance.Init();
		
		statusMessage = "initializing Facebook";
		
		//don't destry on load is important for facebook stuff, 
		//if you destroy this object before response come back your game will crush
		DontDestroyOnLoad (gameObject);
	}
	
	
	
//-------------------------------------------------------
	// 
	// Internal methods that gets called when buttons are pressed
	// 
	//-------------------------------------------------------
	

	public void Login ()
	{
		// When already authenticated the login request is skipped, but LoadUserData is still
		// scheduled below.
		if(!IsAuntifivated)
		{
			Debug.Log("Facebook login");	
			Singletone<SPFacebook>.instance.Login (permissions: "email,publish_actions");
			statusMessage = "Log in...";
		}
		
		// LoadUserData runs 3 seconds later by name; if authentication has not been recorded by
		// then it does nothing and is not retried here.
		Invoke("LoadUserData",3.0f);
	}


	public void LoadUserData()
	{
		// For example, IsAuntifivated true and IsUserInfoLoaded false sends the request; after
		// OnUserDataLoaded sets the flag, further calls do nothing until LogOut clears it.
		if(IsAuntifivated && !IsUserInfoLoaded)
		{
			Debug.Log("Facebook Loading user data");
			//check our user data
			Singletone<SPFacebook>.instance.LoadUserData ();
			statusMessage = "Loading user data..";
		}
	}

	
	
	public void PostMessage (string _text) 
	{
		Singletone<SPFacebook>.instance.Post (_albumId: string.Empty, 
		                                      _link: "https://play.google.com/store/apps/details?id=com.example.kartoonracing",
		                                      _linkName: "PLaying Kartoon Crazy Racing.",
		                                      _linkCaption: "yeah, it's great!", 
		                                      _message: _text,
		                                      _picture: "http://images.example/kartoonracing-256.png", 
		                                      _actionName: string.Empty, 
		                                      _actionLink: string.Empty);

		statusMessage = "Posting msg..";
	}


	public void PostSCreenshoot(string _text, Texture2D image)
	{
		
		// The coroutine yields one frame end before handing the image to PostImage.
		StartCoroutine(PostScreenshot (_text, image));
		
		statusMessage = "Posting screenshoot..";
	}

	public void LogOutFacebook ()
	{
		LogOut();
		statusMessage = "Logged out";
	}
	
	
	//-------------------------------------------------------
	// 
	// Event handlers
	// 
	//-------------------------------------------------------
	
	private void OnFocusChanged(CEvent e) {
		// Unboxing cast: the event data must be a bool here, or the cast throws.
		bool hasFocus = (bool)e.data;
		
		if(!hasFocus) {
			// Timescale 0 stops time-scaled movement while the game lacks focus; regaining focus
			// always sets it back to 1, replacing any other value that was in use.
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
	
	
	private void OnUserDataLoadFailed () 
	{
		Debug.Log("Facebook user data failed");
		
		statusMessage = "Opps, user data load failed, something was wrong";
		Debug.Log ("Opps, user data load failed, something was wrong");
	}

	private void OnUserDataLoaded () 
	{
		Debug.Log("Facebook user data loaded");
		
		statusMessage = "User data loaded";
		
		// The flag is set before the profile image request, so a later LoadUserData call will not
		// repeat the data load.
		IsUserInfoLoaded = true;
		//loading image for loaded user
		Singletone<SPFacebook>.instance.userInfo.LoadProfileImage(FacebookProfileImageSize.large);
	}

	private void OnFriendDataLoadFailed () 
	{
		statusMessage = "Opps, friends data load failed, something was wrong";
		Debug.Log ("Opps, friends data load failed, something was wrong");
	}
	
	private void OnFriendsDataLoaded () 
	{
		Debug.Log("Facebook Friends data loaded");
		
		statusMessage = "Friends data loaded";
		
		foreach(FacebookUserInfo info in Singletone<SPFacebook>.instance.firendsList) {
			info.LoadProfileImage(FacebookProfileImageSize.square);
		}
		IsFrindsInfoLoaded = true;
	}

	
	private void OnInit ()
	{
		//If already logged in, no login is needed, set as Authenticated  
		if (Singletone<SPFacebook>.instance.IsLoggedIn) 
		{
			// An existing session takes the same path as an authentication_succeeded event, so
			// both leave the same state.
			OnAuth ();
		}
		else
		{
			statusMessage = "user Login -> fale";
		}
	}
	
	private void OnAuth ()
	{
		IsAuntifivated = true;
		statusMessage = "user Login -> true";
	}
	
	private void OnPostFailed () 
	{
		onPostPanel.SetActive (true);
	
		// The panel is activated first because GameObject.Find returns only active objects, so a
		// label inside that panel is found only after this.
		UILabel lblMssgDone = GameObject.Find ("FacebookMsgLabel").GetComponent<UILabel> ();
		lblMssgDone.text = "Facebook \nmessage failed";
		statusMessage = "Opps, post failed, something was wrong";

		Debug.Log ("Opps, post failed, something was wrong");
	}
	
	private void OnPostSuccses () 
	{
		// A successful post also reports the social achievement through the Google Play manager.
		Singletone<GooglePlayManager>.instance.reportAchievement ("achievement_social");
		onPostPanel.SetActive (true);
		UILabel lblMssgDone = GameObject.Find ("FacebookMsgLabel").GetComponent<UILabel> ();
		lblMssgDone.text = "Facebook \nmessage posted";
		statusMessage = "Posting complete";
		Debug.Log ("post succes");
	}
	
	//---------------
	// Private methods
	//----------------
	
	IEnumerator PostScreenshot (string _text, Texture2D image) 
	{
		yield return new WaitForEndOfFrame();

		Singletone<SPFacebook>.instance.PostImage (_text, image); 
	}
	
	private void LogOut () 
	{
		// The local flags are cleared before SPFacebook.Logout, so LoadUserData no longer proceeds
		// after this.
		IsUserInfoLoaded = false;
		IsAuntifivated = false;
		Singletone<SPFacebook>.instance.Logout ();
	}
	
}
