/*
 * Mirrors a kart driver's animation state across the network. The owning client polls the
 * animation script after each frame's updates and sends an RPC to the other clients only when the
 * steering direction or one of the three shot flags has changed. Remote copies apply the received
 * values through the same script's setters. At instantiation, each remote copy attaches itself to
 * its kart using the instantiation data.
 */
using UnityEngine;

public class NetworkDriver : Photon.MonoBehaviour
{
		CharacterAnimMPScript characterAnim;
		PhotonView photonView;
		

	
		/// <summary>
		/// Each Prev field holds the last value sent for that state; a send happens only when the
		/// current value differs, so an unchanged state costs no traffic.
		/// </summary>
		float dir = 0;
		float dirPrev = 0;
		
		bool dispAdelante = false;
		bool dispAdelantePrev = false;
		
		bool dispAtras = false;
		bool dispAtrasPrev = false;
		
		bool dispChinas = false;
		bool dispChinasPrev = false;
	
		
		void Awake()
		{
			characterAnim = gameObject.GetComponent<CharacterAnimMPScript>();
			
			if (characterAnim == null)
			{
				Debug.LogError("NetWorkDriver: CharacterAnimMPScript NOT Found");
			}
			
			photonView = GetComponent<PhotonView>();
					
		}
		
		
		void LateUpdate()
		{
			if (photonView.isMine)
			{
				
				dir = characterAnim.GetDirection();
				
				dispAdelante = characterAnim.GetDisparoAdelante();
				
				dispAtras = characterAnim.GetDisparoAtras();
				
				dispChinas = characterAnim.GetDisparoTirachinas();
							
				if ( dir != dirPrev )
				{
						photonView.RPC("UpdateCharacterDirection", PhotonTargets.Others, characterAnim.GetDirection());
						dirPrev = dir;
				}
				
				if ( dispAdelante != dispAdelantePrev )
				{
						photonView.RPC("UpdateCharacterDisparoAdelante", PhotonTargets.Others, characterAnim.GetDisparoAdelante());
						dispAdelantePrev = dispAdelante;
				}
				
				if ( dispAtras != dispAtrasPrev )
				{
						photonView.RPC("UpdateCharacterDisparoAtras", PhotonTargets.Others, characterAnim.GetDisparoAtras());
						dispAtrasPrev = dispAtras;
				}
				
				if ( dispChinas != dispChinasPrev )
				{
						photonView.RPC("UpdateCharacterDisparoTirachinas", PhotonTargets.Others, characterAnim.GetDisparoTirachinas());
						dispChinasPrev = dispChinas;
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
				
				// The instantiation data holds the kart's PhotonView id first, then the starting
				// rotation; if that view cannot be found, the driver stays unparented.
				int kartViewID = (int)data[0]; 
				Quaternion InitialRotation = (Quaternion)data[1];
				
		        PhotonView kartView = PhotonView.Find(kartViewID);
		        if (kartView == null) return;
		        transform.parent = kartView.gameObject.transform;
		        
				// The driver is placed at a fixed offset from the kart, taken from the Singleton,
				// with the rotation that was sent.
				transform.localPosition = Singleton.GetInstance().positionCharactersLowPoly;
				transform.localRotation = InitialRotation;
				
			}
		}
		
		
		[RPC]
		void UpdateCharacterDirection(float _direction)
		{

				// A missing animation script was already logged in Awake; in that case received
				// values are dropped.
				if (characterAnim != null)
				{
					characterAnim.SetDirection(_direction);
				}					
		}
		
		[RPC]
		void UpdateCharacterDisparoAdelante(bool _disparo)
		{
			 
			
				if (characterAnim != null)
				{
					characterAnim.SetDisparoAdelante(_disparo);
				}					
		}
		
		[RPC]
		void UpdateCharacterDisparoAtras(bool _disparo)
		{
			
			if (characterAnim != null)
			{
				characterAnim.SetDisparoAtras(_disparo);
			}					
		}
		
		[RPC]
		void UpdateCharacterDisparoTirachinas(bool _disparo)
		{
			
			if (characterAnim != null)
			{
				characterAnim.SetDisparoTirachinas(_disparo);
			}					
		}
		
}
