/*
 * Scales a kart's AICarv3 speed when its box collider enters this trigger, by initialBonus on lap
 * 1 and by a random factor from 0 to bonus on later laps.
 */
using UnityEngine;

public class AIManager : MonoBehaviour {

	public float initialBonus = 1.2f;
	public float bonus = 1.16f;
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider)){

			Transform car = other.transform.root;
			AICarv3 aiCar = car.GetComponent<AICarv3>();
			if(car.GetComponent<PlayerPositioner>().lap == 1){
				//first lap
				aiCar.speed *= initialBonus;
				// Lowered after each kart, so later first-lap arrivals get a smaller boost.
				initialBonus -= Random.Range(0.01f, 0.1f);

			}else{
				//next laps
				aiCar.speed *= Random.Range(0f, bonus);
			}
		}
	}
}
