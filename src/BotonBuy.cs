/*
 * Buy button for gold packs. Awake starts billing if needed, and Start finds the LogicSelectGold
 * object, whose goldChosen index picks which product is bought on release. The two public message
 * methods show a result label that hides itself after five seconds.
 */
using UnityEngine;
using System.Collections;

public class BotonBuy : MonoBehaviour {

	private LogicSelectGold logic;
	public GameObject buyedMsg;


	void Awake ()
	{
		if(!KartBillingManager.isInited)
		{
			KartBillingManager.init();
		}
	}

	// Use this for initialization
	void Start () {
		logic = GameObject.Find("LogicSelectGold").GetComponent<LogicSelectGold>();
		if(logic == null)
		{
			Debug.LogError("No se ha encontrado logicSelectKart en la pantalla de SelectKart");
		}	
	}

	/// <summary>
	/// NGUI calls OnPress with true on press and false on release, so the purchase happens on
	/// release. If billing is not initialised, nothing happens.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if(enabled)
		{
			if (!isPressed)
			{
				if (KartBillingManager.isInited)
				{
					// goldChosen is the carousel index, 0 to 4, each mapped to one product id. An
					// index outside that range buys nothing.
					switch(logic.goldChosen)
					{
					case 0:
						KartBillingManager.purchase("150_gold_coins");
						break;
					case 1:
						KartBillingManager.purchase("300_gold_coins");
						break;
					case 2:
						KartBillingManager.purchase("500_gold_coins");
						break;
					case 3:
						KartBillingManager.purchase("1000_gold_coins");
						break;
					case 4:
						KartBillingManager.purchase("3000_gold_coins");
						break;
					}
				}
			}
		}
	}

	public void ShowBuyedMessage()
	{
		buyedMsg.SetActive(true);
		buyedMsg.GetComponent<UILabel>().text = "Gold purchased.";
		StartCoroutine(HideMessage());
	}

	public void ShowBuyFailedMessage()
	{
		buyedMsg.SetActive(true);
		buyedMsg.GetComponent<UILabel>().text = "No purchase made.";
		StartCoroutine(HideMessage());
	}

	/// <summary>
	/// Each call hides the label five seconds after it started, whatever text the label holds by
	/// then.
	/// </summary>
	IEnumerator HideMessage()
	{
		yield return new WaitForSeconds(5);
		buyedMsg.SetActive(false);
	}
}
