/*
 * Holds a car's stats and color textures, and switches the car between four modes by turning
 * components on the same object on or off. SetIA, SetPlayer, SetGarage and SetNone each set the AI
 * driver, player controller, player GUI and one weapon component, then write a status text to
 * ejecutado. DeleteLabel clears that text two seconds later through Invoke.
 */
using UnityEngine;

public class InfoCar : MonoBehaviour {
    // Declare Car Info variables
    public string nameCar;
    /// <summary>
    /// These stat values are only stored here; no method in this class reads them.
    /// </summary>
    public float maxSpeed;
    public float accelaration;
    public float braking;
    public float control;
    public float tires;
    public Texture2D[] colors;
	
	[Comment("Debug", "Variable para debug", "Color.green", 5)]
    public int Comment0;
	public bool showDebugGUI = false;
	
	/// <summary>
	/// Last mode-change message; it is empty once two seconds pass with no further mode change.
	/// </summary>
	private string ejecutado = string.Empty;
	
	
	// Funciones para activar si el coche sera IA, Player, Garage o Ninguno
    public void SetIA()
	{
		// AICarv3, PlayerControllerFinal1 and GUIPlayer must all be on this object; GetComponent
		// returns null otherwise and setting enabled throws.
		this.GetComponent<AICarv3>().enabled = true;
		this.GetComponent<PlayerControllerFinal1>().enabled = false;
		this.GetComponent<GUIPlayer>().enabled = false;
		
		// Only one weapon component is toggled: if KartWeapon exists, KartWeaponMP is left as it
		// is even when both are present.
		if(this.GetComponent<KartWeapon>() != null)
		{
		    this.GetComponent<KartWeapon>().enabled = true;
		}
		else if(this.GetComponent<KartWeaponMP>() != null)
		{
		    this.GetComponent<KartWeaponMP>().enabled = true;
		}
		
		ejecutado = "Infocar: Ejecutado Set IA";
		// Each call drops the pending clear and schedules its own, so a label lasts its two seconds.
		CancelInvoke ("DeleteLabel");
		Invoke ("DeleteLabel", 2f);
    }
	
	public void SetPlayer()
	{
		// The mirror of SetIA: controller and GUI on, AI off; the weapon stays enabled in both
		// driving modes.
		this.GetComponent<AICarv3>().enabled = false;
		this.GetComponent<PlayerControllerFinal1>().enabled = true;
		this.GetComponent<GUIPlayer>().enabled = true;
		
		if(this.GetComponent<KartWeapon>() != null)
		{
		    this.GetComponent<KartWeapon>().enabled = true;
		}
		else if(this.GetComponent<KartWeaponMP>() != null)
		{
		    this.GetComponent<KartWeaponMP>().enabled = true;
		}
		
		ejecutado = "Infocar: Ejecutado Set Player";
		CancelInvoke ("DeleteLabel");
		Invoke ("DeleteLabel", 2f);
    }
	
	public void SetGarage()
	{
		// Garage and None turn off the same components and differ only in the message they write.
		this.GetComponent<AICarv3>().enabled = false;
		this.GetComponent<PlayerControllerFinal1>().enabled = false;
		this.GetComponent<GUIPlayer>().enabled = false;
		
		if(this.GetComponent<KartWeapon>() != null)
		{
		    this.GetComponent<KartWeapon>().enabled = false;
		}
		else if(this.GetComponent<KartWeaponMP>() != null)
		{
		    this.GetComponent<KartWeaponMP>().enabled = false;
		}
		
		ejecutado = "Infocar: Ejecutado Set Garage";
		CancelInvoke ("DeleteLabel");
		Invoke ("DeleteLabel", 2f);
    }
	
	public void SetNone()
	{
		this.GetComponent<AICarv3>().enabled = false;
		this.GetComponent<PlayerControllerFinal1>().enabled = false;
		this.GetComponent<GUIPlayer>().enabled = false;
		
		if(this.GetComponent<KartWeapon>() != null)
		{
		    this.GetComponent<KartWeapon>().enabled = false;
		}
		else if(this.GetComponent<KartWeaponMP>() != null)
		{
		    this.GetComponent<KartWeaponMP>().enabled = false;
		}
		
		ejecutado = "Infocar: Ejecutado Set NONE";
		CancelInvoke ("DeleteLabel");
		Invoke ("DeleteLabel", 2f);
    }
	
	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the timed clear without any compile
	/// error.
	/// </summary>
	private void DeleteLabel()
	{
		ejecutado = string.Empty;
	}
}
