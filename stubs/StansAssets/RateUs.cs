// Stand-in for Stan's Android Native rate-us dialog (AndroidRateUsPopUp, AndroidDialogResult). The
// popup stays open until the host answers it with RateUsHost.Answer("rated" | "remind" | "declined"),
// which dispatches "complete" with the result, as the user's tap would.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult {
	RATED,
	REMIND,
	DECLINED
}

public class AndroidRateUsPopUp : EventDispatcher {
	public string title;
	public string message;
	public string url;

	// Open popups, oldest first.
	internal static List<AndroidRateUsPopUp> open = new List<AndroidRateUsPopUp>();

	public static AndroidRateUsPopUp Create(string title, string message, string url) {
		GameObject go = new GameObject("AndroidRateUsPopUp");
		DontDestroyOnLoad(go);
		AndroidRateUsPopUp popup = go.AddComponent<AndroidRateUsPopUp>();
		popup.title = title;
		popup.message = message;
		popup.url = url;
		open.Add(popup);
		Debug.Log("Rate popup: " + title + " - " + message + " [rate | remind | declined]");
		return popup;
	}

	internal void Close(AndroidDialogResult result) {
		open.Remove(this);
		if (result == AndroidDialogResult.RATED) Debug.Log("Rate popup: opening " + url);
		dispatch("complete", result);
		Destroy(gameObject);
	}
}

public static class RateUsHost {
	public static bool IsOpen {
		get { return Top() != null; }
	}

	// Answers the newest open popup: "rated" (or "rate"), "remind" or "declined" (or "decline").
	// False when no popup is open or the answer is not one of those.
	public static bool Answer(string result) {
		AndroidRateUsPopUp popup = Top();
		if (popup == null) return false;
		AndroidDialogResult r;
		switch ((result ?? "").Trim().ToLowerInvariant()) {
			case "rated": case "rate": r = AndroidDialogResult.RATED; break;
			case "remind": r = AndroidDialogResult.REMIND; break;
			case "declined": case "decline": r = AndroidDialogResult.DECLINED; break;
			default: return false;
		}
		popup.Close(r);
		return true;
	}

	private static AndroidRateUsPopUp Top() {
		AndroidRateUsPopUp.open.RemoveAll(p => p == null);
		return AndroidRateUsPopUp.open.Count == 0 ? null : AndroidRateUsPopUp.open[AndroidRateUsPopUp.open.Count - 1];
	}
}
