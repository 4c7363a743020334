/*
 * Resets all player progress when the button is released. It sets the shop singleton back to
 * starting values (150 gold, 5 gas, no car improvements) and saves them locally, then locks tracks
 * and clears their medals and saves those, and uploads to the cloud last.
 */
using UnityEngine;

public class BorrarDatos : MonoBehaviour {

	void OnPress(bool isPressed)
	{
		if(enabled)
		{
			if (!isPressed)
			{

				// The cloud copy is deleted before anything is reset; SaveToCloud at the end runs
				// only after both local saves.
				Singletone<InAppShop>.instance.DeleteCloud();

				Singletone<InAppShop>.instance.goldCurrency= 150;
				Singletone<InAppShop>.instance.gasTank = 5;
				Singletone<InAppShop>.instance.dateLeftGame = System.DateTime.Now;
				
				//Mejoras coches.
				Singletone<InAppShop>.instance.purchasedMotorType = InAppShop.MotorType.None;
				Singletone<InAppShop>.instance.purchasedTurboType = InAppShop.TurboType.None;
				Singletone<InAppShop>.instance.purchasedWheelType = InAppShop.WheelType.None;
				Singletone<InAppShop>.instance.purchasedControlType = InAppShop.ControlType.None;
				
				
				Singletone<InAppShop>.instance.SaveInAppValues();
				Singletone<InAppShop>.instance.SaveImprovements();

				for (int i=0;i<Singleton.NUM_PISTAS;i++) //desbloqueamos sólo los 3 primeros y borramos medallas.
				{
					// For i = 0, 1 and 2 isLocked is false; from i = 3 up to NUM_PISTAS - 1 it is
					// true. A medalType of -1 is what clears the medal.
					Singleton.GetInstance().trackList[i].isLocked = (i < 3) ? false : true;
					Singleton.GetInstance().trackList[i].medalType = -1;
				}
				Singleton.GetInstance().SalvarTracks();
				Singletone<InAppShop>.instance.SaveToCloud();
			}
		}
	}
}
