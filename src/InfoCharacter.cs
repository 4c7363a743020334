using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on each selectable character: its skins, indexed by the colour chosen on the character
/// screen.
/// </summary>
public class InfoCharacter : MonoBehaviour {

	public Texture2D[] skins;
}
