/*
 * Integer codes for choosing reliable or unreliable delivery when sending data.
 */
using UnityEngine;

public class GameCenterDataSendType  {

	public const int RELIABLE	= 0;
	public const int UNRELIABLE	= 1;

}
