// Stand-in for Stan's Facebook (SPFacebook), Android Twitter (AndroidTwitterManager) and iOS social
// sharing (IOSSocialManager). A sign-in stand-in: login succeeds for a local user, a post is printed
// ("Facebook post: <text>") and answered with its success event. Nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook and Twitter calls must follow Init: Login and AuthificateUser return without setting
/// anything or dispatching any event until then. Once signed in, LoadUserData builds the local
/// user's info, and posts go through a private Share that dispatches post_failed when not signed in
/// and post_succeeded otherwise. Every event here is dispatched on the next frame. Logout and
/// LogOut clear both the sign-in and the user info, and the iOS share calls need no sign-in.
/// </summary>
public enum FacebookProfileImageSize {
	large,
	normal,
	small,
	square
}

public class FacebookUserInfo {
	public string id;
	public string name;
	// The sizes whose picture was asked for; there is no picture to fetch offline.
	public List<FacebookProfileImageSize> requestedImages = new List<FacebookProfileImageSize>();

	public FacebookUserInfo(string id, string name) {
		this.id = id;
		this.name = name;
	}

	public void LoadProfileImage(FacebookProfileImageSize size) {
		if (!requestedImages.Contains(size)) requestedImages.Add(size);
	}
}

public class SPFacebook : Singletone<SPFacebook> {
	public const string LOCAL_USER_NAME = "Local User";

	private bool inited;
	private bool loggedIn;
	private FacebookUserInfo _userInfo;
	private List<FacebookUserInfo> friends = new List<FacebookUserInfo>();

	public bool IsLoggedIn { get { return loggedIn; } }
	public FacebookUserInfo userInfo { get { return _userInfo; } }
	// The local user has no friends here.
	public List<FacebookUserInfo> firendsList { get { return friends; } }

	public void Init() {
		inited = true;
		dispatchNextFrame("facebook_inited");
	}

	public void Login(string permissions) {
		if (!inited) return;
		loggedIn = true;
		Debug.Log("Facebook: logged in as " + LOCAL_USER_NAME + " (" + permissions + ")");
		dispatchNextFrame("authentication_succeeded");
	}

	public void LoadUserData() {
		if (loggedIn) {
			_userInfo = new FacebookUserInfo("local_user", LOCAL_USER_NAME);
			dispatchNextFrame("user_data_loaded");
		} else {
			dispatchNextFrame("user_data_failed_to_load");
		}
	}

	public void Post(string _albumId, string _link, string _linkName, string _linkCaption, string _message, string _picture, string _actionName, string _actionLink) {
		Share(_message);
	}

	public void PostImage(string caption, Texture2D image) {
		Share(caption + " [image]");
	}

	public void Logout() {
		loggedIn = false;
		_userInfo = null;
	}

	private void Share(string text) {
		if (!loggedIn) {
			dispatchNextFrame("post_failed");
			return;
		}
		Debug.Log("Facebook post: " + text);
		dispatchNextFrame("post_succeeded");
	}
}

public class TwitterUserInfo {
	public string id;
	public string name;
	public string screen_name;
	public bool profileImageRequested;
	public bool backgroundImageRequested;

	public TwitterUserInfo(string id, string name, string screen_name) {
		this.id = id;
		this.name = name;
		this.screen_name = screen_name;
	}

	public void LoadProfileImage() { profileImageRequested = true; }
	public void LoadBackgroundImage() { backgroundImageRequested = true; }
}

public class AndroidTwitterManager : Singletone<AndroidTwitterManager> {
	private bool inited;
	private bool authed;
	private TwitterUserInfo _userInfo;

	public bool IsAuthed { get { return authed; } }
	public TwitterUserInfo userInfo { get { return _userInfo; } }

	public void Init(string consumerKey, string consumerSecret) {
		inited = true;
		dispatchNextFrame("twitter_inited");
	}

	public void AuthificateUser() {
		if (!inited) return;
		authed = true;
		Debug.Log("Twitter: signed in as @local_user");
		dispatchNextFrame("authentication_succeeded");
	}

	public void LoadUserData() {
		if (authed) {
			_userInfo = new TwitterUserInfo("local_user", "Local User", "local_user");
			dispatchNextFrame("user_data_loaded");
		} else {
			dispatchNextFrame("user_data_failed_to_load");
		}
	}

	public void Post(string status) {
		Share(status);
	}

	// The texture is read during the call only: callers destroy it right after.
	public void Post(string status, Texture2D texture) {
		Share(status + (texture == null ? "" : " [image]"));
	}

	public void LogOut() {
		authed = false;
		_userInfo = null;
	}

	private void Share(string text) {
		if (!authed) {
			dispatchNextFrame("post_failed");
			return;
		}
		Debug.Log("Twitter post: " + text);
		dispatchNextFrame("post_succeeded");
	}
}

// iOS share sheets: the user always shares.
public class IOSSocialManager : Singletone<IOSSocialManager> {
	public const string FACEBOOK_POST_SUCCESS = "facebook_post_success";
	public const string TWITTER_POST_SUCCESS = "twitter_post_success";

	public void FacebookPost(string text, Texture2D texture) {
		Debug.Log("Facebook post: " + text + (texture == null ? "" : " [image]"));
		dispatchNextFrame(FACEBOOK_POST_SUCCESS);
	}

	public void TwitterPost(string text, Texture2D texture) {
		Debug.Log("Twitter post: " + text + (texture == null ? "" : " [image]"));
		dispatchNextFrame(TWITTER_POST_SUCCESS);
	}
}
