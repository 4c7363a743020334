/*
 * Plain data holder for one car's object, race position, name and time text.
 */
using UnityEngine;

public class PositionsData {
		public GameObject carObj;
		public int carPosition;
		public string carName;
		public string carTime;
}
