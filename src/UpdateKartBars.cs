/*
 * Keeps four UISlider bars showing the stats of the kart in kartChosen, read from its InfoCar
 * component. Each frame, Update compares kartChosen with kartChosenPrev and recomputes the bars
 * when they differ. With no InAppShop instance, or with nothing bought in any of its four upgrade
 * kinds, the bars show the raw InfoCar stats. Otherwise each bar adds the bonuses of the bought
 * tier.
 */
using UnityEngine;

public class UpdateKartBars : MonoBehaviour
{
	public GameObject kartChosen;
	public GameObject kartChosenPrev;

	// Esto es lo personalizado por upgrades y comprase
	public UISlider PBVelocity;
	public UISlider PBAcel;
	public UISlider PBTires;
	public UISlider PBControl;
	
	void Update ()
	{
		if(kartChosen != kartChosenPrev)
		{
			// The null test comes first, so the || short-circuits and the purchase fields are not
			// read when the shop is missing.
			if(Singletone<InAppShop>.instance == null || (Singletone<InAppShop>.instance.purchasedMotorType == InAppShop.MotorType.None && Singletone<InAppShop>.instance.purchasedTurboType == InAppShop.TurboType.None && Singletone<InAppShop>.instance.purchasedWheelType == InAppShop.WheelType.None && Singletone<InAppShop>.instance.purchasedControlType == InAppShop.ControlType.None) )
			{
				PBVelocity.value =	kartChosen.GetComponent<InfoCar>().maxSpeed;
				PBAcel.value =		kartChosen.GetComponent<InfoCar>().accelaration;
				PBTires.value =		kartChosen.GetComponent<InfoCar>().tires;
				PBControl.value =	kartChosen.GetComponent<InfoCar>().control;

				// Recording the kart here stops the recompute on later frames. The upgrade branch
				// below does not set kartChosenPrev, so with any purchase the bars are recomputed
				// every frame.
				kartChosenPrev = kartChosen;
			}
			else if(Singletone<InAppShop>.instance != null)
			{
				// Tiers stack: each higher tier adds its own entry plus all lower ones, so Carbon
				// adds ImprovementMotor[0] and [1]. Each entry is divided by 300; for example,
				// values 30 and 60 give 0.1 + 0.2 = 0.3 over maxSpeed.
				switch(Singletone<InAppShop>.instance.purchasedMotorType)
				{
					case InAppShop.MotorType.Aluminium:
						PBVelocity.value =	kartChosen.GetComponent<InfoCar>().maxSpeed + (Singletone<InAppShop>.instance.ImprovementMotor[0].value/300f);
						break;
					case InAppShop.MotorType.Carbon:
						PBVelocity.value =	kartChosen.GetComponent<InfoCar>().maxSpeed + (Singletone<InAppShop>.instance.ImprovementMotor[0].value/300f) + (Singletone<InAppShop>.instance.ImprovementMotor[1].value/300f);
						break;
					case InAppShop.MotorType.Titanium:
						PBVelocity.value =	kartChosen.GetComponent<InfoCar>().maxSpeed + (Singletone<InAppShop>.instance.ImprovementMotor[0].value/300f) + (Singletone<InAppShop>.instance.ImprovementMotor[1].value/300f) + (Singletone<InAppShop>.instance.ImprovementMotor[2].value/300f);
						break;
					// A MotorType outside the listed cases leaves PBVelocity at its previous
					// value.
					case InAppShop.MotorType.None:
						PBVelocity.value =	kartChosen.GetComponent<InfoCar>().maxSpeed;
						break;
				}

				// Turbo entries are scaled by 0.01, so a Basic turbo with
				// ImprovementTurbo[0].value 20 adds 0.2 to accelaration.
				switch(Singletone<InAppShop>.instance.purchasedTurboType)
				{
					case InAppShop.TurboType.Basic:
						PBAcel.value =	kartChosen.GetComponent<InfoCar>().accelaration + (Singletone<InAppShop>.instance.ImprovementTurbo[0].value*0.01f);
						break;
					case InAppShop.TurboType.Aluminium:
						PBAcel.value =	kartChosen.GetComponent<InfoCar>().accelaration + (Singletone<InAppShop>.instance.ImprovementTurbo[0].value*0.01f) + (Singletone<InAppShop>.instance.ImprovementTurbo[1].value*0.01f);
						break;
					case InAppShop.TurboType.GT:
						PBAcel.value =	kartChosen.GetComponent<InfoCar>().accelaration + (Singletone<InAppShop>.instance.ImprovementTurbo[0].value*0.01f) + (Singletone<InAppShop>.instance.ImprovementTurbo[1].value*0.01f) + (Singletone<InAppShop>.instance.ImprovementTurbo[2].value*0.01f);
						break;
					case InAppShop.TurboType.None:
						PBAcel.value =	kartChosen.GetComponent<InfoCar>().accelaration;
						break;
				}	

				// Wheel entries are divided by 130; Slips with values 13 and 26 adds 0.1 + 0.2 =
				// 0.3 to tires.
				switch(Singletone<InAppShop>.instance.purchasedWheelType)
				{
					case InAppShop.WheelType.Crazy:
						PBTires.value =	kartChosen.GetComponent<InfoCar>().tires + (Singletone<InAppShop>.instance.ImprovementWheels[0].value/130f);
						break;
					case InAppShop.WheelType.Slips:
						PBTires.value =	kartChosen.GetComponent<InfoCar>().tires + (Singletone<InAppShop>.instance.ImprovementWheels[0].value/130f) + (Singletone<InAppShop>.instance.ImprovementWheels[1].value/130f);
						break;
					case InAppShop.WheelType.Pro:
						PBTires.value =	kartChosen.GetComponent<InfoCar>().tires + (Singletone<InAppShop>.instance.ImprovementWheels[0].value/130f) + (Singletone<InAppShop>.instance.ImprovementWheels[1].value/130f) + (Singletone<InAppShop>.instance.ImprovementWheels[2].value/130f);
						break;
					case InAppShop.WheelType.None:
						PBTires.value =	kartChosen.GetComponent<InfoCar>().tires;
						break;
				}	

				// Control entries are divided by 30; Pro with values 3, 3 and 6 adds 0.1 + 0.1 +
				// 0.2 = 0.4 to control.
				switch(Singletone<InAppShop>.instance.purchasedControlType)
				{
					case InAppShop.ControlType.Basic:
						PBControl.value =	kartChosen.GetComponent<InfoCar>().control + (Singletone<InAppShop>.instance.ImprovementControl[0].value/30f);
						break;
					case InAppShop.ControlType.Medium:
						PBControl.value =	kartChosen.GetComponent<InfoCar>().control + (Singletone<InAppShop>.instance.ImprovementControl[0].value/30f) + (Singletone<InAppShop>.instance.ImprovementControl[1].value/30f);
						break;
					case InAppShop.ControlType.Pro:
						PBControl.value =	kartChosen.GetComponent<InfoCar>().control + (Singletone<InAppShop>.instance.ImprovementControl[0].value/30f) + (Singletone<InAppShop>.instance.ImprovementControl[1].value/30f) + (Singletone<InAppShop>.instance.ImprovementControl[2].value/30f);
						break;
					case InAppShop.ControlType.None:
						PBControl.value =	kartChosen.GetComponent<InfoCar>().control;
						break;
				}	
			}
		}
	}
}
