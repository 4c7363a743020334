// Stand-in for Stan's Google Mobile Ad for Android (AndroidAdMobController, GoogleMobileAdBanner,
// GADBannerSize). Plain: banners and the interstitial keep their state and print what they do; no ad
// is fetched.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Banners get ids counting up from 1 and stay listed in the controller until DestroyBanner removes
/// that id. An interstitial counts as loaded one frame after LoadInterstitialAd, which dispatches
/// the loaded event; StartInterstitialAd also shows it then. Showing needs a loaded interstitial,
/// uses it up and dispatches the opened event.
/// </summary>
public enum GADBannerSize {
	BANNER,
	SMART_BANNER
}

public enum GoogleGenger {
	Unknown,
	Male,
	Female
}

public interface GoogleMobileAdBanner {
	int id { get; }
	TextAnchor anchor { get; }
	GADBannerSize size { get; }
	bool IsVisible { get; }
	void Show();
	void Hide();
	void Refresh();
}

public class AndroidADBanner : GoogleMobileAdBanner {
	private int _id;
	private TextAnchor _anchor;
	private GADBannerSize _size;
	private bool visible = true;

	public AndroidADBanner(int id, TextAnchor anchor, GADBannerSize size) {
		_id = id;
		_anchor = anchor;
		_size = size;
	}

	public int id { get { return _id; } }
	public TextAnchor anchor { get { return _anchor; } }
	public GADBannerSize size { get { return _size; } }
	public bool IsVisible { get { return visible; } }
	public int refreshCount;

	public void Show() {
		visible = true;
		Debug.Log("AdMob: banner " + _id + " shown");
	}

	public void Hide() {
		visible = false;
		Debug.Log("AdMob: banner " + _id + " hidden");
	}

	public void Refresh() {
		refreshCount++;
		Debug.Log("AdMob: banner " + _id + " refreshed");
	}
}

public class AndroidAdMobController : Singletone<AndroidAdMobController> {
	public const string ON_INTERSTITIAL_AD_LOADED = "on_interstitial_ad_loaded";
	public const string ON_INTERSTITIAL_AD_OPENED = "on_interstitial_ad_opened";

	public string bannerUnitId;
	public string interstitialUnitId;
	public GoogleGenger gender = GoogleGenger.Unknown;
	public List<AndroidADBanner> banners = new List<AndroidADBanner>();
	public bool interstitialLoaded;
	public int interstitialsShown;

	private int nextBannerId = 1;
	private bool showWhenLoaded;

	public void Init(string adUnitId) {
		bannerUnitId = adUnitId;
	}

	public void SetInterstisialsUnitID(string adUnitId) {
		interstitialUnitId = adUnitId;
	}

	public void SetGender(GoogleGenger gender) {
		this.gender = gender;
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
		AndroidADBanner banner = new AndroidADBanner(nextBannerId++, anchor, size);
		banners.Add(banner);
		Debug.Log("AdMob: banner " + banner.id + " at " + anchor + ", " + size);
		return banner;
	}

	public void DestroyBanner(int id) {
		if (banners.RemoveAll(b => b.id == id) > 0) Debug.Log("AdMob: banner " + id + " destroyed");
	}

	// Loads an interstitial and shows it once loaded.
	public void StartInterstitialAd() {
		showWhenLoaded = true;
		LoadInterstitialAd();
	}

	public void LoadInterstitialAd() {
		StartCoroutine(LoadInterstitial());
	}

	private System.Collections.IEnumerator LoadInterstitial() {
		yield return null;
		interstitialLoaded = true;
		dispatch(ON_INTERSTITIAL_AD_LOADED);
		if (showWhenLoaded) {
			showWhenLoaded = false;
			ShowInterstitialAd();
		}
	}

	// Shows the loaded interstitial; without one, nothing is shown.
	public void ShowInterstitialAd() {
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		interstitialsShown++;
		Debug.Log("AdMob: interstitial shown");
		dispatch(ON_INTERSTITIAL_AD_OPENED);
	}
}
