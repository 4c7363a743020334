/*
 * Carousel over four improvement categories (motor, turbo, wheels, control). Each category shows
 * the next purchasable tier of that kart part from the InAppShop singleton. The arrows move index,
 * skipping categories that are already at their top tier. ShowImprovement redirects index once
 * more before drawing, and UpdateScreen publishes it as improveChosen for BotonBuyImprove.
 * BotonBuyImprove calls UpdateScreenAfterImprovent after each purchase.
 */
using UnityEngine;

public class LogicSelectImprove : MonoBehaviour {

	public UILabel numberGold;
	public UISprite improveSprite;
	public UILabel descriptionLbl;
	
	public UIImageButton leftButton;
	public UIImageButton rightButton;

	/// <summary>
	/// BotonBuyImprove reads this to know which category to buy. It is written only in
	/// UpdateScreen.
	/// </summary>
	[HideInInspector]
	public int improveChosen;

	public const int NUMBER_IMPROVEMENTS_CLASES = 4;

	private int index = 0;
	/// <summary>
	/// Sprite name drawn for a category whose top tier is already owned.
	/// </summary>
	public const string nothingToImproveName = "NothingToImprove";

	// Use this for initialization
	void Start () {
		ShowImprovement();
		UpdateScreen();
	}

	/// <summary>
	/// Skipping works by recursion. From 3 with wheels at Pro, index drops to 2, so the method
	/// calls itself and goes to 1. If turbo is also GT, it calls itself again and goes to 0. Each
	/// level that returns draws the screen again at the final index.
	/// </summary>
	public void GoToLeft()
	{
		if(index > 0)
		{
			index--;
			
			// Only wheels (2) and turbo (1) are skipped here. A finished motor at 0 is handled by
			// ShowImprovement instead.
			if(index == 2 && Singletone<InAppShop>.instance.purchasedWheelType == InAppShop.WheelType.Pro)
			{
				//Nunca podré llegar a esta categoria. La dejo neutral y me voy a la otra.
				GoToLeft();
			}
			else if(index == 1 && Singletone<InAppShop>.instance.purchasedTurboType == InAppShop.TurboType.GT)
			{
				//Nunca podré llegar a esta categoria. La dejo neutral y me voy a la otra.
				GoToLeft();
			}
			ShowImprovement();
			UpdateScreen();
		}
	}

	/// <summary>
	/// Mirrors GoToLeft. From 0 with turbo at GT, index goes to 1 and recurses to 2. If wheels are
	/// at Pro, it goes on to 3. A finished control at 3 is caught by ShowImprovement, which moves
	/// it back to 2.
	/// </summary>
	public void GoToRight()
	{
		if(index < NUMBER_IMPROVEMENTS_CLASES-1)
		{
			index++;
			if(index == 2 && Singletone<InAppShop>.instance.purchasedWheelType == InAppShop.WheelType.Pro)
			{
				//Nunca podré llegar a esta categoria. La dejo neutral y me voy a la otra.
				GoToRight();
			}
			else if(index == 1 && Singletone<InAppShop>.instance.purchasedTurboType == InAppShop.TurboType.GT)
			{
				//Nunca podré llegar a esta categoria. La dejo neutral y me voy a la otra.
				GoToRight();
			}
			ShowImprovement();
			UpdateScreen();
		}
	}

	/// <summary>
	/// Called after a purchase so the same category shows its new tier, or moves off it if that
	/// tier was the top.
	/// </summary>
	public void UpdateScreenAfterImprovent()
	{
		ShowImprovement();
		UpdateScreen();
	}

