/*
 * Keeps the player's gold, gas tank and purchased kart upgrades, loading them from PlayerPrefs at
 * Start, changing them through race rewards, gas spending and timed refills, and writing each
 * change back to PlayerPrefs. Other scripts read and change the public fields directly, then call
 * the matching Save method. Gas refill is driven by dateLeftGame: spending gas stamps it, and a
 * repeating ReloadGasTank adds one unit for every gasRechargeTime minutes since that stamp. Cloud
 * calls go to the KartGoogleCloud singleton only when GooglePlayConnection.CheckState() is true,
 * and Start keeps the object alive across scene loads.
 */
using UnityEngine;
using System;

public class InAppShop : Singletone<InAppShop>
{
    /// <summary>
    /// Upper bound for gasTank. Every method here that adds or removes gas clamps it to
    /// 0..MAXIMUM_GAS_TANK, and a missing "gas" key loads as this full value.
    /// </summary>
    public const int MAXIMUM_GAS_TANK = 5;
	
	/// <summary>
	/// Comentario1 and the other Comentario fields hold no game data. No method here reads them;
	/// the attribute only supplies inspector text.
	/// </summary>
	[CommentAttribute ("Borrado de las claves internas del juego","Borrara todas las claves de InApp guardadas con PlayerPrefs","Color.red", 5)]
	public int Comentario1;
	
	/// <summary>
	/// When this is ticked in the inspector, Start wipes every PlayerPrefs key before loading, so
	/// the player begins again with the default gold, gas and upgrades.
	/// </summary>
	[ColorizeAttribute ("Color.red", true)]
	public bool deleteAllKeys = false;
	
	[CommentAttribute ("Valores iniciales del jugador","Los valores iniciales de Gas y lingotes del jugador","Color.red", 5)]
	public int Comentario2;
	/// <summary>
	/// Every Save method except SaveGoldOfflineValue stamps this with DateTime.Now and stores it as
	/// a ToBinary string. On a first run it loads as a date 100 years back.
	/// </summary>
	[HideInInspector]
	public DateTime dateLastSavedData;
	/// <summary>
	/// Loaded from "goldoffline" with a default of 150 and written only by SaveGoldOfflineValue. No
	/// method here changes its value.
	/// </summary>
	[HideInInspector]
	public int goldAmountOffLine;
    /// <summary>
    /// ReadInAppValues overwrites these inspector values in Start. On a first run its PlayerPrefs
    /// defaults apply instead: 150 gold and MAXIMUM_GAS_TANK gas.
    /// </summary>
    public int goldCurrency = 150;
    public int gasTank = 5;
    
    [CommentAttribute ("Tiempo Recarga de Gas (minutos)","Tiempo en minutos que tarda en recargarse cada uno de las 5 partes de la gasolina","Color.red", 5)]
    public int Comentario12;
    /// <summary>
    /// Minutes needed to refill one unit of gas. ReloadGasTank divides the elapsed minutes by this
    /// value, so keep it above zero. Start also reads it once to set how often the refill repeats.
    /// </summary>
    public int gasRechargeTime = 5;
	
	public int reloadGasPrice = 15;
    
    [CommentAttribute ("Lingotes a la venta","Datos de los paquetes de lingotes que estan a la venta con su precio.","Color.red", 5)]
    public int Comentario3;
    [Serializable]
    public class GoldBuyUnit
    {
        public int cantidad = 50;
        public float precio = 1f;
    }
    /// <summary>
    /// Gold packs for sale, edited in the inspector. IOSGoldBuyUnits is a second list with the same
    /// shape, and no method here reads either one.
    /// </summary>
    public GoldBuyUnit[] GoldBuyUnits;
    public GoldBuyUnit[] IOSGoldBuyUnits;
	
	[HideInInspector]
	public DateTime dateLeftGame; // Date cuando el usuario abando el juego
	
	private DateTime dateCurrent;
	private TimeSpan dateDiff;
    
