using UnityEngine;

/// <summary>
/// Shows spectator camera n when the followed car reaches trigger n, only once the player has
/// arrived and the car to follow is set.
/// </summary>
public class CamerasEndManager : MonoBehaviour {

	private GameObject[] Cameras;
	private int numTrigger = -1;	
	public bool isEndRace = false;
	public bool isPlayerArrived = false;
	
	char[] comun = {'C','a','m','e','r','a'};
	private AudioListener[] CamAudioListeners;
	private SmoothLookAt[] LookAtScripts;
	private GameObject carToFollow;
	
	//Inserto este contador para quitar el "slop" de movimiento una vez que la camara y el otro coche han estabilizado sus movimientos despues de la llegaa del jugador.
	private float internalTimer = 0f;
	private bool FirstTime = false;
	
	//camara principal
	private Camera MainCamera;
	
	// Use this for initialization
	void Start () {
	  Camera[] cams = GetComponentsInChildren<Camera>();
	  Cameras = new GameObject[cams.Length]; //el array Cameras almacenara Las cameras que hay como hijos de este manager
	  foreach(Camera c in cams)
	  {
	    string resto = c.gameObject.name.TrimStart(comun);
        int result = int.Parse(resto);
	    // Children must be named Camera1 to CameraN with no gaps or repeats, otherwise an index
	    // falls out of range or a slot stays null.
	    Cameras[result-1] = c.gameObject;
	  }
	  // Requires a scene object named exactly "Main Camera".
	  MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		
	  //inicializar los handlers de los audiolisteners de cada camara
	  CamAudioListeners = new AudioListener[Cameras.Length];
	  LookAtScripts = new SmoothLookAt[Cameras.Length];
	  for(int i= 0; i < Cameras.Length; i++)
	  {
        CamAudioListeners[i] = Cameras[i].GetComponent<AudioListener>();	
		LookAtScripts[i] = Cameras[i].GetComponent<SmoothLookAt>();
	    Cameras[i].camera.enabled = false;
		CamAudioListeners[i].enabled = false;
	  }
	}
	
	//Funcion utilizada desde el menu principal de pausas y resultados, para hacer que cuando se sale y se vuelve a jugar, las camaras en blanco se deshabilitan otra vez
	public void DisableSpectatorCameras()
	{
		// Must run before replaying, or flags left from the last race would switch cameras
		// straight away.
		isPlayerArrived = false;
		isEndRace = false;
		FirstTime = false;
		internalTimer = 0f;
		numTrigger = -1;
		
		for(int i= 0; i < Cameras.Length; i++)
	  	{
	      Cameras[i].camera.enabled = false;
		  Cameras[i].tag = "Untagged";
		  CamAudioListeners[i].enabled = false;
		  LookAtScripts[i].target = null;
	  	}
		
		MainCamera.enabled = true;
		MainCamera.gameObject.GetComponentInChildren<AudioListener>().enabled = true;
		MainCamera.tag ="MainCamera";
	}
	
	public void PlayerArrived()
	{
		isPlayerArrived = true;
		if(isEndRace && numTrigger >= 0)
		{
			// Delays the cut two seconds after the player arrives; Update performs it once the
			// time has passed.
			internalTimer = Time.time + 2f;
			FirstTime = true;
		}
	}
	
	public void SetCarname(string _name)
	{
		carToFollow = GameObject.Find(_name);
		isEndRace = true;
		for(int i= 0; i < Cameras.Length; i++)
	    {
			LookAtScripts[i].target = carToFollow.transform;
	    }		
		// The car already crossed a trigger before being named, so its camera is shown now.
		if(isPlayerArrived &&  numTrigger >= 0)
		{
			CarDetected(numTrigger);
		}
	}
	
	public void CarDetected(int _numTrigger)
	{
		// Stored even while waiting, so a later PlayerArrived or SetCarname can replay it.
		numTrigger = _numTrigger;
		if(!isEndRace || !isPlayerArrived)
			return;
	    for(int i= 0; i < Cameras.Length; i++)
	    {
			// Exactly one spectator camera gets the MainCamera tag and a listener, keeping a
			// single AudioListener active.
			if(i == _numTrigger)
			{
	          Cameras[i].camera.enabled = true;
			  Cameras[i].tag = "MainCamera";
		      CamAudioListeners[i].enabled = true;
			}else
			{
	          Cameras[i].camera.enabled = false;
			  Cameras[i].tag = "Untagged";
		      CamAudioListeners[i].enabled = false;
			}
	    }
		
		// Guard so the main camera and engine sound are switched off only once.
		if(MainCamera.enabled)
		{
			MainCamera.enabled = false;
			MainCamera.gameObject.GetComponentInChildren<AudioListener>().enabled = false;
			MainCamera.tag ="Untagged";
			//desactivar el sonido del motor de la camara principal porque estamos mostrando otra camara en el juego de la cinematica de final de carrera
			GameObject.Find("SoundMngr").SendMessage("DisableSoundEffects");
		}
			
	}
	
	
	void Update () {
		
		if(!isEndRace || !isPlayerArrived)
			return;
		
		if(Time.time > internalTimer && FirstTime)
		{
		  CarDetected(numTrigger);
		  FirstTime = false;
		}
	}
}
