/*
 * Keeps one game-wide object that holds settings, the current race selection and per-track
 * records, and moves them to and from PlayerPrefs. Other code reaches it through GetInstance,
 * which finds the scene's component once and caches it. Awake keeps its GameObject alive across
 * scene loads. Start allocates the track and score tables, reads the saved preferences, loads both
 * local score tables, then loads the track states and writes them straight back. After a race the
 * caller sets currentTrack, currentTime, currentScore, currentPosition and playerName, then calls
 * gestionLocalScoresChampion or gestionLocalScoresQuick, which insert the result into that track's
 * five-entry ranking and save the whole table.
 */
using UnityEngine; 
using System.Diagnostics;

public class Singleton : MonoBehaviour
{

	public const int SCENE_MENU = 1;
	public const int SCENE_SELECT_TRACK_QUICK = 2;
	public const int SCENE_SELECT_TRACK_CHAMPION = 3;
	public const int SCENE_SELECT_KARTS = 4;
	public const int SCENE_SELECT_CHARACTERS = 5;
	public const int SCENE_OPTIONS = 6;
	public const int SCENE_SCORES = 7;
	public const int SCENE_IN_APP = 8;
	public const int SCENE_IMPROVEMENTS = 9;
	public const int SCENE_MENU_MULTIPLAYER = 10;

	/// <summary>
	/// When true, the load, save and ranking methods log every key and value they touch through
	/// Debug.Log.
	/// </summary>
	public bool showDebug=false;

	/// <summary>
	/// One entry of a per-track ranking. Time is the sort key, and lower is better. Position is a
	/// float because it is read and written with GetFloat and SetFloat.
	/// </summary>
	public class ScoreUnit
	{
		public float score;
		public string name;
		public float time;
		public float position;
	}

	/// <summary>
	/// Saved state of one track in trackList. A load with no saved keys gives isLocked true,
	/// medalType -1, bestTime float.MaxValue and bestPosition -1.
	/// </summary>
	public class TrackUnit
	{
		public bool isLocked;
		public int medalType;
		public float bestTime;
		public int bestPosition;
	}
	#region //////// Claves ////////

	public const string sunny = "ClimaSol";
	public const string raining = "ClimaLluvia";
	// medal names
	public const string medalGold = "MedallaOro";
	public const string medalPlate = "MedallaPlata";
	public const string medalBronze = "MedallaBronce";
	public const string medalUnknown = "MedallaIncognita";
	public const string keySkins = "SKIN_";


	#endregion

	#region //////// Variables para Google Play Services - Achievements ////////
	
	// Google Play - Achievements
	public const string ACHIEVEMENT_CHAMPION_TRACK1_NAME = "achievement_champion_track_1";
	/// <summary>
	/// Achievement and leaderboard constants come in NAME and ID pairs. No method in this class
	/// reads them.
	/// </summary>
	public const string ACHIEVEMENT_CHAMPION_TRACK1_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK1_ID";
	
	public const string ACHIEVEMENT_CHAMPION_TRACK2_NAME = "achievement_champion_track_2";
	public const string ACHIEVEMENT_CHAMPION_TRACK2_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK2_ID";
	
	public const string ACHIEVEMENT_CHAMPION_TRACK3_NAME = "achievement_champion_track_3";
	public const string ACHIEVEMENT_CHAMPION_TRACK3_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK3_ID";
	
	public const string ACHIEVEMENT_CHAMPION_TRACK4_NAME = "achievement_champion_track_4";
	public const string ACHIEVEMENT_CHAMPION_TRACK4_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK4_ID";
	
	public const string ACHIEVEMENT_CHAMPION_TRACK5_NAME = "achievement_champion_track_5";
	public const string ACHIEVEMENT_CHAMPION_TRACK5_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK5_ID";
	
	public const string ACHIEVEMENT_CHAMPION_TRACK6_NAME = "achievement_champion_track_6";
	public const string ACHIEVEMENT_CHAMPION_TRACK6_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK6_ID";
	
	public const string ACHIEVEMENT_CHAMPION_TRACK7_NAME = "achievement_champion_track_7";
	public const string ACHIEVEMENT_CHAMPION_TRACK7_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK7_ID";
	
	public const string ACHIEVEMENT_CHAMPION_TRACK8_NAME = "achievement_champion_track_8";
	public const string ACHIEVEMENT_CHAMPION_TRACK8_ID = "YOUR_ACHIEVEMENT_CHAMPION_TRACK8_ID";

	public const string ACHIEVEMENT_SOCIAL_NAME = "achievement_social";
	public const string ACHIEVEMENT_SOCIAL_ID = "YOUR_ACHIEVEMENT_SOCIAL_ID";
	
	public const string ACHIEVEMENT_MULTIPLAYER_NAME = "achievement_multiplayer";
	public const string ACHIEVEMENT_MULTIPLAYER_ID = "YOUR_ACHIEVEMENT_MULTIPLAYER_ID";
	
	public const string ACHIEVEMENT_MORE_GAMES_NAME = "achievement_more_games";
	public const string ACHIEVEMENT_MORE_GAMES_ID = "YOUR_ACHIEVEMENT_MORE_GAMES_ID";
	