    [CommentAttribute ("Premios por carrera","Lingotes recibidos dependiendo del puesto de llegada del jugador","Color.red", 5)]
    public int Comentario4;
    /// <summary>
    /// Gold given for each finishing place from 1 to 8. UpdateGoldReward and UpdateGoldRewardMP map
    /// the position string onto these fields.
    /// </summary>
    [Serializable]
    public class Premios
    {
        public int puesto1 = 10;
        public int puesto2 = 5;
        public int puesto3 = 4;
        public int puesto4 = 2;
        public int puesto5 = 2;
        public int puesto6 = 2;
        public int puesto7 = 0;
        public int puesto8 = 0;
    }
    /// <summary>
    /// premiosSPQuick is used for QuickRace, premiosSPChampion for ChampionShip, and premiosMP when
    /// Singleton.isMultiplayer is set.
    /// </summary>
    public Premios premiosSPQuick;
    public Premios premiosSPChampion;
    public Premios premiosMP;
	

    
    /// <summary>
    /// One upgrade level with its price and value. Each of the four arrays below holds the levels
    /// for one upgrade line.
    /// </summary>
    [CommentAttribute ("Datos de Mejoras/Actualizaciones de los Kart","Datos de las mejoras que recibiran los Kart en velocidad punta (Motor), aceleracion (Turbo) y giro ruedas.","Color.red", 5)]
    public int Comentario5;
    [Serializable]
    public class Improvement
    {
        public string name = string.Empty;
        public int price = 5;
        public int value = 4;
        public string iconName = string.Empty;
    }

    public Improvement[] ImprovementMotor;
	public Improvement[] ImprovementTurbo;
    public Improvement[] ImprovementWheels;
	public Improvement[] ImprovementControl;
    
    [CommentAttribute ("Mejoras conseguidas en los Kart","Mejoras conseguidas/compradas en los Kart en la tienda.","Color.red", 5)]
    public int Comentario6;
    /// <summary>
    /// The order of each enum's members matches the integers that ReadImprovements loads and
    /// SaveImprovements stores: None is 0 and the last member is 3. Reordering the members would
    /// change what existing saves load as.
    /// </summary>
    public enum MotorType
    {
        None,
        Aluminium,
        Carbon,
        Titanium,
    };

    public enum TurboType
    {
        None,
        Basic,
        Aluminium,
        GT,
    };

    public enum WheelType
    {
        None,
        Crazy,
        Slips,
        Pro,
    };

    public enum ControlType
    {
        None,
        Basic,
        Medium,
        Pro,
    };

    /// <summary>
    /// Current upgrade in each line. Callers set these fields and then call SaveImprovements to
    /// keep them.
    /// </summary>
    public MotorType purchasedMotorType;
    public TurboType purchasedTurboType;
    public WheelType purchasedWheelType;
	public ControlType purchasedControlType;


	// Recompensa especial por ganar en Campeonato
    public int premioEspecialChampion = 200;
	
	#region gestion_inapp
	
		// Indica si el tanque esta repleto
		bool isGasTankFull = true;

        // Sustract GasTank
        public void SustractGasTank()
        {
            // With an empty tank the call does nothing at all: gas is not saved and dateLeftGame
            // is not changed.
            if (gasTank > 0)
            {
                gasTank--;
                // The clamp keeps gas inside 0..MAXIMUM_GAS_TANK even if a stored value was above
                // the maximum, for example 7 becomes 6 and is then clamped to 5.
                gasTank = Mathf.Clamp(gasTank, 0, MAXIMUM_GAS_TANK);
                SaveGasValue();
                // Setting the stamp here restarts the refill clock, so ReloadGasTank counts
                // minutes from the latest spend and any progress toward the next unit is lost.
                dateLeftGame = DateTime.Now;
                SaveGameLeftValue();
                Debug.Log("Sustrack Gas: " + gasTank + " dateLeftGame: " + dateLeftGame);
            }

        }
		
		/// <summary>
		/// Adds with no bounds check and saves at once, so a negative amount takes gold away.
		/// </summary>
		public void AddGold( int _goldCoins )
		{
			goldCurrency += _goldCoins;
			SaveGoldValues();
		}
		
