/*
 * Keeps the game's progress (gold, gas, purchased upgrade tiers, track locks and medals) in step
 * with one cloud save slot, state 0, which holds a UTF-8 JSON object. GetLocalValues copies
 * InAppShop and track data into the shared CloudData field, UpdateStateToCloud serialises and
 * uploads it, and fillDataStruct parses downloaded JSON back into a DataStruct. Cloud events
 * registered in Awake drive the flow: once all states are listed, an empty cloud receives the
 * local data, while a single stored state is loaded and compared by save date in UpdateLocalState.
 * Conflicts are merged field by field in GetResolvedKartData, applied locally through
 * SetLocalValues and sent back with resolveState. Successful uploads and merges reset the offline
 * gold baseline that the next merge subtracts from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using ANMiniJSON;

public class KartGoogleCloud : Singletone<KartGoogleCloud>{
	
	/// <summary>
	/// Set to true only when a load or update reports RESULT_OK, and reset to false only in Awake.
	/// </summary>
	[SerializeField]
	public bool isSincronized = false;

	/// <summary>
	/// Shared buffer between live game state and JSON, overwritten by GetLocalValues,
	/// UpdateLocalState and GetResolvedKartData.
	/// </summary>
	public DataStruct CloudData;


	/// <summary>
	/// Registers the cloud event handlers once per instance. "state_resolved" and "state_updated"
	/// share OnStateUpdated, so a resolved conflict is handled like a successful upload.
	/// </summary>
	private void Awake(){
		
		isSincronized = false;
		Singletone<GoogleCloudManager>.instance.addEventListener("all_states_loaded", OnAllLoaded  );
		Singletone<GoogleCloudManager>.instance.addEventListener("state_loaded", OnStateLoaded);
		Singletone<GoogleCloudManager>.instance.addEventListener("state_resolved", OnStateUpdated);	
		Singletone<GoogleCloudManager>.instance.addEventListener("state_updated", OnStateUpdated);
		Singletone<GoogleCloudManager>.instance.addEventListener("state_conflict", OnStateConflict);


		// Keeps this object alive across scene loads, so the listeners above stay registered while
		// later scenes trigger loads or saves.
		DontDestroyOnLoad(this);
	}
	/// <summary>
	/// OnInitFailed calls this again by name through Invoke, so renaming it breaks the retry.
	/// </summary>
	void _init() {
		IOSNative.instance.Init();
		iCloudManager.instance.init();
	}

	/// <summary>
	/// Asks for the value stored under "datos" as soon as initialisation succeeds; the reply is
	/// handled by OnDataReceive.
	/// </summary>
	void OnInit() {
		print("iCloud. Initialization Sucsess!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		iCloudManager.instance.requestDataForKey("datos");
	}
	
	void OnInitFailed() {
		print("iCloud, Initialization Failed!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		// Retries initialisation after 3 seconds. Each later failure schedules another attempt,
		// with no limit on the count.
		Invoke("_init", 3);
	}

	/// <summary>
	/// A change from another device triggers a fresh read of the same key, so the date comparison
	/// in OnDataReceive runs again.
	/// </summary>
	void OnDataChanged() {
		print("iCloud, Cloud Data Was Changed On Other Device ******************************");	
		iCloudManager.instance.requestDataForKey("datos");

	}
	/// <summary>
	/// With an empty value, local progress is uploaded to seed the cloud. Otherwise the raw bytes
	/// are decoded as UTF-8 and passed to UpdateLocalState, which picks the newer side by date. If
	/// e.data is not an iCloudData, the as cast yields null and the IsEmpty check throws.
	/// </summary>
	private void OnDataReceive (CEvent e) {


		iCloudData data = e.data as iCloudData;
		print(" ****************************** datos recibidos: ");			

		if(data.IsEmpty){
			print("******************************data is empty");	
			UpdateStateToCloud();
		}
		
		else{
			print("******************************data is not empty");	
			print (data.stringValue);

			UTF8Encoding encoding = new UTF8Encoding();
			string jsonString = encoding.GetString(data.bytesValue);
			print("************************** Nuevo string **********************************");
			print(jsonString);


			UpdateLocalState(jsonString);


			}

	}

	/// <summary>
	/// Fills CloudData from the live game state, ready for serialising. trackList must hold at
	/// least eight entries, or the indexing below throws.
	/// </summary>
	public void GetLocalValues(){

		Debug.Log("Ejecutando GetLocalValues");


		// The save date travels as the decimal text of DateTime.ToBinary, which packs ticks and
		// DateTimeKind into one long. SetLocalValues and UpdateLocalState reverse it with
		// Convert.ToInt64 and DateTime.FromBinary.
		CloudData.dateLastSavedData = InAppShop.instance.dateLastSavedData.ToBinary().ToString();

		CloudData.goldCurrency = InAppShop.instance.goldCurrency;
		CloudData.gasTank = InAppShop.instance.gasTank;
		
		// Upgrade tiers are stored as their enum's integer value; GetResolvedKartData compares
		// these integers and keeps the larger one.
		CloudData.MotorBuyed   = (int)InAppShop.instance.purchasedMotorType ;
		
		CloudData.TurboBuyed  = (int)InAppShop.instance.purchasedTurboType ;
		
		CloudData.WheelsBuyed = (int)InAppShop.instance.purchasedWheelType ;
		CloudData.ControlBuyed  = (int)InAppShop.instance.purchasedControlType ;

			// Tracks 1 to 3 carry no lock flag, so only indices 3 to 7 are copied; medals use
			// indices 0 to 7.
			CloudData.Track4Locked = Singleton.GetInstance().trackList[3].isLocked ;
			CloudData.Track5Locked = Singleton.GetInstance().trackList[4].isLocked ;
			CloudData.Track6Locked = Singleton.GetInstance().trackList[5].isLocked ;
			CloudData.Track7Locked = Singleton.GetInstance().trackList[6].isLocked ;
			CloudData.Track8Locked = Singleton.GetInstance().trackList[7].isLocked ;

			CloudData.Track1Medal = Singleton.GetInstance().trackList[0].medalType;
			CloudData.Track2Medal = Singleton.GetInstance().trackList[1].medalType;
			CloudData.Track3Medal = Singleton.GetInstance().trackList[2].medalType;
			CloudData.Track4Medal = Singleton.GetInstance().trackList[3].medalType;
			CloudData.Track5Medal = Singleton.GetInstance().trackList[4].medalType;
			CloudData.Track6Medal = Singleton.GetInstance().trackList[5].medalType;
			CloudData.Track7Medal = Singleton.GetInstance().trackList[6].medalType;
			CloudData.Track8Medal = Singleton.GetInstance().trackList[7].medalType;
	}


	/// <summary>
	/// Reverse of GetLocalValues: writes CloudData into InAppShop and the track list, then persists
	/// everything. A non-numeric date string makes Convert.ToInt64 throw, while a null one gives 0,
	/// which FromBinary turns into DateTime.MinValue.
	/// </summary>
	public void SetLocalValues(){


		Debug.Log("Ejecutando SetLocalValues");


		long ticks = Convert.ToInt64(CloudData.dateLastSavedData);
		InAppShop.instance.dateLastSavedData = DateTime.FromBinary(  ticks   );


		InAppShop.instance.goldCurrency = CloudData.goldCurrency;

		InAppShop.instance.gasTank = CloudData.gasTank;
		
		// Enum casts do not check range, so a tier number that the enum does not define is stored
		// unchanged.
		InAppShop.instance.purchasedMotorType = (InAppShop.MotorType)CloudData.MotorBuyed ;

		InAppShop.instance.purchasedTurboType = (InAppShop.TurboType)CloudData.TurboBuyed ;

		InAppShop.instance.purchasedWheelType = (InAppShop.WheelType)CloudData.WheelsBuyed ;
		InAppShop.instance.purchasedControlType = (InAppShop.ControlType)CloudData.ControlBuyed ;


			Singleton.GetInstance().trackList[3].isLocked = CloudData.Track4Locked ;
			Singleton.GetInstance().trackList[4].isLocked = CloudData.Track5Locked ;
			Singleton.GetInstance().trackList[5].isLocked = CloudData.Track6Locked ;
			Singleton.GetInstance().trackList[6].isLocked = CloudData.Track7Locked ;
			Singleton.GetInstance().trackList[7].isLocked = CloudData.Track8Locked ;

			Singleton.GetInstance().trackList[0].medalType = CloudData.Track1Medal ;
			Singleton.GetInstance().trackList[1].medalType = CloudData.Track2Medal ;
			Singleton.GetInstance().trackList[2].medalType = CloudData.Track3Medal ;
			Singleton.GetInstance().trackList[3].medalType = CloudData.Track4Medal ;
			Singleton.GetInstance().trackList[4].medalType = CloudData.Track5Medal ;
			Singleton.GetInstance().trackList[5].medalType = CloudData.Track6Medal ;
			Singleton.GetInstance().trackList[6].medalType = CloudData.Track7Medal ;
			Singleton.GetInstance().trackList[7].medalType = CloudData.Track8Medal ;



		// Persists tracks and shop values only after every field is written; ReloadGasTank runs
		// after gasTank has been replaced.
		Singleton.GetInstance().SalvarTracks ();
		InAppShop.instance.SaveInAppValues();
		InAppShop.instance.SaveImprovements();
		InAppShop.instance.ReloadGasTank();
		// Makes the gold just adopted the new baseline, so a later conflict counts only gold
		// earned after this point as offline earnings.
		InAppShop.instance.goldAmountOffLine = InAppShop.instance.goldCurrency;
		InAppShop.instance.SaveGoldOfflineValue();
		InAppShop.instance.SaveInAppValues();
		InAppShop.instance.SaveImprovements();
	}


	/// <summary>
	/// Requests state slot 0, the only slot this class reads or writes; the reply arrives as
	/// "state_loaded" in OnStateLoaded.
	/// </summary>
	public void LoadStateFromCloud(){
		Singletone<GoogleCloudManager>.instance.loadState(0);
	}
	
	/**
	 *  load all stats from cloud
	 **/
	public void LoadAllStatesFromCloud(){
		// The reply arrives as "all_states_loaded" in OnAllLoaded, which decides whether to upload
		// or load.
		Singletone<GoogleCloudManager>.instance.loadAllStates();
	}
	
	/**
	 *  update state
	 **/
	public void UpdateStateToCloud(){

		Debug.Log("Salvando datos en GoogleCloud");

		// CloudData is refreshed from live values first, so the upload reflects the current game
		// state rather than the last download.
		GetLocalValues();//obtiene las estadisticas desde datos locales

		// These keys must match those read by fillDataStruct and those in GetResolvedKartData; a
		// renamed key makes the next parse throw KeyNotFoundException.
		Dictionary<string, object> dictionary = new Dictionary<string, object>{

			{"date", CloudData.dateLastSavedData},
			{"gold", CloudData.goldCurrency},
			{"gas", CloudData.gasTank},
			{"motorBuyed", CloudData.MotorBuyed},
			{"turboBuyed", CloudData.TurboBuyed},	
			{"wheelsBuyed", CloudData.WheelsBuyed},
			{"ControlBuyed", CloudData.ControlBuyed},
			{"T4", CloudData.Track4Locked},
			{"T5", CloudData.Track5Locked},
			{"T6", CloudData.Track6Locked},
			{"T7", CloudData.Track7Locked},
			{"T8", CloudData.Track8Locked},

			{"M1", CloudData.Track1Medal},
			{"M2", CloudData.Track2Medal},
			{"M3", CloudData.Track3Medal},
			{"M4", CloudData.Track4Medal},
			{"M5", CloudData.Track5Medal},
			{"M6", CloudData.Track6Medal},
			{"M7", CloudData.Track7Medal},
			{"M8", CloudData.Track8Medal}
		};

		string jsonData = Json.Serialize(dictionary);

		Debug.Log("UpdateStateToCloud JSonData: " + jsonData);

		UTF8Encoding encoding = new UTF8Encoding();
		var bytes = encoding.GetBytes(jsonData);

		// The outcome is handled by OnStateUpdated or OnStateConflict, both registered in Awake.
		Singletone<GoogleCloudManager>.instance.updateState(0, bytes);
	}
	
	
	
	
	/// <summary>
	/// Parses the downloaded JSON into CloudData, then compares save dates. When the cloud is
	/// older, the re-upload calls GetLocalValues, which overwrites the parsed copy in CloudData
	/// with live values.
	/// </summary>
	public void UpdateLocalState(string _jsonString){	
		
		CloudData = fillDataStruct(_jsonString);//obtiene el data que se recibió por la nube	
		
		long ticks = Convert.ToInt64(CloudData.dateLastSavedData);
		DateTime CloudDate = DateTime.FromBinary(  ticks   );
		
		
		Debug.Log("LastDate: " + CloudData.dateLastSavedData +
		          " CloudDate: " + CloudDate +
		          " Localdate: " + InAppShop.instance.dateLastSavedData +
		          " Gold: " + CloudData.goldCurrency + 
		          " Gas: " + CloudData.gasTank + 
		          " Motor: " + CloudData.MotorBuyed +
		          " Turbo: " + CloudData.TurboBuyed +
		          " Wheels: " + CloudData.WheelsBuyed +
		          " Control: " + CloudData.ControlBuyed +
		          
		          " Track4: " + CloudData.Track4Locked +
		          " Track5: " + CloudData.Track5Locked +
		          " Track6: " + CloudData.Track6Locked +
		          " Track7: " + CloudData.Track7Locked +
		          " Track8: " + CloudData.Track8Locked +
		          
		          " Medal1: " + CloudData.Track1Medal +
		          " Medal2: " + CloudData.Track2Medal +
		          " Medal3: " + CloudData.Track3Medal +
		          " Medal4: " + CloudData.Track4Medal +
		          " Medal5: " + CloudData.Track5Medal +
		          " Medal6: " + CloudData.Track6Medal +
		          " Medal7: " + CloudData.Track7Medal +
		          " Medal8: " + CloudData.Track8Medal
		          );
		
		
		// Ties go to the cloud: equal dates make SetLocalValues adopt the cloud copy.
		if(CloudDate >= InAppShop.instance.dateLastSavedData ){
			
			SetLocalValues();//Si la nube es más reciente que local, asigna variables locales con datos de la nube
		}
		else{
			
			UpdateStateToCloud();//Si la nube es más vieja que local, actualiza la nube con los datos locales
		}	
	}


	/// <summary>
	/// Builds a DataStruct from JSON text. All twenty keys must be present, or the indexer throws
	/// KeyNotFoundException. Text that is not a JSON object leaves dict null, so the GetType call
	/// below throws.
	/// </summary>
	private DataStruct fillDataStruct(string _jsonString){
		
		DataStruct DataFromCloud = new DataStruct();
		
		Debug.Log ("Cargando diccionario de string: "+_jsonString);
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict = Json.Deserialize(_jsonString ) as Dictionary<string, object>;
		
		Debug.Log("deserialized: " + dict.GetType());
		
		DataFromCloud.dateLastSavedData =   (string)dict ["date"];
		// Whole numbers are unboxed as long first and then narrowed, because unboxing a boxed long
		// straight to int throws InvalidCastException. The narrowing keeps only the low 32 bits of
		// an out-of-range value.
		long bufferValue = (long)dict ["gold"];
		DataFromCloud.goldCurrency = (int)bufferValue;
		
		bufferValue = (long)dict ["gas"];
		DataFromCloud.gasTank =  (int)bufferValue;
		
		bufferValue = (long)dict ["motorBuyed"];
		DataFromCloud.MotorBuyed = (int)bufferValue;
		
		bufferValue = (long)dict ["turboBuyed"];
		DataFromCloud.TurboBuyed = (int)bufferValue;
		
		bufferValue = (long)dict ["wheelsBuyed"];
		DataFromCloud.WheelsBuyed = (int)bufferValue;
		
		bufferValue = (long)dict ["ControlBuyed"];
		DataFromCloud.ControlBuyed = (int)bufferValue;
		
		// Lock flags are unboxed directly as bool, so a number or string under these keys throws.
		DataFromCloud.Track4Locked = (bool)dict ["T4"];
		DataFromCloud.Track5Locked = (bool)dict ["T5"];
		DataFromCloud.Track6Locked = (bool)dict ["T6"];
		DataFromCloud.Track7Locked = (bool)dict ["T7"];
		DataFromCloud.Track8Locked = (bool)dict ["T8"];
		
		bufferValue = (long)dict ["M1"];
		DataFromCloud.Track1Medal= (int)bufferValue;
		
		bufferValue = (long)dict ["M2"];
		DataFromCloud.Track2Medal =   (int)bufferValue;
		
		bufferValue = (long)dict ["M3"];
		DataFromCloud.Track3Medal =   (int)bufferValue;
		
		bufferValue = (long)dict ["M4"];
		DataFromCloud.Track4Medal =   (int)bufferValue;
		
		bufferValue = (long)dict ["M5"];
		DataFromCloud.Track5Medal =   (int)bufferValue;
		
		bufferValue = (long)dict ["M6"];
		DataFromCloud.Track6Medal =   (int)bufferValue;
		
		bufferValue = (long)dict ["M7"];
		DataFromCloud.Track7Medal =   (int)bufferValue;
		
		bufferValue = (long)dict ["M8"];
		DataFromCloud.Track8Medal =   (int)bufferValue;
		
		return DataFromCloud;
		
	}
	
	
	/// <summary>
	/// Deletes slot 0 and listens for "key_deleted"; OnStateDeleted removes that listener again, so
	/// each call produces one notification.
	/// </summary>
	public void DeleteCloudData(){
		Singletone<GoogleCloudManager>.instance.deleteState(0);	
		Singletone<GoogleCloudManager>.instance.addEventListener("key_deleted", OnStateDeleted);
	}
	
	
	
	
	/// <summary>
	/// Flat, serialisable copy of everything that is synced. The JSON does not depend on field
	/// order, because the dictionaries key each value by a short name.
	/// </summary>
	[Serializable]
	public class DataStruct{
		
		public string dateLastSavedData;

		public int goldCurrency;
		public int gasTank;
		
		public int MotorBuyed;
		
		public int TurboBuyed;
		
		public int WheelsBuyed;
		public int ControlBuyed;
		
		public bool Track4Locked;
		public bool Track5Locked;
		public bool Track6Locked;
		public bool Track7Locked;
		public bool Track8Locked;
		
		/// <summary>
		/// Medal codes follow the ordering described in GetResolvedKartData.
		/// </summary>
		public int Track1Medal;
		public int Track2Medal;
		public int Track3Medal;
		public int Track4Medal;
		public int Track5Medal;
		public int Track6Medal;
		public int Track7Medal;
		public int Track8Medal;
		
		
	}	
	
	/// <summary>
	/// Merges the two conflicting copies field by field into CloudData, applies the result locally
	/// and returns it as UTF-8 JSON for resolveState. The fresh DataStruct instances are replaced
	/// at once by the results of fillDataStruct.
	/// </summary>
	private byte[] GetResolvedKartData(string jsonStringLocal, string jsonStringCloud){
		

		
		DataStruct DataLocal = new DataStruct();
		DataLocal =fillDataStruct(jsonStringLocal);
		
		DataStruct DataCloud = new DataStruct();
		DataCloud =fillDataStruct(jsonStringCloud);
		
		// Only gold earned on this device since the last sync is added. Example: local gold 150
		// with goldAmountOffLine 100 gives 50 earned, and cloud gold 300 then yields 350. Spending
		// offline makes the difference negative and lowers the total.
		int earnedGoldOffline = DataLocal.goldCurrency - InAppShop.instance.goldAmountOffLine;
		
		int finalGold = DataCloud.goldCurrency + earnedGoldOffline;
		
		CloudData.goldCurrency = finalGold;
		// Date and gas are taken from the local copy without any comparison.
		CloudData.dateLastSavedData =  DataLocal.dateLastSavedData;
		CloudData.gasTank = DataLocal.gasTank;
		
		
		// Each upgrade keeps the higher tier number of the two copies; for example, local 2 and
		// cloud 1 give 2.
		CloudData.MotorBuyed = DataLocal.MotorBuyed > DataCloud.MotorBuyed ? DataLocal.MotorBuyed : DataCloud.MotorBuyed;
		CloudData.TurboBuyed = DataLocal.TurboBuyed > DataCloud.TurboBuyed ? DataLocal.TurboBuyed : DataCloud.TurboBuyed;
		CloudData.WheelsBuyed = DataLocal.WheelsBuyed > DataCloud.WheelsBuyed ? DataLocal.WheelsBuyed : DataCloud.WheelsBuyed;
		CloudData.ControlBuyed = DataLocal.ControlBuyed > DataCloud.ControlBuyed ? DataLocal.ControlBuyed : DataCloud.ControlBuyed;
		
		// A track stays locked only if both copies have it locked, so an unlock on either device
		// carries over: local false and cloud true give false.
		bool  bufferLocked = DataLocal.Track4Locked  && DataCloud.Track4Locked ;
		CloudData.Track4Locked = bufferLocked;
		bufferLocked = DataLocal.Track5Locked  && DataCloud.Track5Locked ;
		CloudData.Track5Locked = bufferLocked;
		bufferLocked = DataLocal.Track6Locked  && DataCloud.Track6Locked ;
		CloudData.Track6Locked = bufferLocked;
		bufferLocked = DataLocal.Track7Locked  && DataCloud.Track7Locked ;
		CloudData.Track7Locked = bufferLocked;
		bufferLocked = DataLocal.Track8Locked  && DataCloud.Track8Locked ;
		CloudData.Track8Locked = bufferLocked;
		
		
		// The better medal wins: 0 gold, 1 silver, 2 bronze, so the lower value wins, and -1 (no
		// medal) loses to any medal.
		CloudData.Track1Medal =  DataLocal.Track1Medal != -1 && (DataCloud.Track1Medal == -1 || DataLocal.Track1Medal < DataCloud.Track1Medal)  ?  DataLocal.Track1Medal  :  DataCloud.Track1Medal ;
		CloudData.Track2Medal =  DataLocal.Track2Medal != -1 && (DataCloud.Track2Medal == -1 || DataLocal.Track2Medal < DataCloud.Track2Medal)  ?  DataLocal.Track2Medal  :  DataCloud.Track2Medal ;
		CloudData.Track3Medal =  DataLocal.Track3Medal != -1 && (DataCloud.Track3Medal == -1 || DataLocal.Track3Medal < DataCloud.Track3Medal)  ?  DataLocal.Track3Medal  :  DataCloud.Track3Medal ;
		CloudData.Track4Medal =  DataLocal.Track4Medal != -1 && (DataCloud.Track4Medal == -1 || DataLocal.Track4Medal < DataCloud.Track4Medal)  ?  DataLocal.Track4Medal  :  DataCloud.Track4Medal ;
		CloudData.Track5Medal =  DataLocal.Track5Medal != -1 && (DataCloud.Track5Medal == -1 || DataLocal.Track5Medal < DataCloud.Track5Medal)  ?  DataLocal.Track5Medal  :  DataCloud.Track5Medal ;
		CloudData.Track6Medal =  DataLocal.Track6Medal != -1 && (DataCloud.Track6Medal == -1 || DataLocal.Track6Medal < DataCloud.Track6Medal)  ?  DataLocal.Track6Medal  :  DataCloud.Track6Medal ;
		CloudData.Track7Medal =  DataLocal.Track7Medal != -1 && (DataCloud.Track7Medal == -1 || DataLocal.Track7Medal < DataCloud.Track7Medal)  ?  DataLocal.Track7Medal  :  DataCloud.Track7Medal ;
		CloudData.Track8Medal =  DataLocal.Track8Medal != -1 && (DataCloud.Track8Medal == -1 || DataLocal.Track8Medal < DataCloud.Track8Medal)  ?  DataLocal.Track8Medal  :  DataCloud.Track8Medal ;
		
		// Writes the merged values to the game and saves them; this also resets goldAmountOffLine
		// to the merged gold before the bytes are built.
		SetLocalValues();
		
		// FASE DE CONTRUCCIÓN DE LA CADENA EN BYTES
		
		Dictionary<string, object> dictContructor = new Dictionary<string, object>{
			{"date", CloudData.dateLastSavedData},
			{"gold", CloudData.goldCurrency},
			{"gas", CloudData.gasTank},
			{"motorBuyed", CloudData.MotorBuyed},
			{"turboBuyed", CloudData.TurboBuyed},
			{"wheelsBuyed", CloudData.WheelsBuyed},
			{"ControlBuyed", CloudData.ControlBuyed},
			{"T4", CloudData.Track4Locked},
			{"T5", CloudData.Track5Locked},
			{"T6", CloudData.Track6Locked},
			{"T7", CloudData.Track7Locked},
			{"T8", CloudData.Track8Locked},
			{"M1", CloudData.Track1Medal},
			{"M2", CloudData.Track2Medal},
			{"M3", CloudData.Track3Medal},
			{"M4", CloudData.Track4Medal},
			{"M5", CloudData.Track5Medal},
			{"M6", CloudData.Track6Medal},
			{"M7", CloudData.Track7Medal},
			{"M8", CloudData.Track8Medal}
		};
		
		string jsonString = Json.Serialize(dictContructor);
		
		UTF8Encoding encoding = new UTF8Encoding();
		var bytes = encoding.GetBytes(jsonString);
		
		// FIN FASE CONTRUCCIÓN DE LA CADENA
		
		return bytes;
	}
	
	
	/// <summary>
	/// stateData is passed as this device's copy and serverConflictData as the server's. Both are
	/// decoded as UTF-8 and merged, and the merged bytes go back together with resolvedVersion.
	/// </summary>
	private void OnStateConflict(CEvent e) {
		GoogleCloudResult result = e.data as GoogleCloudResult;
		
		Debug.Log("OnStateConflict: "+ result.message
		          +  "\n State ID: " + result.stateKey
		          +  "\n State Data: " + result.stateData
		          +  "\n State Conflict: " + result.serverConflictData
		          );
		
		
		
		UTF8Encoding encoding = new UTF8Encoding();
		string stringLocalData = encoding.GetString(result.stateData);
		string stringCloudData = encoding.GetString(result.serverConflictData);
		
		
		
		var bytes = GetResolvedKartData( stringLocalData, stringCloudData);// llamar aqui a la descomposicion y reconstruccion de la  string
		Singletone<GoogleCloudManager>.instance.resolveState(result.stateKey, bytes, result.resolvedVersion);
		Debug.Log("OnStateConflict: Resincronizando.");
		
		
		// Keeps goldAmountOffLine equal to the merged gold, so gold counted in this merge is not
		// counted again in the next one.
		InAppShop.instance.goldAmountOffLine = InAppShop.instance.goldCurrency;
		InAppShop.instance.SaveGoldOfflineValue();
		
		InAppShop.instance.SaveInAppValues();
		InAppShop.instance.SaveImprovements();
	}


	
	/// <summary>
	/// On RESULT_OK, marks the game as synced and hands the JSON text to UpdateLocalState. On
	/// failure, local data stays untouched and isSincronized keeps its value.
	/// </summary>
	private void OnStateLoaded(CEvent e) {
		GoogleCloudResult result = e.data as GoogleCloudResult;
		
		Debug.Log("OnStateLoaded:  "+ result.message

		          +  "\n State ID: " + result.stateKey
		          +  "\n State Data: " + result.stateData);
			
		if(result.response == GP_BrioResponseCode.RESULT_OK) {				
			Debug.Log("OnStateLoaded: OK. Cargados datos de la nube");
			isSincronized = true;

			UpdateLocalState(result.stateDataString);
		}
		else {
			Debug.Log ("OnStateLoaded: Error cargando datos de la nube.");
		}
	}
	
	/// <summary>
	/// Runs for plain uploads and for resolved conflicts alike. On success the gold just sent
	/// becomes the offline baseline, so the next merge counts only gold earned after it.
	/// </summary>
	private void OnStateUpdated(CEvent e) {
		GoogleCloudResult result = e.data as GoogleCloudResult;
		
		Debug.Log("OnStateUpdated:  "+ result.message

		          +  "\n State ID: " + result.stateKey
		          +  "\n State Data: " + result.stateData);
		
		if(result.response == GP_BrioResponseCode.RESULT_OK) {				
			Debug.Log("OnStateUpdated OK: Resincronizando oro offline.");
			isSincronized = true;
			
			InAppShop.instance.goldAmountOffLine = InAppShop.instance.goldCurrency;
			InAppShop.instance.SaveGoldOfflineValue();
			
			InAppShop.instance.SaveInAppValues();
			InAppShop.instance.SaveImprovements();
		}
		else {
			
			Debug.Log ("OnStateUpdated: Error sincronizando datos con la nube.");
		}
	}
	
	/// <summary>
	/// With no saved state, local data seeds the cloud; with exactly one, slot 0 is loaded; with
	/// two or more, nothing happens.
	/// </summary>
	private void OnAllLoaded(CEvent e){
		GoogleCloudResult  result = e.data as GoogleCloudResult;
		
		Debug.Log("OnAllLoaded:  "+ result.message +
		          "\n Total states: " + Singletone<GoogleCloudManager>.instance.states.Count);
		
		if(Singletone<GoogleCloudManager>.instance.states.Count == 0) {
			UpdateStateToCloud();
		} else if(Singletone<GoogleCloudManager>.instance.states.Count  == 1) {
			LoadStateFromCloud();
		}
	}
	
	/// <summary>
	/// Unregisters itself first, so another "key_deleted" event reaches this handler only after a
	/// further DeleteCloudData call. It then shows the result in an Android native dialog.
	/// </summary>
	void OnStateDeleted(CEvent e) {
		Singletone<GoogleCloudManager>.instance.removeEventListener("key_deleted", OnStateDeleted);
		GoogleCloudResult result = e.data as GoogleCloudResult;
		
		
		Debug.Log("OnKeyDeleted:  "+ result.message +
		          "\n for state key: " + result.stateKey.ToString());
		
		AndroidNative.showMessage("OnKeyDeleted", result.message + "\n for state key: " + result.stateKey.ToString());
	}

}
