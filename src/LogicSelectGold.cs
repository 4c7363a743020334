/*
 * Carousel over the shop's GoldBuyUnits packs. index is the selected pack, the two labels show its
 * amount and price, and UpdateScreen copies index into goldChosen for BotonBuy and hides whichever
 * arrow would move past an end.
 */
using UnityEngine;

public class LogicSelectGold : MonoBehaviour {
	
	public UILabel numberGold;
	public UILabel priceGold;
	
	public UIImageButton leftButton;
	public UIImageButton rightButton;
	
	public int goldChosen;
	
	/// <summary>
	/// Always kept between 0 and GoldBuyUnits.Length - 1; the bound checks in GoToLeft and
	/// GoToRight hold that.
	/// </summary>
	private int index = 0;
	
	// Use this for initialization
	void Start () {
		numberGold.text = "x " + Singletone<InAppShop>.instance.GoldBuyUnits[index].cantidad;
		priceGold.text = "¬ " + Singletone<InAppShop>.instance.GoldBuyUnits[index].precio;
		
		UpdateScreen();
	}
	
	public void GoToLeft()
	{
		if(index > 0)
		{
			index--;
			numberGold.text = "x " + Singletone<InAppShop>.instance.GoldBuyUnits[index].cantidad;
			priceGold.text = "¬ " + Singletone<InAppShop>.instance.GoldBuyUnits[index].precio;
			
			UpdateScreen();
		}
	}
	
	public void GoToRight()
	{
		if(index < Singletone<InAppShop>.instance.GoldBuyUnits.Length-1)
		{
			index++;
			numberGold.text = "x " + Singletone<InAppShop>.instance.GoldBuyUnits[index].cantidad;
			priceGold.text = "¬ " + Singletone<InAppShop>.instance.GoldBuyUnits[index].precio;
			
			UpdateScreen();
		}
	}
	
	/// <summary>
	/// With 5 packs, index 0 hides the left arrow and index 4 hides the right. A single pack hides
	/// both.
	/// </summary>
	private void UpdateScreen()
	{
		goldChosen = index;
		
		if(index <= 0)
		{
			leftButton.gameObject.SetActive(false);
		}
		else
		{
			if(!leftButton.gameObject.activeSelf)
				leftButton.gameObject.SetActive(true);
		}
		
		if(index >= (Singletone<InAppShop>.instance.GoldBuyUnits.Length-1))
		{
			rightButton.gameObject.SetActive(false);
		}
		else
		{
			if(!rightButton.gameObject.activeSelf)
				rightButton.gameObject.SetActive(true);
		}
	}
}
