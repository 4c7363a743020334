/*
 * Keeps a kart's race progress and effects in step across clients. The owning client of the local
 * player's kart sends its current sensor, sensor count and lap whenever they change. Remote copies
 * receive them through UpdateSensor and UpdateLap, and the finish-line counter then reads them. At
 * instantiation, remote copies are named, reset to the start sensor, registered with the
 * positioner manager and given their skin; they are removed from the manager when destroyed. The
 * remaining RPCs force a position, push the kart, or forward effect settings to other components
 * on the same object.
 */
using UnityEngine;

public class NetworkKart : Photon.MonoBehaviour
{
	
		PlayerPositioner KartPositioner;
		
		PositionerManager posMngrScript;
		
		private StartLevelMP StartLvlMPScript;
	
		int nSensorsPrev = 0;
		int nLapPrev = 0;		
	
		PhotonView photonView;

		float speed = 5f;
		Vector3 correctPlayerPos = Vector3.zero;
		Quaternion correctPlayerRot = Quaternion.identity;
	
		void Awake()
		{
			KartPositioner = gameObject.GetComponent<PlayerPositioner>();
			posMngrScript = GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>();
			
			StartLvlMPScript = GameObject.Find("Start").GetComponent<StartLevelMP>();
			
			// Starts from the current count, so nothing is sent until the first sensor change.
			nSensorsPrev = KartPositioner.nsensors;
			photonView = GetComponent<PhotonView>();
	
		}
		
		void Update()
		{
			if (photonView.isMine && gameObject == StartLvlMPScript.PlayerCar)
			{
				if (KartPositioner.nsensors != nSensorsPrev)
				{
					// The sensor is sent by name and looked up by name on the receiver, so sensor
					// names must be unique in the scene.
					photonView.RPC("UpdateSensor", PhotonTargets.Others, KartPositioner.currentSensor.name, KartPositioner.nsensors);
					nSensorsPrev = KartPositioner.nsensors;
				}
				
				if (KartPositioner.lap != nLapPrev)
				{
					photonView.RPC("UpdateLap", PhotonTargets.Others, KartPositioner.lap);
					nLapPrev = KartPositioner.lap;
				}
			}					
		}
		
		// Called when a player instantiataned
		private void OnPhotonInstantiate(PhotonMessageInfo info)
		{
			if (!photonView.isMine)
			{
				object[] data = photonView.instantiationData;
				if (data == null)
				{
					Debug.LogWarning("warning - data null");
					return;
				}
				
		        string kartName = (string)data[0];
		        int skinId = (int)data[1];
				
				
				// The kart takes the name sent by its owner, which the name-based lookups in RPCs
				// such as KartArrived rely on.
				this.name = kartName;
				
				gameObject.GetComponent<PlayerPositioner>().currentSensor = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevelMP>().startSensor;
				gameObject.GetComponent<PlayerPositioner>().lap = 0;
			    gameObject.GetComponent<PlayerPositioner>().nsensors = 0;
			    gameObject.GetComponent<PlayerPositioner>().distanceSensor = 0;
			    gameObject.GetComponent<PlayerPositioner>().tempPosition = 0;
				
				posMngrScript.AddKart(this.gameObject);
				
				// All three skins are hidden and then the one numbered skinId is shown, e.g.
				// skinId 2 shows SKIN_2.
				transform.transform.Find ("SKIN_1").renderer.enabled = false;
				transform.transform.Find ("SKIN_2").renderer.enabled = false;
				transform.transform.Find ("SKIN_3").renderer.enabled = false;
				
				transform.Find ("SKIN_"+ skinId.ToString()).renderer.enabled = true;

			}
		}
		
		void OnDestroy()
		{
			Debug.Log ("OnDestroy (NetworkKart): Deleting remote Kart");
			posMngrScript.RemoveKart(this.gameObject);
		}
		
		
		[RPC]  // Remote RPC
		void PushKart(float _force)
		{
			// Applies force along the kart's right axis at its own position, so a negative value
			// pushes it left.
			rigidbody.AddForceAtPosition( transform.right * _force, transform.position);
		}
		
		
		[RPC]  // Remote RPC
		void ForcePositionKart(Vector3 _position, Quaternion _rotation, int numPlayer)
		{
			//Forzamos el inicio de la carrera para teladirigido, lo desactivamos unos frames
			gameObject.SendMessage("DeactivateNetWork",1.0f);
			
			// Lap progress is reset and tempPosition set to the player number before the teleport.
			// Velocities are then zeroed so no motion carries over the jump.
			gameObject.GetComponent<PlayerPositioner>().lap = 0;
			gameObject.GetComponent<PlayerPositioner>().nsensors = 0;
			gameObject.GetComponent<PlayerPositioner>().distanceSensor = 0;
			gameObject.GetComponent<PlayerPositioner>().tempPosition = numPlayer;
			gameObject.GetComponent<PlayerPositioner>().currentSensor = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevelMP>().startSensor;
			
			transform.position = _position;
			transform.rotation = _rotation;
			
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.constraints = RigidbodyConstraints.None;
		}
		
		
		[RPC]  // Remote RPC
		void UpdateSensor(string _nextSensor, int _nSensors)
		{
			KartPositioner.currentSensor = GameObject.Find(_nextSensor).GetComponent<SensorDetector>();
			KartPositioner.nsensors = _nSensors;
			nSensorsPrev = _nSensors;
		}
		
		[RPC]  // Remote RPC
		void UpdateLap(int _nlap)
		{
			KartPositioner.lap = _nlap;
			nLapPrev = _nlap;
		}
		
		[RPC]
		void SetTurboMP(bool _enable)
		{
			// Each effect RPC forwards its argument through SendMessage to the same-named method
			// without the MP suffix on this object. With default options, Unity logs an error if
			// no component receives it.
			gameObject.SendMessage("SetTurbo", _enable);
		}
		
		[RPC]
		void SetOilTimeMP(float _time)
		{
			gameObject.SendMessage("SetOilTime", _time);
		}
		
		[RPC]
		void SetOilModeMP(bool _enable)
		{
			gameObject.SendMessage("SetOilMode", _enable);
		}
		
		[RPC]
		void SetSlowTimeMP(float _time)
		{
			gameObject.SendMessage("SetSlowTime", _time);
		}
		
		[RPC]
		void SetSlowMultiplierMP(float _mult)
		{
			gameObject.SendMessage("SetSlowMultiplier", _mult);
		}
		
		[RPC]
		void SetSlowModeMP(bool _enable)
		{
			gameObject.SendMessage("SetSlowMode", _enable);
		}

	
	
}
