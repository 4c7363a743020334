// Host-side hook (not part of NGUI): what UICamera does when the player touches a widget.
using UnityEngine;

public static class NGUIHost
{
	// A tap: OnPress(true), OnPress(false), then OnClick, sent to the tapped object while it stays active.
	public static void Tap(GameObject go)
	{
		Press(go, true);
		Press(go, false);
		Send(go, "OnClick", null);
	}

	// Holds (true) or releases (false) a finger on the object: OnPress(state).
	public static void Press(GameObject go, bool state)
	{
		UICamera.currentTouchID = -1;
		Send(go, "OnPress", state);
	}

	// UICamera sends nothing to an object that is gone or inactive.
	static void Send(GameObject go, string message, object arg)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
