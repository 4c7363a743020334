// Stand-in for NGUI's UICamera: only the id of the touch whose event is being sent (-1 is the mouse's left button).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static int currentTouchID = -1;
}
