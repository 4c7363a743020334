/*
 * Opens the App Store rating page through a native call on the iPhone player only.
 */
using UnityEngine;

using System.Runtime.InteropServices;

public class IOSNativeUtility  {

	//--------------------------------------
	// DLL Imports
	//--------------------------------------

	[DllImport ("__Internal")]
	private static extern void _redirectToAppStoreRatingPage();


	public static void RedirectToAppStoreRatingPage() {
		// Runs before the platform test, so this check happens on every platform.
		IOSNative.CheckState ();
		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		} 

		_redirectToAppStoreRatingPage();
	}

}