		// Update Gold Coins Buy
        public void UpdateGoldReward(string _kartPosition)
        {
            // Without the Singleton instance there is no race context, so the method returns
            // before adding or saving anything.
            if (Singleton.GetInstance() == null)
                return; // No estamos en una carrera

            if (Singleton.GetInstance().gameType == Singleton.type.ChampionShip)
            {
                // The position arrives as a string, and "1" through "8" each pick one field. For
                // example, "3" in a championship adds premiosSPChampion.puesto3, which is 4 by
                // default.
                switch (_kartPosition)
                {
                    case "1":
                        goldCurrency += premiosSPChampion.puesto1;
                        break;
                    case "2":
                        goldCurrency += premiosSPChampion.puesto2;
                        break;
                    case "3":
                        goldCurrency += premiosSPChampion.puesto3;
                        break;
                    case "4":
                        goldCurrency += premiosSPChampion.puesto4;
                        break;
                    case "5":
                        goldCurrency += premiosSPChampion.puesto5;
                        break;
                    case "6":
                        goldCurrency += premiosSPChampion.puesto6;
                        break;
                    case "7":
                        goldCurrency += premiosSPChampion.puesto7;
                        break;
                    case "8":
                        goldCurrency += premiosSPChampion.puesto8;
                        break;
                    default:
                        break;
                }
            }
            else if (Singleton.GetInstance().gameType == Singleton.type.QuickRace)
            {
                switch (_kartPosition)
                {
                    case "1":
                        goldCurrency += premiosSPQuick.puesto1;
                        break;
                    case "2":
                        goldCurrency += premiosSPQuick.puesto2;
                        break;
                    case "3":
                        goldCurrency += premiosSPQuick.puesto3;
                        break;
                    case "4":
                        goldCurrency += premiosSPQuick.puesto4;
                        break;
                    case "5":
                        goldCurrency += premiosSPQuick.puesto5;
                        break;
                    case "6":
                        goldCurrency += premiosSPQuick.puesto6;
                        break;
                    case "7":
                        goldCurrency += premiosSPQuick.puesto7;
                        break;
                    case "8":
                        goldCurrency += premiosSPQuick.puesto8;
                        break;
                    default:
                        break;
                }
            }
            // Any other position string, or a game type other than the two checked, adds nothing,
            // but SaveGoldValues still runs and stamps dateLastSavedData again.
            SaveGoldValues();
        }

        public void UpdateGoldRewardMP(string _kartPosition)
        {
            if (Singleton.GetInstance() == null)
                return; // No estamos en una carrera

            // This checks the static Singleton.isMultiplayer flag rather than gameType. When the
            // flag is false no gold is added, but the save below still runs.
            if (Singleton.isMultiplayer)
            {
                switch (_kartPosition)
                {
                    case "1":
                        goldCurrency += premiosMP.puesto1;
                        break;
                    case "2":
                        goldCurrency += premiosMP.puesto2;
                        break;
                    case "3":
                        goldCurrency += premiosMP.puesto3;
                        break;
                    case "4":
                        goldCurrency += premiosMP.puesto4;
                        break;
                    case "5":
                        goldCurrency += premiosMP.puesto5;
                        break;
                    case "6":
                        goldCurrency += premiosMP.puesto6;
                        break;
                    case "7":
                        goldCurrency += premiosMP.puesto7;
                        break;
                    case "8":
                        goldCurrency += premiosMP.puesto8;
                        break;
                    default:
                        break;
                }
            }
            SaveGoldValues();
        }

