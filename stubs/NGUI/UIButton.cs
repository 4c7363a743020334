// Stand-in for NGUI's UIButton: a tappable button; the game only uses its gameObject, so it holds no state.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