	#endregion

	#region //////// Variables para Google Play Services - Leaderboard Championship ////////
	
	// Google Play - Leaderboards - CHAMPIONSHIP
	
	public const string LEADERBOARD1_CHAMPION_NAME = "leaderboard_volcano_island_championship";
	/// <summary>
	/// Leaderboard number N in the championship, quick-race and multiplayer regions refers to the
	/// same track, the one named in its NAME string.
	/// </summary>
	public const string LEADERBOARD1_CHAMPION_ID = "YOUR_LEADERBOARD1_CHAMPION_ID";
	
	public const string LEADERBOARD2_CHAMPION_NAME = "leaderboard_maya_territory_championship";
	public const string LEADERBOARD2_CHAMPION_ID = "YOUR_LEADERBOARD2_CHAMPION_ID";
	
	public const string LEADERBOARD3_CHAMPION_NAME = "leaderboard_cake_paradise_championship";
	public const string LEADERBOARD3_CHAMPION_ID = "YOUR_LEADERBOARD3_CHAMPION_ID";
	
	public const string LEADERBOARD4_CHAMPION_NAME = "leaderboard_north_pole_championship";
	public const string LEADERBOARD4_CHAMPION_ID = "YOUR_LEADERBOARD4_CHAMPION_ID";
	
	public const string LEADERBOARD5_CHAMPION_NAME = "leaderboard_temple_of_pharaoh_championship";
	public const string LEADERBOARD5_CHAMPION_ID = "YOUR_LEADERBOARD5_CHAMPION_ID";
	
	public const string LEADERBOARD6_CHAMPION_NAME = "leaderboard_sound_system_championship";
	public const string LEADERBOARD6_CHAMPION_ID = "YOUR_LEADERBOARD6_CHAMPION_ID";
	
	public const string LEADERBOARD7_CHAMPION_NAME = "leaderboard_kitchen_championship";
	public const string LEADERBOARD7_CHAMPION_ID = "YOUR_LEADERBOARD7_CHAMPION_ID";
	
	public const string LEADERBOARD8_CHAMPION_NAME = "leaderboard_moon_station_championship";
	public const string LEADERBOARD8_CHAMPION_ID = "YOUR_LEADERBOARD8_CHAMPION_ID";

	#endregion

	#region //////// Variables para Google Play Services - Leaderboards Quick ////////
	
	// Google Play - Leaderboards - QuickRace
	
	public const string LEADERBOARD1_QUICK_NAME = "leaderboard_volcano_island_quickrace";
	public const string LEADERBOARD1_QUICK_ID = "YOUR_LEADERBOARD1_QUICK_ID";
	
	public const string LEADERBOARD2_QUICK_NAME = "leaderboard_maya_territory_quickrace";
	public const string LEADERBOARD2_QUICK_ID = "YOUR_LEADERBOARD2_QUICK_ID";
	
	public const string LEADERBOARD3_QUICK_NAME = "leaderboard_cake_paradise_quickrace";
	public const string LEADERBOARD3_QUICK_ID = "YOUR_LEADERBOARD3_QUICK_ID";
	
	public const string LEADERBOARD4_QUICK_NAME = "leaderboard_north_pole_quickrace";
	public const string LEADERBOARD4_QUICK_ID = "YOUR_LEADERBOARD4_QUICK_ID";
	
	public const string LEADERBOARD5_QUICK_NAME = "leaderboard_temple_of_pharaoh_quickrace";
	public const string LEADERBOARD5_QUICK_ID = "YOUR_LEADERBOARD5_QUICK_ID";
	
	public const string LEADERBOARD6_QUICK_NAME = "leaderboard_sound_system_quickrace";
	public const string LEADERBOARD6_QUICK_ID = "YOUR_LEADERBOARD6_QUICK_ID";
	
	public const string LEADERBOARD7_QUICK_NAME = "leaderboard_kitchen_quickrace";
	public const string LEADERBOARD7_QUICK_ID = "YOUR_LEADERBOARD7_QUICK_ID";
	
	public const string LEADERBOARD8_QUICK_NAME = "leaderboard_moon_station_quickrace";
	public const string LEADERBOARD8_QUICK_ID = "YOUR_LEADERBOARD8_QUICK_ID";

	#endregion

	#region //////// Variables para Google Play Services - Leaderboards Multiplayer ////////
	
	// Google Play - Leaderboards - MULTIPLAYER
	
	public const string LEADERBOARD1_MP_NAME = "leaderboard_volcano_island_multiplayer";
	public const string LEADERBOARD1_MP_ID = "YOUR_LEADERBOARD1_MP_ID";
	
	public const string LEADERBOARD2_MP_NAME = "leaderboard_maya_territory_multiplayer";
	public const string LEADERBOARD2_MP_ID = "YOUR_LEADERBOARD2_MP_ID";
	
	public const string LEADERBOARD3_MP_NAME = "leaderboard_cake_paradise_multiplayer";
	public const string LEADERBOARD3_MP_ID = "YOUR_LEADERBOARD3_MP_ID";
	