        // Reload GasTank
        public void ReloadGasTank()
        {

            // A full tank skips the refill entirely and leaves dateLeftGame as it was, so the
            // clock only counts while gas is missing.
            isGasTankFull = gasTank == MAXIMUM_GAS_TANK ? true : false;

            if (!isGasTankFull)
            {
                dateCurrent = DateTime.Now;
                // Elapsed time is measured from dateLeftGame, which is saved between sessions, so
                // time spent with the game closed also refills gas.
                dateDiff = dateCurrent.Subtract(dateLeftGame);
                Debug.Log("ReloadGasTank: dateCurrent: " + dateCurrent + " dateLeftGame: " + dateLeftGame + " dateDiff: " + dateDiff);
                int userMinutes = (int)dateDiff.TotalMinutes;
                // Example: 17 minutes with gasRechargeTime 5 gives 3.4, which floors to 3 units,
                // so 1 gas becomes 4. Starting from 4 gas, the same 3 units give 7, which is
                // clamped to 5.
                float splitIndex = (float)userMinutes / (float)gasRechargeTime;
                int userReloadUnits = Mathf.FloorToInt(splitIndex);
                Debug.Log("ReloadGasTank: GasTank Provisioning, minutes since last time: " + userMinutes + " Reload Units: " + userReloadUnits);
                if (userReloadUnits > 0)
                {

                    gasTank += userReloadUnits;
                    gasTank = Mathf.Clamp(gasTank, 0, MAXIMUM_GAS_TANK);
                    SaveGasValue();
                    isGasTankFull = gasTank == MAXIMUM_GAS_TANK ? true : false;
                    // Setting the stamp back to now drops the remainder. In the 17-minute example,
                    // the extra 2 minutes do not count toward the next unit.
                    dateLeftGame = DateTime.Now;
                    SaveGameLeftValue();
                    Debug.Log("ReloadGasTank: " + gasTank + " dateLeftGame: " + dateLeftGame);
                    // Only an actual refill triggers a cloud upload. Calls that add no gas stay
                    // local.
                    SaveToCloud();
                }
            }

        }

        /// <summary>
        /// Start calls this once after a delay. It does nothing unless
        /// GooglePlayConnection.CheckState() is true at that moment, and nothing here retries it.
        /// </summary>
        public void LoadAllStatesCloud()
        {
            Debug.Log("Intentado leer de GoogleCloud.");
            if (GooglePlayConnection.CheckState())
            {
                Singletone<KartGoogleCloud>.instance.LoadAllStatesFromCloud();
            }
        }

        void LoadFromCloud()
        {
            Debug.Log("Intentado leer de GoogleCloud.");
            if (GooglePlayConnection.CheckState())
            {
                Singletone<KartGoogleCloud>.instance.LoadStateFromCloud();
            }
        }

        /// <summary>
        /// Semaphore calls this right after spending gas, and ReloadGasTank calls it after a
        /// refill, so the cloud copy follows those gas changes whenever a connection is up.
        /// </summary>
        public void SaveToCloud()
        {
            Debug.Log("INAppShop: SaveToCloud. Conectado?: " + GooglePlayConnection.CheckState() + "Esta sincronizado con Cloud?: " + Singletone<KartGoogleCloud>.instance.isSincronized);
            if (GooglePlayConnection.CheckState())
            {
                Singletone<KartGoogleCloud>.instance.UpdateStateToCloud();
            }
        }

        /// <summary>
        /// Like the other cloud helpers, this only logs when CheckState() is false.
        /// </summary>
        public void DeleteCloud()
        {
            Debug.Log("Intentado borrar en GoogleCloud.");
            if (GooglePlayConnection.CheckState())
            {
                Singletone<KartGoogleCloud>.instance.DeleteCloudData();
            }
        }
    
    #endregion
    
    #region gestion_general
		/// <summary>
		/// Order matters here. Keys are wiped before reading, and both reads finish before the
		/// cloud load at 4 seconds and the first refill at 9 seconds, so those calls see the loaded
		/// values.
		/// </summary>
		void Start()
		{
            if (deleteAllKeys)
            {
                PlayerPrefs.DeleteAll();
            }
			ReadInAppValues();
			ReadImprovements();
            // With gasRechargeTime at 5, the refill repeats every 11 + 300 = 311 seconds. The
            // interval is set only once here, so changing gasRechargeTime later changes the number
            // of units refilled but not the timing.
            Invoke("LoadAllStatesCloud", 4f);
            // Reload Gas
            InvokeRepeating("ReloadGasTank", 9.0f, 11.0f + gasRechargeTime * 60);
            // Keeps the shop and its scheduled invokes running across scene loads.
            DontDestroyOnLoad(this.gameObject);
        }
 
