/*
 * Holds inspector-set weapon data: sprite names in an NGUI atlas for weapon icons, and prefabs for
 * weapon models, effects and the slingshot with its ball. Start replaces the paint-screen
 * reference with the scene object named DecallPintura.
 */
using UnityEngine;


[System.Serializable]
public class weaponIcons
{
	public string vacio = "MARCO_Icon";
	public string globoFalso = "GloboFalso";
	public string turbo = "NitroNormal";
	public string turboDoble = "NitroSuper";
	public string lataAceite = "Oil";
	public string pintura = "Pintura";
	public string tirachinas = "Tirachinas";
	public string TNT = "TNT";
	public string tornado = "Tornado";
	public string BOOM = "BOOM";
}

[System.Serializable]
public class tirachinasPrefabs 
{
	public GameObject tirachinas;
	public GameObject bola;
}

public class WeaponsManager : MonoBehaviour {
	

	[Comment("Iconos de las Armas",
	         "Son los nombres de los sprites en el atlas de NGUI que se dibujaran en" +
	         "pantalla al coger un arma",
	         "Color.magenta", 7)]

	public int Comment1;

	/// <summary>
	/// Created with its defaults, so the sprite names above apply unless edited in the inspector.
	/// </summary>
	public weaponIcons WeaponIcons = new weaponIcons();

	[Comment("Prefabs de las Armas",
	         "Son los prefabs que apareceran en el coche y que se lanzaran a la pista",
	         "Color.magenta", 7)]

	public int Comment2;

	public GameObject TNTPrefab; 

	public GameObject BOOMExplosion; 
	public GameObject tornadoParticula;

	public GameObject lataAceite; 
	public GameObject botePintura;
	public GameObject PantallaPintura;
	public GameObject turboParticula; 
	public GameObject turboDobleParticula; 

	public GameObject globoFalso; 
	public GameObject globoLluviaCaramelo;  
	public tirachinasPrefabs TirachinasPrefabs = new tirachinasPrefabs();

	void Start(){
		// Looked up by name at start, overwriting any inspector value; it becomes null if no
		// active object has that name.
		PantallaPintura = GameObject.Find("DecallPintura");
	}

}
