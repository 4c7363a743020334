/*
 * Keeps a per-player pass counter at each checkpoint and raises a player's lap at the final goal
 * only when every listed checkpoint agrees. Inicialize seeds a counter with initialLap for each
 * object tagged CPUPlayer. On entry, the counter rises when the player's lap equals it and falls
 * otherwise, and distanceSensor moves by one according to travel direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Goal : MonoBehaviour 
{
	public int initialLap;
	public bool isFinal;
	public Goal[] checkPoints;
	Dictionary<int, int> players = new Dictionary<int, int>();
	
#region Para testear la cosa del sentido de la carrera
	private Vector3 sensorDirection;
	private Vector3 carDirection;
	
	public bool pintar;
#endregion
	
	void Start()
	{
		StartCoroutine("Inicialize");
	}
	
	IEnumerator Inicialize()
	{
		GameObject[] ps = GameObject.FindGameObjectsWithTag("CPUPlayer");
		foreach(GameObject p in ps)
		{
			PlayerPositioner pla = p.GetComponent<PlayerPositioner>();
			players.Add(pla.id, initialLap);
		}
		yield return 0;
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("KartCollider"))
        {
			GameObject Player = other.transform.root.gameObject;
			PlayerPositioner playerPostioner = Player.GetComponent<PlayerPositioner>();
			
			sensorDirection = this.transform.forward;
			carDirection = Player.rigidbody.velocity.normalized;
			float angleBetween = Vector3.Angle(sensorDirection,carDirection);
			// An angle of 90 degrees or less against this trigger's forward axis counts as forward
			// travel and adds one; any wider angle subtracts one.
			if(angleBetween <= 90f && angleBetween >= -90f)
			    playerPostioner.distanceSensor++;
			else if (angleBetween > 90f || angleBetween < -90f)
				playerPostioner.distanceSensor--;
			
			int localLap = players[playerPostioner.id];
			//Si son iguales se toca el checkpoint correcto
			if(playerPostioner.lap == localLap)
			{
				players[playerPostioner.id]++;
				if(isFinal && checkAllCheckpoints(playerPostioner.id, localLap))
				{
					playerPostioner.lap++;
				}
			}else
			{
				players[playerPostioner.id]--;
			}
			
        }
	}
	
	bool checkAllCheckpoints(int idPlayer, int localLap)
	{
		bool isOk = true;
		for(int i = 0; i != checkPoints.Length; i++)
			{
				int value = checkPoints[i].players[idPlayer];
				// localLap is the value read before this goal's increment, so each checkpoint must
				// read localLap+1; with localLap 0, every checkpoint needs 1.
				isOk = isOk && value-1 == localLap;
			}
		return isOk;
	}
}