	public const string LEADERBOARD4_MP_NAME = "leaderboard_north_pole_multiplayer";
	public const string LEADERBOARD4_MP_ID = "YOUR_LEADERBOARD4_MP_ID";
	
	public const string LEADERBOARD5_MP_NAME = "leaderboard_temple_of_pharaoh_multiplayer";
	public const string LEADERBOARD5_MP_ID = "YOUR_LEADERBOARD5_MP_ID";
	
	public const string LEADERBOARD6_MP_NAME = "leaderboard_sound_system_multiplayer";
	public const string LEADERBOARD6_MP_ID = "YOUR_LEADERBOARD6_MP_ID";
	
	public const string LEADERBOARD7_MP_NAME = "leaderboard_kitchen_multiplayer";
	public const string LEADERBOARD7_MP_ID = "YOUR_LEADERBOARD7_MP_ID";
	
	public const string LEADERBOARD8_MP_NAME = "leaderboard_moon_station_multiplayer";
	public const string LEADERBOARD8_MP_ID = "YOUR_LEADERBOARD8_MP_ID";

	#endregion
	
	/// <summary>
	/// Sizes of the track and score tables: 8 tracks, each with 5 ranked entries. The load, save
	/// and ranking loops run to these bounds, and the track-name switch maps exactly 8 names.
	/// </summary>
	public const int NUM_PISTAS = 8;
	public const int NUM_SCORES = 5;
	
	/// <summary>
	/// These prefixes keep championship keys apart from quick-race keys. A full score key is prefix
	/// + LEADERBOARD_NAME + track index + ":" + CLAVESCORE + slot, for example
	/// "Champleaderboard2:score0".
	/// </summary>
	public const string CHAMP = "Champ";
	public const string QUICK = "Quick";
	
	public const string LEADERBOARD_NAME = "leaderboard";
	public const string CLAVESCORE = "score";
	/// <summary>
	/// Track keys are TRACK_ID + index + a field suffix, for example "TRACKID3 BestTime:".
	/// </summary>
	public const string TRACK_ID = "TRACKID";
	
	
	// options

	[Label("Is Scores Local", "Son los scores en local o estan almacenados en Google Play Leaderboards?")]
	public bool isScoresLocal = true;
	public bool isScoresInCloud = true;
	/// <summary>
	/// Awake applies this to Application.targetFrameRate unless it is 0; at 0, Unity's default
	/// frame rate is left in place.
	/// </summary>
	public int framerate = 60;
	[Label("Is Testing", "Para testar en el ordenador usando solo el teclado para conrolar el coche sin tener que usar ni siquiera el remote de Unity.")]
	public bool isTesting = false;
	public float waitingTimeStartRace = 15.0f;
	
	/// <summary>
	/// Stored under TipoJuego as 0 for QuickRace and 1 for ChampionShip.
	/// </summary>
	public enum type
	{
		QuickRace,
		ChampionShip
	}
	/// <summary>
	/// Stored under Nivel as 0 for Easy and 1 for Hard.
	/// </summary>
	public enum level
	{
		Easy,
		Hard
	}
	/// <summary>
	/// Stored under "Tipo Control" as 0 to 3 in declaration order. SaveControlType and ReadValues
	/// must keep that mapping in step.
	/// </summary>
	public enum InputTypes
	{
		PC,
		Acelerometer,
		Joystick,
		SideButtons
	}
	/// <summary>
	/// Serializable, so the two instances below can be edited in the Inspector.
	/// </summary>
	[System.Serializable]
	public class IASpeed
	{
		public float speed;
		public float multPursuitSpeed;
		public float waypointFollower;
	}

	[Comment("Configuracion del juego", "Datos de la configuracion del juego a nivel hardware, volumen, tipo control, vibracion", "Color.blue", 15)]
	public int Comentario3;
	/// <summary>
	/// The Inspector value is only a starting value. ReadValues in Start replaces it with the saved
	/// choice, which defaults to SideButtons.
	/// </summary>
	public InputTypes userInputChoice = InputTypes.SideButtons;
	/// <summary>
	/// ReadValues overwrites this with the saved value, or with 2.5 when nothing is saved, so the
	/// 4.0 here only lasts until Start runs.
	/// </summary>
	public float acelerometerSensivity = 4.0f;
	public float wheelSensivity = 1.0f;
	/// <summary>
	/// Each volume has its own save method, and WriteValues calls both.
	/// </summary>
	public float volumeMusic = 1.0f;
	public float volumeFX = 1.0f;
	public bool vibrate = true;
	
	// track selector 1-8
	public static int typeScoreSelected;
	public static int trackScoreSelected;
	#region //////////variables juego
	public int numberOfLaps=3;
	/// <summary>
	/// Default race position. It is copied into ScoreUnit.position when a result enters a ranking.
	/// </summary>
	public int currentPosition=8;
	
