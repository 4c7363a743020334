/*
 * Makes this object a weapon pickup for karts. Start finds the local player's car through the
 * object named Start, using either the multiplayer or the single-player component. When a kart's
 * box collider enters, the pickup hides its renderer and sphere collider for reactivateTime
 * seconds, and ShowRender restores them. The kart also gets an AssignWeapon message carrying a
 * weapon drawn by a random roll against cumulative thresholds chosen by race position. The local
 * player and single-player opponents use separate tables; in multiplayer, other cars get nothing
 * here.
 */
using UnityEngine;

	public class WeaponCollectionable : MonoBehaviour {

	/// <summary>
	/// Resolved once in Start, then compared by reference with the root object of each kart that
	/// enters the trigger.
	/// </summary>
	private GameObject playerCar;
	/// <summary>
	/// Seconds the pickup stays hidden and non-colliding after being taken.
	/// </summary>
	private float reactivateTime = 5f;


	void Start () {


		// Both branches need an active object named Start that carries the matching component;
		// otherwise the lookup throws a NullReferenceException.
		if( Singleton.isMultiplayer ){
			playerCar = GameObject.Find ("Start").GetComponent<StartLevelMP>().PlayerCar;
		}else{
			playerCar = GameObject.Find ("Start").GetComponent<StartLevel>().PlayerCar;
		}

	}
	void OnTriggerEnter(Collider other){

		
		// Requires the exact BoxCollider type, so other colliders tagged KartCollider on the same
		// kart do not trigger a pickup.
		if (other.CompareTag ("KartCollider") && other.GetType() == typeof(BoxCollider)) {

			// The kart is identified by its hierarchy root, which must carry a PlayerPositioner
			// for the position read below.
			GameObject otherCar = other.transform.root.gameObject;
			int otherCarPosition = otherCar.GetComponent<PlayerPositioner>().tempPosition;
			// Random.Range with floats includes both ends, so rand lies in [0, 1], and the final
			// else of each table catches everything above its last threshold.
			float rand = Random.Range (0.0f, 1.0f);

			
			// Equivalent to "player car or single-player": in multiplayer, only the local player's
			// car hides the pickup on this client.
			if (otherCar == playerCar || (otherCar != playerCar && !Singleton.isMultiplayer)) {

				renderer.enabled = false;
				gameObject.GetComponent<SphereCollider>().enabled = false;
				// Invoke calls the method by name, so renaming ShowRender stops reactivation.
				Invoke ("ShowRender",reactivateTime);
			}

			if (otherCar == playerCar) {
				
				// Thresholds are cumulative: for position 1, rand 0.70 passes 0.5 and 0.66 and
				// gives TNT, so the chances are 50% BOOM, 16% GloboFalso, 16% TNT and 18%
				// LataAceite. Positions outside 1 to 8 match no case and get no weapon, although
				// the pickup is already hidden.
				switch (otherCarPosition) {
						
				case 1:

					if (rand <= 0.5f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.BOOM);
					
					} else if (rand <= 0.66f) {

						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.GloboFalso);
						
					} else if (rand <= 0.82f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TNT);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.LataAceite);
					}
					break;
					

				case 2:
				case 3:

					if (rand <= 0.15f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Pintura);
						
					} else if (rand <= 0.40f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tirachinas);
						
					} else if(rand <= 0.50f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tornado);
						
					} else if(rand <= 0.66f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.GloboFalso);
						
					} else if(rand <= 0.82f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.LataAceite);
						
					} else if(rand <= 0.90f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Turbo);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TNT);
						
					}
					break;

				case 4:
				case 5:
				case 6:

					if (rand <= 0.10f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Pintura);
						
					} else if (rand <= 0.30f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tirachinas);
						
					} else if (rand <= 0.35f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TurboDoble);
						
					} else if (rand <= 0.55f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tornado);
						
					} else if (rand <= 0.75f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TNT);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Turbo);
						
					}
					break;
					
				case 7:
				case 8:

					if (rand <= 0.15f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Turbo);
						
					} else if (rand <= 0.45f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tornado);
						
					} else if (rand <= 0.70f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tirachinas);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TurboDoble);
						
					}
					break;
				}
				
			} else if(!Singleton.isMultiplayer){

				// Opponent tables apply only in single-player. For position 1, LataAceite sits in
				// both the first and the last branch, so its chance is 35% plus 18%, or 53%.
				switch (otherCarPosition) {
				
				case 1:

					if (rand <= 0.35f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.LataAceite);
						
					} else if (rand <= 0.66f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.GloboFalso);
						
					} else if (rand <= 0.82f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TNT);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.LataAceite);
					}
					break;
					
					
				case 2:
				case 3:
					if (rand <= 0.15f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Pintura);
						
					} else if (rand <= 0.40f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tirachinas);
						
					} else if(rand <= 0.42f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tornado);
						
					} else if(rand <= 0.65f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.GloboFalso);
						
					} else if(rand <= 0.90f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Turbo);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TNT);
						
					}
					break;
					
				case 4:
				case 5:
				case 6:
					if (rand <= 0.10f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Pintura);
						
					} else if (rand <= 0.30f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tirachinas);
						
					} else if (rand <= 0.35f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TurboDoble);
						
					} else if (rand <= 0.40f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tornado);
						
					} else if (rand <= 0.60f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TNT);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Turbo);
						
					}
					break;
					
				case 7:
				case 8:

					if (rand <= 0.40f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Turbo);
						
					} else if (rand <= 0.50f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tornado);
						
					} else if (rand <= 0.60f) {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.Tirachinas);
						
					} else {
						otherCar.SendMessage ("AssignWeapon", KartWeapon.weaponTypes.TurboDoble);
						
					}
					break;
				}

			}
		}
	}


	void ShowRender(){


		// Undoes the hiding from OnTriggerEnter so the pickup can be taken again.
		renderer.enabled = true;
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}

}
