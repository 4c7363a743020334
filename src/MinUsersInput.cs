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
	/// Applies a typed value once editing ends; an empty field, or one still being typed in, is
	/// skipped so it can be edited.
	/// </summary>
	void Update() 
	{
		if (MyInput.value == string.Empty || MyInput.selected)
		{
			return;
		}
		
		int typed;
		// Text that is not a number, such as a lone minus sign, is not applied.
		if (minNumUsers.ToString() != MyInput.value && int.TryParse(MyInput.value, out typed))
		{
			PhotonMngr.minNumUsers = typed;
			minNumUsers = typed;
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