	[Comment("Configuracion del jugador", "Configuracion de la partida: tipo de carrera, datos del jugador, elecion de coche, pista y personaje a usar", "Color.blue", 15)]
	public int Comentario5;
	/// <summary>
	/// ReadValues and WriteValues move this to and from PlayerPrefs, together with playerName,
	/// currentTrack and currentScore.
	/// </summary>
	public Singleton.type gameType;
	public Singleton.level gameLevel;
	public string playerName;
	/// <summary>
	/// Must be "Track1" to "Track8" for the ranking methods to pick the right row. ReadValues
	/// defaults it to "Track1".
	/// </summary>
	public string currentTrack;
	public int currentScore;
	/// <summary>
	/// The caller sets this race time before a ranking method runs. It is compared with the stored
	/// times, and a lower time ranks higher.
	/// </summary>
	public float currentTime;
	#endregion

	#region //////////variables de seleccion de partida Single
	//variables para almacenar la seleccion de la partida de jugador
	[Comment("SinglePlayer. Variables de seleccion de partida", "Son las variables que se usaran para detectar las eleccionesde pista, coche, skin y caracter a usar en el juego. Estas elecciones por ahora no se guardaran.", "Color.magenta", 15)]
	public int Comentario6;
	public string trackSelected;
	public string trackNameSelected;
	
	public GameObject kartSelected;
	public int skinSelected=0;
	
	public GameObject characterSelected;
	public string characterSelectedName;
	
	public GameObject[] characteresIASelected;
	public string[] charactersIASelectedNames;

	public Vector3 positionCharactersLowPoly = new Vector3(0.05f,-0.05f,0.05f);
	#endregion

	#region //////////variables para configuracion y multijugador
	//variables de configuracion
	[Comment("Configuracion de nivel de dificultad", "Datos de la configuracion de la velocidad de la IA", "Color.blue", 15)]
	public int Comentario4;
	public Singleton.IASpeed IAEasySpeed;
	public Singleton.IASpeed IAHardSpeed;

	//Multijugador
	public static bool isMultiplayer;
	
	//variables de seleccion de partida Multiplayer
	//variables para almacenar la seleccion de la partida de jugador IN ROOM
	[Comment("Multiplayer. Variables de seleccion de partida", "Son las variables que se usaran para detectar las eleccionesde pista, coche, skin y caracter a usar en el juego. Estas elecciones tendran unos valores predeterminadospor si el jugador no elige ningun valor y quiere jugar al momento.", "Color.magenta", 15)]
	public int Comentario7;
	public string trackSelectedMP;
	public string trackNameSelectedMP;
	/// <summary>
	/// HideInInspector keeps this public runtime flag out of the Inspector.
	/// </summary>
	[HideInInspector]
	public bool isSelectingTrackMP = false;
	
	public GameObject kartSelectedMP;
	public int skinSelectedMP;
	
	public GameObject characterSelectedMP;
	
	public int numberLapsMP=3;
	
	#endregion

	/////score normal
	public ScoreUnit[,] scoreChampionList;
	/// <summary>
	/// Both score tables are indexed [track, slot], 8 by 5, and slot 0 holds the lowest time. These
	/// tables and trackList are created in Start, so they are null until Start has run.
	/// </summary>
	public ScoreUnit[,] scoreQuickList;
	public TrackUnit[] trackList;
	#region //////// Gestion Singleton ///////
	
	/// <summary>
	/// Filled by GetInstance on first use. Awake does not assign it.
	/// </summary>
	private static Singleton instance = null;
	
	/// <summary>
	/// Returns the cached component. On the first call it searches the loaded scenes with
	/// FindObjectOfType. If none is found, it logs an error and returns null, and the next call
	/// searches again.
	/// </summary>
	public static Singleton GetInstance()
	{
		if (!instance)
		{
			instance = (Singleton)FindObjectOfType(typeof(Singleton));
			if (!instance) UnityEngine.Debug.LogError("There needs to be one active Singleton script on a GameObject in your scene."); 
		}
		return instance;
	}
	#endregion
	
