/*
 * Shows an Android rate-this-app popup at most once per app run, and only while the stored rated
 * flag is empty. Choosing rate stores a non-empty value so the popup is not shown again; remind or
 * decline keep it empty, so it appears again on a later run.
 */
using UnityEngine;
using System;

public class RateMeApp : MonoBehaviour {

	public const string KEY_RATED = "clickRated";
	
	private string rateUrl = "market://details?id=com.velberex.kartoonracing";
	private string rateText = "If you enjoy Kartoon Racing, give me five stars please!";
	
	void Awake() {
		
	}
	/// <summary>
	/// Static, so it survives scene reloads and new instances within one run.
	/// </summary>
	public static bool showedRate = false;
	
	void Start () {
		GC.Collect ();
		if (showedRate) {
			return;
		}
		
		// PlayerPrefs returns an empty string for a missing key, so a fresh install also shows the
		// popup.
		if( PlayerPrefs.GetString( KEY_RATED ) == string.Empty ) {
			AndroidRateUsPopUp popup = AndroidRateUsPopUp.Create ("Rate this app!", rateText, rateUrl);
			popup.addEventListener ("complete", OnRatePopUpClose);
			showedRate = true;
		}
		
		DontDestroyOnLoad (this.gameObject);
	}
	
	private void _rateMe () {
	}
	
	private void OnRatePopUpClose(CEvent e) {
		
		(e.dispatcher as AndroidRateUsPopUp).removeEventListener ("complete", OnRatePopUpClose);
		
		AndroidDialogResult result = (AndroidDialogResult)e.data;
		if(result == AndroidDialogResult.RATED) {
			OnRateClicked ();
		}
		if (result == AndroidDialogResult.REMIND) {
			OnRemindMeClicked ();
		}
		if (result == AndroidDialogResult.DECLINED) {
			OnCancelClicked();
		}
	}
	
	
	private void OnRateClicked()
	{
		Debug.Log ("RateMePluginExample - Rate button clicked");
		
		PlayerPrefs.SetString (KEY_RATED,"Rated");

		

	}
	
	private void OnRemindMeClicked()
	{
		Debug.Log ("RateMePluginExample - RemindMe button clicked");
		PlayerPrefs.SetString(KEY_RATED , string.Empty );
		
	}
	
	private void OnCancelClicked()
	{
		Debug.Log ("RateMePluginExample - Cancel button clicked");
		PlayerPrefs.SetString(KEY_RATED , string.Empty );
		
	}
}