        void ReadInAppValues() {
			// Cargar los datos
			DateTime yearFirst = DateTime.Now.AddYears(-100);
			// Dates are stored as the string form of DateTime.ToBinary and read back with
			// Convert.ToInt64 and FromBinary. A missing key falls back to a date 100 years ago.
			long fd = System.Convert.ToInt64(PlayerPrefs.GetString("dateLastSavedData", yearFirst.ToBinary().ToString()));
			dateLastSavedData = DateTime.FromBinary(fd);

            goldCurrency = PlayerPrefs.GetInt("gold", 150);
			goldAmountOffLine = PlayerPrefs.GetInt("goldoffline", 150);

            gasTank = PlayerPrefs.GetInt("gas", MAXIMUM_GAS_TANK);

			// A missing "gameLeftString" defaults to now, so a first run starts with zero elapsed
			// minutes and no refill.
			fd = System.Convert.ToInt64(PlayerPrefs.GetString("gameLeftString", DateTime.Now.ToBinary().ToString()));
			dateLeftGame = DateTime.FromBinary(fd);

			// isGasTankFull is derived from gasTank and never saved. It is worked out here and
			// again at each ReloadGasTank call.
			isGasTankFull = gasTank == MAXIMUM_GAS_TANK ? true : false;
		}
        /// <summary>
        /// Each upgrade line is stored under its own key as 0 to 3, and each number maps to the
        /// enum member in declared order.
        /// </summary>
        void ReadImprovements()
        {
            int puchasedMotor = PlayerPrefs.GetInt("puchasedMotor", 0);
            switch (puchasedMotor)
            {
                case 0:
                    purchasedMotorType = MotorType.None;
                    break;
                case 1:
                    purchasedMotorType = MotorType.Aluminium;
                    break;
                case 2:
                    purchasedMotorType = MotorType.Carbon;
                    break;
                case 3:
                    purchasedMotorType = MotorType.Titanium;
                    break;
                // A stored value outside 0 to 3 leaves purchasedMotorType at whatever it already
                // held, such as the inspector setting. The other three switches behave the same
                // way.
                default:
                    break;
            }

            int puchasedTurbo = PlayerPrefs.GetInt("puchasedTurbo", 0);
            switch (puchasedTurbo)
            {
                case 0:
                    purchasedTurboType = TurboType.None;
                    break;
                case 1:
                    purchasedTurboType = TurboType.Basic;
                    break;
                case 2:
                    purchasedTurboType = TurboType.Aluminium;
                    break;
                case 3:
                    purchasedTurboType = TurboType.GT;
                    break;
                default:
                    break;
            }

            int puchasedWheels = PlayerPrefs.GetInt("puchasedWheels", 0);
            switch (puchasedWheels)
            {
                case 0:
                    purchasedWheelType = WheelType.None;
                    break;
                case 1:
                    purchasedWheelType = WheelType.Crazy;
                    break;
                case 2:
                    purchasedWheelType = WheelType.Slips;
                    break;
                case 3:
                    purchasedWheelType = WheelType.Pro;
                    break;
                default:
                    break;
            }
			
			int puchasedControl = PlayerPrefs.GetInt("puchasedControl", 0);
			switch (puchasedControl)
			{
			    case 0:
			        purchasedControlType = ControlType.None;
			        break;
			    case 1:
			        purchasedControlType = ControlType.Basic;
			        break;
			    case 2:
			        purchasedControlType = ControlType.Medium;
			        break;
			    case 3:
			        purchasedControlType = ControlType.Pro;
			        break;
			    default:
			        break;
			}		
        }

        // Save InApp Values
        public void SaveGoldOfflineValue()
        {
			// Writes only the offline gold. Unlike the other save methods, it leaves
			// dateLastSavedData unchanged.
			PlayerPrefs.SetInt("goldoffline", goldAmountOffLine);
        }
        
