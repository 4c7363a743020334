/*
 * Buys the next tier of one kart improvement with in-game gold on release. It reads the category
 * from LogicSelectImprove.improveChosen and the current tier and prices from the InAppShop
 * singleton. On success it deducts the gold, saves locally and to the cloud, and has the logic
 * redraw. It then shows a result message for five seconds.
 */
using UnityEngine;
using System.Collections;

public class BotonBuyImprove : MonoBehaviour {

	private LogicSelectImprove logic;
	public GameObject buyedMsg;
	public GameObject shopPanel;
	/// <summary>
	/// The two flags are cleared at the start of every press. At most one is set per press, and
	/// together they choose the message.
	/// </summary>
	private bool notEnoughtGold = false;
	private bool nothingToImprove = false;


	// Use this for initialization
	void Start () {
		logic = GameObject.Find("LogicSelectImprove").GetComponent<LogicSelectImprove>();
		if(logic == null)
		{
			Debug.LogError("No se ha encontrado logicSelectKart en la pantalla de SelectKart");
		}	
		if(buyedMsg == null)
		{
			Debug.LogError("No se ha encontrado en disparador de mesajes de compra.");
		}
	}

	void OnPress(bool isPressed)
	{
		if(enabled)
		{
			if (!isPressed)
			{
				notEnoughtGold = false;
				nothingToImprove = false;
				// Categories: 0 motor, 1 turbo, 2 wheels, 3 control. Each category has three paid
				// steps and a top tier.
				switch(logic.improveChosen)
				{
				case 0:
					// The price of the next tier sits at the array slot that matches the current
					// tier's position: None uses [0], the second tier [1], and the third [2]. For
					// example, a motor at Aluminium checks ImprovementMotor[1] and becomes Carbon.
					switch(Singletone<InAppShop>.instance.purchasedMotorType)
					{
					case InAppShop.MotorType.None:
						// This is a strict less-than, so gold equal to the price is enough and
						// leaves 0. For example, with 200 gold and a price of 150, the balance
						// drops to 50.
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementMotor[0].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedMotorType = InAppShop.MotorType.Aluminium;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementMotor[0].price;
						}
						break;
					case InAppShop.MotorType.Aluminium:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementMotor[1].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedMotorType = InAppShop.MotorType.Carbon;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementMotor[1].price;						
						}
						break;
					case InAppShop.MotorType.Carbon:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementMotor[2].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedMotorType = InAppShop.MotorType.Titanium;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementMotor[2].price;
						}
						break;
					// The top tier has no further purchase and no gold is taken.
					case InAppShop.MotorType.Titanium:
						nothingToImprove = true;
						break;
					}
					break;
				// Turbo follows the same pattern: None, Basic, Aluminium, then GT at the top.
				case 1:
					switch(Singletone<InAppShop>.instance.purchasedTurboType)
					{
					case InAppShop.TurboType.None:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementTurbo[0].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedTurboType = InAppShop.TurboType.Basic;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementTurbo[0].price;
						}
						break;
					case InAppShop.TurboType.Basic:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementTurbo[1].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedTurboType = InAppShop.TurboType.Aluminium;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementTurbo[1].price;						
						}
						break;
					case InAppShop.TurboType.Aluminium:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementTurbo[2].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedTurboType = InAppShop.TurboType.GT;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementTurbo[2].price;
						}
						break;
					case InAppShop.TurboType.GT:
						nothingToImprove = true;
						break;
					}
					break;
				// Wheels go None, Crazy, Slips, then Pro at the top.
				case 2:
					switch(Singletone<InAppShop>.instance.purchasedWheelType)
					{
					case InAppShop.WheelType.None:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementWheels[0].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedWheelType = InAppShop.WheelType.Crazy;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementWheels[0].price;
						}
						break;
					case InAppShop.WheelType.Crazy:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementWheels[1].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedWheelType = InAppShop.WheelType.Slips;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementWheels[1].price;						
						}
						break;
					case InAppShop.WheelType.Slips:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementWheels[2].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedWheelType = InAppShop.WheelType.Pro;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementWheels[2].price;
						}
						break;
					case InAppShop.WheelType.Pro:
						nothingToImprove = true;
						break;
					}
					break;
				// Control goes None, Basic, Medium, then Pro at the top.
				case 3:
					switch(Singletone<InAppShop>.instance.purchasedControlType)
					{
					case InAppShop.ControlType.None:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementControl[0].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedControlType = InAppShop.ControlType.Basic;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementControl[0].price;
						}
						break;
					case InAppShop.ControlType.Basic:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementControl[1].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedControlType = InAppShop.ControlType.Medium;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementControl[1].price;						
						}
						break;
					case InAppShop.ControlType.Medium:
						if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementControl[2].price)
						{
							notEnoughtGold = true;
						}
						else
						{
							Singletone<InAppShop>.instance.purchasedControlType = InAppShop.ControlType.Pro;
							Singletone<InAppShop>.instance.goldCurrency -= Singletone<InAppShop>.instance.ImprovementControl[2].price;
						}
						break;
					case InAppShop.ControlType.Pro:
						nothingToImprove = true;
						break;
					}
					break;
				}

				// The message object is shown on every outcome. Only its text differs.
				buyedMsg.SetActive(true);
				if(!notEnoughtGold && !nothingToImprove)
				{
					// Saves happen only when gold actually changed, and the in-app values and
					// improvements are saved before the cloud upload.
					Singletone<InAppShop>.instance.SaveInAppValues();
					Singletone<InAppShop>.instance.SaveImprovements();
					Singletone<InAppShop>.instance.SaveToCloud();
					buyedMsg.GetComponent<UILabel>().text = "kart improved.";
					// Refreshing through the logic shows the next tier's price, or moves off a
					// category that is now finished.
					logic.UpdateScreenAfterImprovent();
					StartCoroutine(HideMessage());
				}
				else if(notEnoughtGold)
				{
					// Opens the shop panel next to the message so the player can buy gold.
					buyedMsg.GetComponent<UILabel>().text = "Not enought Gold.";
					//mostramos la tienda
					shopPanel.SetActive(true);
				}
				else if(nothingToImprove)
				{
					buyedMsg.GetComponent<UILabel>().text = "Nothing to improve.";
				}
				// A success has already started a timer above, so it runs two hide timers.
				StartCoroutine(HideMessage());
			}
		}
	}

	IEnumerator HideMessage()
	{
		yield return new WaitForSeconds(5);
		buyedMsg.SetActive(false);
	}

}
