// Stand-in for NGUI's LoadLevelOnClick: a scene button that loads the level it names when clicked.
using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(levelName)) Application.LoadLevel(levelName);
	}
}