		/// <summary>
		/// Called after each gold change in this class. It writes only gold, so gas needs
		/// SaveGasValue or SaveInAppValues.
		/// </summary>
		public void SaveGoldValues()
		{			
			PlayerPrefs.SetInt("gold", goldCurrency);
			dateLastSavedData = DateTime.Now;
			PlayerPrefs.SetString("dateLastSavedData", dateLastSavedData.ToBinary().ToString() );
		}
		
        public void SaveGasValue()
        {			
			PlayerPrefs.SetInt("gas", gasTank);
			dateLastSavedData = DateTime.Now;
			PlayerPrefs.SetString("dateLastSavedData", dateLastSavedData.ToBinary().ToString() );
			
		}
		
        /// <summary>
        /// Both methods that change gas call this right after SaveGasValue, so the gas count and
        /// its refill stamp are written together.
        /// </summary>
        public void SaveGameLeftValue () {
			// Date when user left  
			PlayerPrefs.SetString("gameLeftString", dateLeftGame.ToBinary().ToString() );
			dateLastSavedData = DateTime.Now;
			PlayerPrefs.SetString("dateLastSavedData", dateLastSavedData.ToBinary().ToString() );

		}
        
        /// <summary>
        /// Writes gold and gas together, but not dateLeftGame and not the upgrades.
        /// </summary>
        public void SaveInAppValues()
        {
			PlayerPrefs.SetInt("gold", goldCurrency);
			PlayerPrefs.SetInt("gas", gasTank);
			dateLastSavedData = DateTime.Now;
			PlayerPrefs.SetString("dateLastSavedData", dateLastSavedData.ToBinary().ToString() );
        }

        /// <summary>
        /// Stamps the save time first, then writes the four upgrade keys using the same 0 to 3
        /// mapping that ReadImprovements reads.
        /// </summary>
        public void SaveImprovements()
        {
            dateLastSavedData = DateTime.Now;
            PlayerPrefs.SetString("dateLastSavedData", dateLastSavedData.ToBinary().ToString());
            
            switch (purchasedMotorType)
            {
                case MotorType.None:
                    PlayerPrefs.SetInt("puchasedMotor", 0);
                    break;
                case MotorType.Aluminium:
                    PlayerPrefs.SetInt("puchasedMotor", 1);
                    break;
                case MotorType.Carbon:
                    PlayerPrefs.SetInt("puchasedMotor", 2);
                    break;
                case MotorType.Titanium:
                    PlayerPrefs.SetInt("puchasedMotor", 3);
                    break;
                default:
                    break;
            }

            switch (purchasedTurboType)
            {
                case TurboType.None:
                    PlayerPrefs.SetInt("puchasedTurbo", 0);
                    break;
                case TurboType.Basic:
                    PlayerPrefs.SetInt("puchasedTurbo", 1);
                    break;
                case TurboType.Aluminium:
                    PlayerPrefs.SetInt("puchasedTurbo", 2);
                    break;
                case TurboType.GT:
                    PlayerPrefs.SetInt("puchasedTurbo", 3);
                    break;
                default:
                    break;
            }

            switch (purchasedWheelType)
            {
                case WheelType.None:
                    PlayerPrefs.SetInt("puchasedWheels", 0);
                    break;
                case WheelType.Crazy:
                    PlayerPrefs.SetInt("puchasedWheels", 1);
                    break;
                case WheelType.Slips:
                    PlayerPrefs.SetInt("puchasedWheels", 2);
                    break;
                case WheelType.Pro:
                    PlayerPrefs.SetInt("puchasedWheels", 3);
                    break;
                default:
                    break;
            }
			
			switch (purchasedControlType)
			{
			    case ControlType.None:
			        PlayerPrefs.SetInt("puchasedControl", 0);
			        break;
			    case ControlType.Basic:
			        PlayerPrefs.SetInt("puchasedControl", 1);
			        break;
			    case ControlType.Medium:
			        PlayerPrefs.SetInt("puchasedControl", 2);
			        break;
			    case ControlType.Pro:
			        PlayerPrefs.SetInt("puchasedControl", 3);
			        break;
			    default:
			        break;
			}
        }
	#endregion
}
