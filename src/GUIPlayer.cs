/*
 * Holds only an inspector debug toggle and a labelled placeholder field.
 */
using UnityEngine;

public class GUIPlayer : MonoBehaviour 
{
	#region DEBUG
	[Comment("Debug","Variable para debug", "Color.green",5)]
	public int Comment0;
	public bool showDebugGUI;
	#endregion
}
