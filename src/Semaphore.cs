/*
 * Runs the start-of-race lights from the level's countdown. Update floors the countdown to whole
 * seconds, lights red1 at 2 and red2 at 3, switches to green at 4, and at 5 hides everything,
 * spends one unit of gas and turns itself off. Start picks StartLevelMP or StartLevel based on
 * Singleton.isMultiplayer, and Update reads the same flag, so the flag must not change during a
 * race. Flags for each second make every step fire once, even though one second spans many frames.
 */
using UnityEngine;

public class Semaphore : MonoBehaviour {


	StartLevel startLevel;
	StartLevelMP startLevelMP;
	
	public UISprite bg;
	public UISprite red1;
	public UISprite red2;
	public UISprite green;
	
	public AudioClip redFX;
	public AudioClip greenFX;

	/// <summary>
	/// One flag per second. Awake, ActivateSemaphore and DeactivateSemaphore clear them so that a
	/// reactivated semaphore can run the sequence again.
	/// </summary>
	private bool seg2Ejecutado = false;
	private bool seg3Ejecutado = false;
	private bool seg4Ejecutado = false;
	private bool seg5Ejecutado = false;
	
	private SoundManager SoundMngrScript;
	
	public bool isSemaforeActive = true;
	
	// player kart
	GameObject playerKart;

	// Use this for initialization
	void Start () {
		// recogemos los datos del Jugador
		if (Singleton.isMultiplayer) {
			startLevelMP = GameObject.Find("Start").GetComponent<StartLevelMP>();
			playerKart = startLevelMP.PlayerCar;
		}
		else {
			startLevel = GameObject.Find("Start").GetComponent<StartLevel>();
			playerKart = startLevel.PlayerCar;
		}

		if (Singleton.isMultiplayer && !startLevelMP) {
			Debug.LogError("Semaphore: No encuentro en script de StartLevelMP en la escena.");
		}
		else if (!Singleton.isMultiplayer && !startLevel) {
			Debug.LogError("Semaphore: No encuentro en script de StartLevel en la escena.");
		}
		SoundMngrScript = GameObject.Find("SoundMngr").GetComponent<SoundManager>();

	}
	
	public void DeactivateSemaphore()
	{
		seg2Ejecutado = false;
		seg3Ejecutado = false;
		seg4Ejecutado = false;
		seg5Ejecutado = false;
		isSemaforeActive = false;
		bg.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides every light first, so a rerun starts from the empty background.
	/// </summary>
	public void ActivateSemaphore()
	{
		seg2Ejecutado = false;
		seg3Ejecutado = false;
		seg4Ejecutado = false;
		seg5Ejecutado = false;
		bg.gameObject.SetActive (false);
		red1.gameObject.SetActive (false);
		red2.gameObject.SetActive (false);
		green.gameObject.SetActive (false);
		
		isSemaforeActive = true;
		bg.gameObject.SetActive(true);
	}
	
	void Awake()
	{
		seg2Ejecutado = false;
		seg3Ejecutado = false;
		seg4Ejecutado = false;
		seg5Ejecutado = false;
		
		if (isSemaforeActive)
		{
			bg.gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Setting isSemaforeActive to false from outside is enough. On the next frame,
		// DeactivateSemaphore hides the background once.
		if (isSemaforeActive == false)
		{
			if (bg.gameObject.activeSelf == true)
			{
				DeactivateSemaphore();
			}
			
			return;
		}
		
		// Calcular los segundos del contador enterizos como hace el script de countdown
		int seg = 0;
		if (Singleton.isMultiplayer) {
			seg = (int)Mathf.Floor(startLevelMP.countdown);
		}
		else {
			seg = (int)Mathf.Floor(startLevel.countdown);
		}
		
		float volumeFX = 0;
		if (Singleton.GetInstance() != null) {
			volumeFX = Singleton.GetInstance().volumeFX;
			// A nonzero volume is raised by 0.3 and capped at 1, so 0.5 becomes 0.8 and 0.9
			// becomes 1. A volume of zero stays silent.
			if (volumeFX > 0) {
				volumeFX += 0.3f;
				volumeFX = Mathf.Clamp01 (volumeFX);
			}
		}
		
		switch(seg)
		{
		case 2:
			if (!seg2Ejecutado) {
				red1.gameObject.SetActive(true);
				seg2Ejecutado = true;
				// Reproducir la pista de sonido
				SoundMngrScript.ForcePlay(redFX, Camera.main.transform, volumeFX, 1f);
			}
			break;
		case 3:
			if (!seg3Ejecutado) {
				red2.gameObject.SetActive(true);
				seg3Ejecutado = true;
				// Reproducir la pista de sonido
				SoundMngrScript.ForcePlay(redFX, Camera.main.transform, volumeFX, 1f);
			}
			break;
		case 4:
			if (!seg4Ejecutado) {
				red1.gameObject.SetActive(false);
				red2.gameObject.SetActive(false);
				green.gameObject.SetActive(true);
				seg4Ejecutado = true;
				// Reproducir la pista de sonido
				SoundMngrScript.ForcePlay(greenFX, Camera.main.transform, volumeFX, 1f);
			}
			break;
		case 5:
			if (!seg5Ejecutado) {
				bg.gameObject.SetActive(false);
				red1.gameObject.SetActive(false);
				red2.gameObject.SetActive(false);
				green.gameObject.SetActive(false);
				seg5Ejecutado = true;
				
				// Sustraemos gasolina a la reserva de gasolina comenzar carrera
				if (Singletone<InAppShop>.instance != null) {
					Singletone<InAppShop>.instance.SustractGasTank();
					Singletone<InAppShop>.instance.SaveToCloud();
				}
				
				DeactivateSemaphore ();
			}
			break;
			
		default:
			break;
		}
	}
}
