/*
 * Holds one car's race entry for multiplayer standings.
 */
using UnityEngine;

public class PositionsDataMP{
	public GameObject carObj;
	public string carName;
	public int carPosition;
	public string carTime;
	public bool createdByMasterClient;
}
