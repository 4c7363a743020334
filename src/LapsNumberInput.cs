/*
 * Binds a UIInput to the multiplayer lap count. Start loads the saved value, defaulting to 3, into
 * the Singleton and the field. OnSubmit validates the typed text, keeps a single digit from 1 to 9
 * and falls back to 1 otherwise, then saves the result to PlayerPrefs.
 */
using UnityEngine;
using System.Text.RegularExpressions;

[RequireComponent(typeof(UIInput))]
public class LapsNumberInput : MonoBehaviour 
{
	private UIInput mInput;
	public int numberLaps = 3;

	void Start() 
	{
		mInput = GetComponent<UIInput>();
		Singleton.GetInstance().numberLapsMP = PlayerPrefs.GetInt("numberLaps",3);
		mInput.value = Singleton.GetInstance().numberLapsMP.ToString();
		numberLaps = Singleton.GetInstance().numberLapsMP;
	}

	public void OnSubmit ()
	{
		string text = NGUITools.StripSymbols(mInput.value);
		mInput.selected = false;
		
		Debug.Log("OnSubmit: " + text);
		UpdateValues(mInput.value);
	}

	void UpdateValues(string text)
	{

		if (string.IsNullOrEmpty(text))
		{
			Singleton.GetInstance().numberLapsMP = 1;
			numberLaps = 1;
			mInput.value = "1";
		}
		else
		{
			// Accepts exactly one digit from 1 to 9: "5" is kept, while "10", "0" and "a" become
			// 1.
			string pattern = "^[1-9]$";
			
			Regex regex = new Regex(pattern);
			Match match = regex.Match(text);
			
			if (!match.Success)
			{
				Singleton.GetInstance().numberLapsMP = 1;
				numberLaps = 1;
				mInput.value = "1";
			}
			else
			{
				Singleton.GetInstance().numberLapsMP = int.Parse(mInput.value);
				numberLaps = int.Parse(mInput.value);
				
				if (numberLaps <= 0)
				{
					Singleton.GetInstance().numberLapsMP = 1;
					numberLaps = 1;
					mInput.value = "1";
				}
			}
		}
		// Saved in every branch, so a fallback of 1 is stored as well.
		PlayerPrefs.SetInt("numberLaps",numberLaps);
	}
}
