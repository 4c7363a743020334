// Stand-in for EasyTouch's EasyButton: an on-screen button whose state the host's input sets (HostSetPressed).
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public enum ButtonState
	{
		Down,
		Press,
		Up,
		None,
	}

	// Down on the frame the finger lands, Press while it stays, Up on the frame it lifts, None otherwise.
	public ButtonState buttonState = ButtonState.None;

	bool mHeld;

	// The host's finger: true touches the button, false lifts the finger.
	public void HostSetPressed(bool pressed)
	{
		if (pressed == mHeld) return;
		mHeld = pressed;
		buttonState = pressed ? ButtonState.Down : ButtonState.Up;
	}

	// A Down or Up lasts one frame, as with EasyTouch.
	void LateUpdate()
	{
		if (buttonState == ButtonState.Down) buttonState = ButtonState.Press;
		else if (buttonState == ButtonState.Up) buttonState = ButtonState.None;
	}
}
