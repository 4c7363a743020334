using UnityEngine;

public class MinUsersInput : MonoBehaviour 
{
	private UIInput MyInput;
	
	public int minNumUsers;
	
	private PhotonManager PhotonMngr;
	void Start() 
	{
		PhotonMngr = GameObject.Find("_PhotonMngr").GetComponent<PhotonManager>();
		MyInput = GetComponent<UIInput>();
		MyInput.value = PhotonMngr.minNumUsers.ToString();
		minNumUsers = PhotonMngr.minNumUsers;
	}

	/// <summary>
	/// Applies typed values as they change; an empty field is skipped so it can be edited.
	/// </summary>
	void Update() 
	{
		if (MyInput.value == string.Empty)
		{
			return;
		}
		
		if (minNumUsers.ToString() != MyInput.value)
		{
			// int.Parse throws on non-numeric text such as "a".
			PhotonMngr.minNumUsers = int.Parse(MyInput.value);
			minNumUsers = int.Parse(MyInput.value);
			// Values of 3 or less become 4, so the minimum is never below 4.
			if (minNumUsers <= 3)
			{
				PhotonMngr.minNumUsers = 4;
				minNumUsers = 4;
				MyInput.value = PhotonMngr.minNumUsers.ToString();
			}
			PlayerPrefs.SetInt("minimunNumUsers", minNumUsers);
		}
	}
}
