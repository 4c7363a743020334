/*
 * Keeps PhotonNetwork.playerName in step with a UIInput, starting from the current name and saving
 * each change to PlayerPrefs under playerName.
 */
using UnityEngine;

public class UserNameInput : MonoBehaviour 
{
	private UIInput MyInput;
	
	public string currentUser = string.Empty;
	
	void Start() 
	{
		MyInput = GetComponent<UIInput>();
		MyInput.value = PhotonNetwork.playerName;
		currentUser = MyInput.value;
	}

	void Update() 
	{
		if (currentUser != MyInput.value)
		{
			PhotonNetwork.playerName = MyInput.value;
			currentUser = MyInput.value;
			PlayerPrefs.SetString("playerName", currentUser);
		}
	}
}
