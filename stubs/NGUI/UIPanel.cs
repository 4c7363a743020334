// Stand-in for NGUI's UIPanel: the root of a group of widgets; shown or hidden through its gameObject.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