	/// <summary>
	/// The int fields named Comentario only carry the Comment attribute for the Inspector; no
	/// method here reads their values.
	/// </summary>
	[Comment("Borrado de las claves internas del juego", "Borrara todas las claves guardadas con PlayerPrefs", "Color.red", 5)]
	public int Comentario1;
	/// <summary>
	/// When checked, Start wipes every PlayerPrefs key before anything is read, so all settings,
	/// scores and track states come back as defaults.
	/// </summary>
	[Colorize("Color.red", true)]
	public bool deleteAllKeys = false;
	[Comment("Configuracion de las pistas", "Datos de la configuracion las pistas incluidas en el juego", "Color.blue", 15)]
	public int Comentario2;
	public InfoTrack[] tracks;
	#region //////// Metodos
	/// <summary>
	/// Runs before Start. DontDestroyOnLoad keeps this object, with its score and track tables,
	/// when a new scene loads, and the screen is kept from sleeping.
	/// </summary>
	private void Awake() 
	{
		if(framerate != 0) Application.targetFrameRate = framerate;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// The order matters. Keys are deleted first so the reads below see defaults. The three arrays
	/// must exist before the load methods fill them. SalvarTracks runs last to write back the first
	/// three tracks being forced unlocked, plus any defaults CargarTracks filled in.
	/// </summary>
	void  Start (){
		
		if (deleteAllKeys)
			PlayerPrefs.DeleteAll ();
		
		trackList = new TrackUnit[NUM_PISTAS];
		scoreChampionList = new ScoreUnit[NUM_PISTAS, NUM_SCORES];
		scoreQuickList = new ScoreUnit[NUM_PISTAS, NUM_SCORES];
		
		ReadValues ();
		
		cargarScoresChampion ();
		cargarScoresQuick ();
		
		CargarTracks ();
		
		SalvarTracks ();
		
	}
	
	/// <summary>
	/// Forces a garbage collection pass as the application quits.
	/// </summary>
	void OnApplicationQuit()
	{
		System.GC.Collect();
	}
	
	/// <summary>
	/// Triggers the device vibration only when the vibrate option is on.
	/// </summary>
	public void Vibrate() 
	{
		if(vibrate)
			Handheld.Vibrate();
	}
	
	#endregion
	
	#region //////// Guardar/Recuperar preferencias del juego////////
		
	/// <summary>
	/// Stored as the string "True" or "False" from bool.ToString. ReadValues compares against
	/// "True" exactly.
	/// </summary>
	public void SaveVibrateOption()
	{
		PlayerPrefs.SetString("Vibracion", vibrate.ToString());
	}
	
	public void SaveMusicVolume()
	{
		PlayerPrefs.SetFloat("Volumen General", volumeMusic);
	}
	
	public void SaveFXVolume()
	{
		PlayerPrefs.SetFloat("Volumen FX", volumeFX);
	}
	
	/// <summary>
	/// Anything other than PC, Acelerometer or Joystick is saved as 3, which ReadValues maps back
	/// to SideButtons. Both sensitivities are also saved here, so saving the control type persists
	/// them too.
	/// </summary>
	public void SaveControlType()
	{
		if (userInputChoice == InputTypes.PC)
		{
			PlayerPrefs.SetInt("Tipo Control", 0);
		}
		else if (userInputChoice == InputTypes.Acelerometer)
		{
			PlayerPrefs.SetInt("Tipo Control", 1); 
		}
		else if (userInputChoice == InputTypes.Joystick)
		{
			PlayerPrefs.SetInt("Tipo Control", 2); 
		}
		else
		{
			PlayerPrefs.SetInt("Tipo Control", 3); 
		}
		
		PlayerPrefs.SetFloat("acelerometerSensivity", acelerometerSensivity);
		PlayerPrefs.SetFloat("wheelSensivity", wheelSensivity);
	}	
	
	/// <summary>
	/// Fills the settings and player fields from PlayerPrefs, using a fallback for each missing
	/// key. It only changes fields and writes nothing back.
	/// </summary>
	public void ReadValues() 
	{
		playerName = PlayerPrefs.GetString("NombreJugador", "Player1");
		currentTrack = PlayerPrefs.GetString("NombrePista", "Track1");
		currentScore = PlayerPrefs.GetInt("Puntos", 0);
		
		// Any stored value other than 0, such as 1 or 5, is read as ChampionShip.
		int tipoJuego = PlayerPrefs.GetInt("TipoJuego", 0);
		if (tipoJuego == 0)
		{
			gameType = type.QuickRace;
		}
		else
		{
			gameType = type.ChampionShip;
		}
		
		// Likewise, any non-zero Nivel gives Hard.
		int nivel = PlayerPrefs.GetInt("Nivel", 0);
		if (nivel == 0)
		{
			gameLevel = level.Easy;
		}
		else
		{
			gameLevel = level.Hard;
		}
		
		var vibr = PlayerPrefs.GetString("Vibracion", "True");
		// Only the exact string "True" enables vibration, and a missing key defaults to "True".
		vibrate = (vibr == "True") ?  true : false ;

		volumeMusic = PlayerPrefs.GetFloat("Volumen General", 1.0f);
		volumeFX = PlayerPrefs.GetFloat("Volumen FX", 1.0f);		
		
		// A missing key gives 3, which is SideButtons. A stored value outside 0 to 3 matches no
		// branch and leaves userInputChoice at its current value.
		var tipoCon = PlayerPrefs.GetInt("Tipo Control", 3);
		if (tipoCon == 0)
		{
			userInputChoice = InputTypes.PC;			
		}
		if (tipoCon == 1)
		{
			userInputChoice = InputTypes.Acelerometer;			
		}
		else if (tipoCon == 2)
		{
			userInputChoice = InputTypes.Joystick;
		}
		else if (tipoCon == 3)
		{
			userInputChoice = InputTypes.SideButtons;
		}
		
		acelerometerSensivity = PlayerPrefs.GetFloat("acelerometerSensivity", 2.5f);
		
		wheelSensivity = PlayerPrefs.GetFloat("wheelSensivity", 1.0f);
	}
	
	/// <summary>
	/// Writes back the fields ReadValues reads, with the same keys and the same 0/1 encodings. It
	/// then hands vibration, volumes and control type to their own save methods.
	/// </summary>
	public void WriteValues() 
	{
		PlayerPrefs.SetString("NombreJugador", playerName);
		PlayerPrefs.SetString("NombrePista", currentTrack);
		PlayerPrefs.SetInt("Puntos", currentScore);
		
		if (gameType == type.QuickRace)
		{
			PlayerPrefs.SetInt("TipoJuego", 0);
		}
		else
		{
			PlayerPrefs.SetInt("TipoJuego", 1);
		}
		
		if (gameLevel == level.Easy)
		{
			PlayerPrefs.SetInt("Nivel", 0);			
		}
		else
		{
			PlayerPrefs.SetInt("Nivel", 1);
		}		
		
		SaveVibrateOption();
		SaveMusicVolume();
		SaveFXVolume();
		SaveControlType();
	}
	
	
	/// <summary>
	/// Rebuilds trackList from PlayerPrefs with one TrackUnit per index from 0 to 7. Each is keyed
	/// by TRACK_ID, the index and a field suffix.
	/// </summary>
	public void CargarTracks()
	{
		for (int i = 0; i < NUM_PISTAS; i++)
		{
			TrackUnit unit = new TrackUnit();
			// The lock flag is saved as a bool string. A missing key reads "True", so tracks with
			// no saved state start locked.
			var s = PlayerPrefs.GetString(TRACK_ID + i.ToString() + " Looked:", "True");
			unit.isLocked =  (s == "True") ?  true : false ;
			unit.medalType = PlayerPrefs.GetInt(TRACK_ID + i.ToString() + " MedalType:", -1);
			// With float.MaxValue as the default, any real race time is lower than an unset best
			// time.
			unit.bestTime = PlayerPrefs.GetFloat(TRACK_ID + i.ToString() + " BestTime:", float.MaxValue);
			unit.bestPosition = PlayerPrefs.GetInt(TRACK_ID + i.ToString() + " BestPosition:", -1);
			trackList[i] = unit;
		}
		
		// The first three tracks are unlocked on every load, whatever was saved, so they can never
		// stay locked.
		for (int i = 0; i < 3; i++)
		{
			trackList[i].isLocked = false;
		}
		if(showDebug){
			for (int i = 0; i < NUM_PISTAS; i++)
			{
				UnityEngine.Debug.Log("LoadTrack" + TRACK_ID + i + "-> isLocked: " + trackList[i].isLocked + " MedalType: " + trackList[i].medalType + " BestTime:" + trackList[i].bestTime + " BestPosition: " + trackList[i].bestPosition);
			}
		}
	}
	
	/// <summary>
	/// Writes every TrackUnit back under the same keys CargarTracks reads. trackList must already
	/// be filled, because each entry is dereferenced.
	/// </summary>
	public void SalvarTracks()
	{
		for (int i = 0; i < NUM_PISTAS; i++)
		{
			PlayerPrefs.SetString(TRACK_ID + i.ToString() + " Looked:", trackList[i].isLocked.ToString());
			PlayerPrefs.SetInt(TRACK_ID + i.ToString() + " MedalType:", trackList[i].medalType);
			PlayerPrefs.SetFloat(TRACK_ID + i.ToString() + " BestTime:", trackList[i].bestTime);
			PlayerPrefs.SetInt(TRACK_ID + i.ToString() + " BestPosition:", trackList[i].bestPosition);
		}
		if(showDebug){
			for (int i = 0; i < NUM_PISTAS; i++)
			{
				UnityEngine.Debug.Log("SaveTrack" + TRACK_ID + i + "-> isLocked: " + trackList[i].isLocked + " MedalType: " + trackList[i].medalType + " BestTime:" + trackList[i].bestTime + " BestPosition: " + trackList[i].bestPosition);
			}
		}
	}
	
	#endregion

	#region //////// Metodos para gestionar los scores para los modos ChampionShip ////////
	/// <summary>
	/// Builds the championship table from PlayerPrefs. When scores are not kept locally, it returns
	/// at once and leaves the table as allocated.
	/// </summary>
	public void cargarScoresChampion()
	{
		if (!isScoresLocal)
			return;
		
		for (int i = 0; i < NUM_PISTAS; i++)
		{
			for (int j = 0; j < NUM_SCORES; j++)
			{
				ScoreUnit unit = new ScoreUnit();
				// For track 2, slot 0, the key is "Champleaderboard2:score0". The name, time and
				// position keys append ":PlayerName", "Time:" and "Position:" to it.
				unit.score = PlayerPrefs.GetFloat(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString(), 0);
				if(showDebug){
					UnityEngine.Debug.Log("LoadChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "---->" + unit.score);
				}
				// A missing name becomes "Guest" plus a random number from 1 to 9998, since the
				// int Random.Range excludes its upper bound. A new number is drawn on each load
				// until the table is saved.
				unit.name = PlayerPrefs.GetString(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName", "Guest" + UnityEngine.Random.Range(1,9999));
				if(showDebug){
					UnityEngine.Debug.Log("LoadChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName" + "---->" + unit.name);
				}
				// An empty slot gets time 999999, so any shorter race time ranks above it.
				unit.time = PlayerPrefs.GetFloat(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Time:", 999999);
				if(showDebug){
					UnityEngine.Debug.Log("LoadChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Time" + "---->" + unit.time);
				}
				unit.position = PlayerPrefs.GetFloat(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Position:", 999999);
				if(showDebug){
					UnityEngine.Debug.Log("LoadChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Position" + "---->" + unit.position);
				}
				scoreChampionList[i, j] = unit;
			}
		}
		
	}		
	
	/// <summary>
	/// Writes every field of every slot in the 8 by 5 championship table, under the same keys
	/// cargarScoresChampion reads. It is skipped when scores are not local.
	/// </summary>
	private void guardarScoresChampion()
	{
		if (!isScoresLocal)
			return;
		
		for (int i = 0; i < NUM_PISTAS; i++)
		{
			for (int j = 0; j < NUM_SCORES; j++)
			{
				PlayerPrefs.SetFloat(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString(), scoreChampionList[i, j].score);
				if(showDebug){
					UnityEngine.Debug.Log("SaveChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "---->" + scoreChampionList[i, j].score);
				}
				PlayerPrefs.SetString(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName", scoreChampionList[i, j].name);
				if(showDebug){
					UnityEngine.Debug.Log("SaveChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName"+ "---->" + scoreChampionList[i, j].name);
				}
				PlayerPrefs.SetFloat(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Time:", scoreChampionList[i, j].time);
				if(showDebug){
					UnityEngine.Debug.Log("SaveChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Time" + "---->" + scoreChampionList[i, j].time);
				}
				PlayerPrefs.SetFloat(CHAMP + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Position:", scoreChampionList[i, j].position);
				if(showDebug){
					UnityEngine.Debug.Log("SaveChamp - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Position" + "---->" + scoreChampionList[i, j].position);
				}
			}
		}
	}	

	/// <summary>
	/// Inserts the current result into the current track's five-slot ranking. Lower entries are
	/// pushed down one slot and the last one is dropped, then the full table is saved.
	/// </summary>
	public void gestionLocalScoresChampion()
	{
		ScoreUnit[] tempScoreList = new ScoreUnit[NUM_SCORES];
		int num = 0;
		
		// Maps the track name to its row index, for example "Track5" to 4.
		switch (currentTrack) 
		{
		case "Track1": 
			num = 0;
			break;
		case "Track2": 
			num = 1;	
			break;
		case "Track3": 
			num = 2;	
			break;
		case "Track4": 
			num = 3;
			break;
		case "Track5": 
			num = 4;	
			break;
		case "Track6":
			num = 5;
			break;
		case "Track7": 
			num = 6;	
			break;
		case "Track8": 
			num = 7;
			break;
		default: 
			num = 0;
			break;
		}
		
		int k = 0;
		
		// Walks the slots from best to worst, copying each entry into tempScoreList until
		// currentTime is strictly lower than a slot's time. The new entry takes that slot and k
		// stays on it. A tie does not displace the stored entry.
		for (k = 0; k < NUM_SCORES; k++)
		{
			if (currentTime < scoreChampionList[num, k].time)
			{
				ScoreUnit unit = new ScoreUnit();
				unit.time = currentTime;
				unit.name = playerName;
				unit.score = currentScore;
				unit.position = currentPosition;
				tempScoreList[k] = unit;			
				break;
			}
			else
			{
				tempScoreList[k] = scoreChampionList[num, k];
			}
		}
		if(showDebug){
			UnityEngine.Debug.Log("Copiando los valores restantes Champ");
		}
		// Shifts the remaining entries down: old slot k goes to k+1, and so on. For example, with
		// times 10, 20, 30, 40, 50 and currentTime 25, the new entry lands in slot 2, slot 3 gets
		// 30, slot 4 gets 40, and 50 is dropped. If no slot was beaten, k is 5 and this loop does
		// nothing.
		for (int l = k + 1; l < NUM_SCORES; l++)
		{
			tempScoreList[l] = scoreChampionList[num, k];
			if(showDebug){
				UnityEngine.Debug.Log(l + ", " + k + ", " + tempScoreList[l]);
			}
			k++;
		}
		if(showDebug){
			UnityEngine.Debug.Log("Copiando los scores a la tabla Champ");
		}
		// Copies the rebuilt row back into the table. When nothing was beaten, the row is
		// rewritten with its own entries.
		for (k = 0; k < NUM_SCORES; k++)
		{
			scoreChampionList[num, k] = tempScoreList[k];
			if(showDebug){
				UnityEngine.Debug.Log(scoreChampionList[num, k]);
			}
		}
		if(showDebug){
			UnityEngine.Debug.Log("Guardado Permanante Champ");
		}
		// Saves all tracks, not only the row that changed.
		guardarScoresChampion();
	}

	#endregion
	#region //////// Metodos para gestionar los scores para los modos QuickRace ////////
	/// <summary>
	/// Same as cargarScoresChampion but with the QUICK prefix, so quick-race keys look like
	/// "Quickleaderboard2:score0".
	/// </summary>
	public void cargarScoresQuick()
	{
		if (!isScoresLocal)
			return;
		
		for (int i = 0; i < NUM_PISTAS; i++)
		{
			for (int j = 0; j < NUM_SCORES; j++)
			{
				ScoreUnit unit = new ScoreUnit();
				unit.score = PlayerPrefs.GetFloat(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString(), 0);
				if(showDebug){
					UnityEngine.Debug.Log("LoadQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "---->" + unit.score);
				}
				unit.name = PlayerPrefs.GetString(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName", "Guest" + UnityEngine.Random.Range(1,9999));
				if(showDebug){
					UnityEngine.Debug.Log("LoadQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName" + "---->" + unit.name);
				}
				unit.time = PlayerPrefs.GetFloat(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Time:", 999999);
				if(showDebug){
					UnityEngine.Debug.Log("LoadQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Time" + "---->" + unit.time);
				}
				unit.position = PlayerPrefs.GetFloat(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Position:", 999999);
				if(showDebug){
					UnityEngine.Debug.Log("LoadQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Position" + "---->" + unit.position);
				}
				scoreQuickList[i, j] = unit;
			}
		}
		
	}		
	
	/// <summary>
	/// Quick-race counterpart of guardarScoresChampion, using the same key layout with the QUICK
	/// prefix.
	/// </summary>
	private void guardarScoresQuick()
	{
		if (!isScoresLocal)
			return;
		
		for (int i = 0; i < NUM_PISTAS; i++)
		{
			for (int j = 0; j < NUM_SCORES; j++)
			{
				PlayerPrefs.SetFloat(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString(), scoreQuickList[i, j].score);
				if(showDebug){
					UnityEngine.Debug.Log("SaveQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "---->" + scoreQuickList[i, j].score);
				}
				PlayerPrefs.SetString(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName", scoreQuickList[i, j].name);
				if(showDebug){
					UnityEngine.Debug.Log("SaveQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":PlayerName"+ "---->" + scoreQuickList[i, j].name);
				}
				PlayerPrefs.SetFloat(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Time:", scoreQuickList[i, j].time);
				if(showDebug){
					UnityEngine.Debug.Log("SaveQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Time" + "---->" + scoreQuickList[i, j].time);
				}
				PlayerPrefs.SetFloat(QUICK + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + "Position:", scoreQuickList[i, j].position);
				if(showDebug){
					UnityEngine.Debug.Log("SaveQuick - " + LEADERBOARD_NAME + i + ":" + CLAVESCORE + j.ToString() + ":Position" + "---->" + scoreQuickList[i, j].position);
				}
			}
		}
	}	
	/// <summary>
	/// Same ranking steps as gestionLocalScoresChampion, applied to scoreQuickList and saved with
	/// guardarScoresQuick.
	/// </summary>
	public void gestionLocalScoresQuick()
	{
		ScoreUnit[] tempScoreList = new ScoreUnit[NUM_SCORES];
		int num = 0;
		
		// Any other value than "Track1" to "Track8" falls through to row 0.
		switch (currentTrack) 
		{
		case "Track1": 
			num = 0;
			break;
		case "Track2": 
			num = 1;	
			break;
		case "Track3": 
			num = 2;	
			break;
		case "Track4": 
			num = 3;
			break;
		case "Track5": 
			num = 4;	
			break;
		case "Track6":
			num = 5;
			break;
		case "Track7": 
			num = 6;	
			break;
		case "Track8": 
			num = 7;
			break;
		default: 
			num = 0;
			break;
		}
		
		int k = 0;
		
		for (k = 0; k < NUM_SCORES; k++)
		{
			// The comparison is strict, so a time equal to a stored one is placed after it.
			if (currentTime < scoreQuickList[num, k].time)
			{
				ScoreUnit unit = new ScoreUnit();
				unit.time = currentTime;
				unit.name = playerName;
				unit.score = currentScore;
				unit.position = currentPosition;
				tempScoreList[k] = unit;			
				break;
			}
			else
			{
				tempScoreList[k] = scoreQuickList[num, k];
			}
		}
		if(showDebug){
			UnityEngine.Debug.Log("Copiando los valores restantes Quick");
		}
		// Same shift as the championship version. For example, when the insert lands in slot 4,
		// this loop runs zero times and only the old fifth entry is lost.
		for (int l = k + 1; l < NUM_SCORES; l++)
		{
			tempScoreList[l] = scoreQuickList[num, k];
			if(showDebug){
				UnityEngine.Debug.Log(l + ", " + k + ", " + tempScoreList[l]);
			}
			k++;
		}
		if(showDebug){
			UnityEngine.Debug.Log("Copiando los scores a la tabla Quick");
		}
		for (k = 0; k < NUM_SCORES; k++)
		{
			scoreQuickList[num, k] = tempScoreList[k];
			if(showDebug){
				UnityEngine.Debug.Log(scoreQuickList[num, k]);
			}
		}
		if(showDebug){
			UnityEngine.Debug.Log("Guardado Permanante Quick");
		}
		guardarScoresQuick();
	}
	#endregion

}
