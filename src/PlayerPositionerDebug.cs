/*
 * Ranks karts by how far each has moved along a sensor line. On its first Update it collects
 * PlayerPositioner components from CPUPlayer-tagged objects. Once SetNorth or SetSensor triggers
 * have set north and sensor, it builds a line from the sensor toward north and a perpendicular to
 * it. It then projects each kart onto that line, stores the signed distance in distanceSensor,
 * sorts the list and turns this kart's list index into tempPosition.
 */
using UnityEngine;
using System.Collections;

public class PlayerPositionerDebug : MonoBehaviour 
{
	public Transform north;

	public Transform sensor;
	#region DEBUG
	[Comment("Debug","Variable para debug", "Color.green",5)]
	public int Comment0;
	public bool showDebugGUI;
	int position;
	ArrayList positionsPlayers;
	Vector2 puntoRecta, vectorRecta, vectorPlayer;
	int tempPosition = 8;
	Vector3 myPosition = Vector3.zero;
	bool hasInicialized;
	#endregion
	// Use this for initialization
	void Inicialize()
	{
		// The number of start slots in StartLevel serves as the racer count in the position
		// formula in sortPlayers.
		position = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevel>().positions.Length;
		positionsPlayers = new ArrayList(position);
		GameObject[] players = GameObject.FindGameObjectsWithTag("CPUPlayer");
		foreach(GameObject g in players)
		{
			positionsPlayers.Add(g.GetComponent<PlayerPositioner>());
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if( !hasInicialized )
		{
			Inicialize();
			hasInicialized = true;
		}
		if(north != null && sensor != null)
		{
			Vector3 calcVector = (north.position - sensor.position);
			Debug.DrawRay(sensor.position, calcVector );
			// Rotating calcVector 90 degrees about the vertical axis gives the perpendicular used
			// to drop each kart onto the sensor line.
			Vector3 playerVector = new Vector3(-calcVector.z, calcVector.y, calcVector.x);
			Debug.DrawRay( this.transform.position, playerVector );
			
			puntoRecta = new Vector2(sensor.position.x,sensor.position.z);
			vectorRecta = new Vector2(calcVector.x, calcVector.z);
			vectorPlayer =  new Vector2( playerVector.x, playerVector.z );
			
			sortPlayers();
		}
	}

	/// <summary>
	/// Intersects p1 + s·v1 with p2 + t·v2 in the XZ plane by solving for t, and returns that point
	/// with y left at 0. Example: p1 (0,0), v1 (1,0), p2 (3,4) and v2 (0,1) give t = -4 and the
	/// point (3, 0).
	/// </summary>
	Vector3 calculatePoint(Vector2 p1, Vector2 v1, Vector2 p2, Vector2 v2)
	{
		Vector3 pos = new Vector3();
		float t = ((p1.y - p2.y) * v1.x - (p1.x - p2.x) * v1.y) / 
		          (v1.x * v2.y - v2.x * v1.y);
		float resX = p2.x + (t * v2.x);
		float resY = p2.y + (t * v2.y);
		pos.x = resX;	
		pos.z = resY;
		return pos;
	}
	
	void sortPlayers()
	{
		lock(positionsPlayers)
		{
			foreach(PlayerPositioner player in positionsPlayers)
			{
				// Karts with an infinite distanceSensor are not projected and keep that value for
				// the sort.
				if(player.distanceSensor != Mathf.Infinity && player.distanceSensor != Mathf.NegativeInfinity)
				{
					Vector2 puntoJugador = new Vector2(player.gameObject.transform.position.x, player.gameObject.transform.position.z);
				
					Vector3 resultPoint = calculatePoint(puntoRecta,vectorRecta, puntoJugador, vectorPlayer);
					Vector2 vectorResultPoint = new Vector2(resultPoint.x,resultPoint.z);
					Vector2 resVector = vectorResultPoint - puntoRecta;
					float mag = resVector.magnitude;
					float multi = 1.0f;
					// Negative when the projected point lies behind the sensor along its line,
					// which turns the distance negative.
					float calcBackForward = Vector2.Dot(resVector, vectorRecta);
					if(calcBackForward < 0)
						multi = -1;
					player.distanceSensor = mag * multi; 
				}
			}
			positionsPlayers.Sort();
			int actualPlayerPositionInList = positionsPlayers.IndexOf(this.gameObject.GetComponent<PlayerPositioner>());
			// Example: with 8 grid slots, 7 karts listed and this kart at index 4, kartsBehind is
			// 2 and tempPosition is 6.
			int kartsBehind = positionsPlayers.Count - (actualPlayerPositionInList + 1);
			tempPosition = position - kartsBehind;
		}
	}
}