	/// <summary>
	/// Redirects the index away from a finished line before drawing it, e.g. a finished motor at 0
	/// steps right past a finished turbo and wheels line as the right arrow does.
	/// </summary>
	private void ShowImprovement()
	{
		// GoToRight draws the new category itself. When it returns, the switch below draws that
		// category again with the moved index.
		if(index == 0 && Singletone<InAppShop>.instance.purchasedMotorType == InAppShop.MotorType.Titanium)
		{
			//Retrasamos el motor en el menú. Siempre despues de titanium viene lo mismo. YAs ta gastao.
			GoToRight();
		}
		else if(index == 1 && Singletone<InAppShop>.instance.purchasedTurboType == InAppShop.TurboType.GT)
		{
			// This and the redirects below are a single step with no recheck, so the line they
			// land on can also be finished and is then shown with its none entry.
			index = 2;
		}
		else if(index == 2 && Singletone<InAppShop>.instance.purchasedWheelType == InAppShop.WheelType.Pro)
		{
			index = 1;
		}
		else if(index == 3 && Singletone<InAppShop>.instance.purchasedControlType == InAppShop.ControlType.Pro)
		{
			index = 2;
		}


		// The switch runs on index after any redirect. Values outside 0 to 3 draw nothing.
		switch(index)
		{
		case 0:
			ShowMotor();
			break;
		case 1:
			ShowTurbo();
			break;
		case 2:
			ShowWheels();
			break;
		case 3:
			ShowControl();
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Each tier shows the entry for the next purchase: None shows ImprovementMotor[0], Aluminium
	/// [1], Carbon [2]. The arrays therefore need at least three entries. The three sibling methods
	/// below follow the same mapping for their own arrays.
	/// </summary>
	private void ShowMotor()
	{
		switch(Singletone<InAppShop>.instance.purchasedMotorType)
		{
		case InAppShop.MotorType.None:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementMotor[0].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementMotor[0].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementMotor[0].name;
			break;
		case InAppShop.MotorType.Aluminium:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementMotor[1].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementMotor[1].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementMotor[1].name;
			break;
		case InAppShop.MotorType.Carbon:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementMotor[2].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementMotor[2].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementMotor[2].name;
			break;
		// At the top tier the price is shown as 0 with the placeholder sprite.
		case InAppShop.MotorType.Titanium:
			improveSprite.spriteName = nothingToImproveName;
			numberGold.text = "x 0";
			descriptionLbl.text = "Motor None";
			break;
		}
		// Marks the sprite changed so the new sprite name is picked up.
		improveSprite.MarkAsChangedLite();
	}

	private void ShowTurbo()
	{
		switch(Singletone<InAppShop>.instance.purchasedTurboType)
		{
		case InAppShop.TurboType.None:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementTurbo[0].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementTurbo[0].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementTurbo[0].name;

			break;
		case InAppShop.TurboType.Basic:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementTurbo[1].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementTurbo[1].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementTurbo[1].name;
			break;
		case InAppShop.TurboType.Aluminium:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementTurbo[2].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementTurbo[2].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementTurbo[2].name;
			break;
		case InAppShop.TurboType.GT:
			improveSprite.spriteName = nothingToImproveName;
			numberGold.text = "x 0";
			descriptionLbl.text = "Turbo None";
			break;
		}
		
		improveSprite.MarkAsChangedLite();
	}

	private void ShowWheels()
	{
		switch(Singletone<InAppShop>.instance.purchasedWheelType)
		{
		case InAppShop.WheelType.None:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementWheels[0].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementWheels[0].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementWheels[0].name;
			break;
		case InAppShop.WheelType.Crazy:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementWheels[1].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementWheels[1].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementWheels[1].name;
			break;
		case InAppShop.WheelType.Slips:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementWheels[2].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementWheels[2].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementWheels[2].name;
			break;
		case InAppShop.WheelType.Pro:
			improveSprite.spriteName = nothingToImproveName;
			numberGold.text = "x 0";
			descriptionLbl.text = "Wheels None";
			break;
		}
		
		improveSprite.MarkAsChangedLite();
	}

	private void ShowControl()
	{
		switch(Singletone<InAppShop>.instance.purchasedControlType)
		{
		case InAppShop.ControlType.None:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementControl[0].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementControl[0].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementControl[0].name;
			break;
		case InAppShop.ControlType.Basic:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementControl[1].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementControl[1].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementControl[1].name;
			break;
		case InAppShop.ControlType.Medium:
			improveSprite.spriteName = Singletone<InAppShop>.instance.ImprovementControl[2].iconName;
			numberGold.text = "x " +Singletone<InAppShop>.instance.ImprovementControl[2].price;
			descriptionLbl.text = Singletone<InAppShop>.instance.ImprovementControl[2].name;
			break;
		case InAppShop.ControlType.Pro:
			improveSprite.spriteName = nothingToImproveName;
			numberGold.text = "x 0";
			descriptionLbl.text = "Control None";
			break;
		}
		
		improveSprite.MarkAsChangedLite();
	}
	
	/// <summary>
	/// With 4 categories, index 0 hides the left arrow and index 3 hides the right. Other values
	/// show both arrows, and an arrow is activated only if it is hidden.
	/// </summary>
	private void UpdateScreen()
	{
		improveChosen = index;
		
		if(index <= 0)
		{
			leftButton.gameObject.SetActive(false);
		}
		else
		{
			if(!leftButton.gameObject.activeSelf)
				leftButton.gameObject.SetActive(true);
		}
		
		if(index >= (NUMBER_IMPROVEMENTS_CLASES-1))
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
