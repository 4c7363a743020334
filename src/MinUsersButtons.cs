/*
 * One of a group of preset buttons for the minimum player count. Pressing one stores its value in
 * the PhotonManager and PlayerPrefs, then broadcasts SelectionChanged so that only the button with
 * the matching value is shown red.
 */
using UnityEngine;

public class MinUsersButtons : MonoBehaviour
{
	private UIInput MyInput;
	
	public int minNumUsers = 2;
	
	private PhotonManager PhotonMngr;
	private UILabel label;
	
	void Start()
	{
		label = gameObject.GetComponentInChildren<UILabel>();
		PhotonMngr = GameObject.Find("_PhotonMngr").GetComponent<PhotonManager>();
		label.color = (minNumUsers == PhotonMngr.minNumUsers) ? Color.red : Color.white;
	}

	void OnPress(bool isPressed)
	{
		if (enabled && !isPressed)
		{
			PhotonMngr.minNumUsers = minNumUsers;
			PlayerPrefs.SetInt("minimunNumUsers", minNumUsers);
			// Broadcasting from the parent reaches this button too, so it recolours itself along
			// with its siblings.
			transform.parent.BroadcastMessage("SelectionChanged",minNumUsers);
		}
	}
	
	public void SelectionChanged(int _num)
	{
		label.color = (_num == minNumUsers) ? Color.red : Color.white;
	}
}
