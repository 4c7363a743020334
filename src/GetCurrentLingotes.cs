/*
 * Shows the shop's gold balance as "x N" on this label, set once in Start and then refreshed once
 * a second.
 */
using UnityEngine;

public class GetCurrentLingotes : MonoBehaviour {

	private UILabel currentLingotesLbl;

	// Use this for initialization
	void Start () {
		currentLingotesLbl = GetComponent<UILabel>();
		currentLingotesLbl.text = "x " + Singletone<InAppShop>.instance.goldCurrency;

		// Polling every second, after a one-second delay, picks up changes made elsewhere, such as
		// purchases, without any callback.
		InvokeRepeating("UpdateGoldLabel",1,1);
	}	

	void UpdateGoldLabel()
	{
		currentLingotesLbl.text = "x " + Singletone<InAppShop>.instance.goldCurrency;
	}
}
