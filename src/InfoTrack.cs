using UnityEngine;
using System.Collections;

/// <summary>
/// One track as the selection screens show it: filled from the scene's inspector values and from
/// Singleton.trackList (lock, best time and medal).
/// </summary>
[System.Serializable]
public class InfoTrack
{
	public enum Medal
	{
		Gold,
		Silver,
		Bronze,
		None
	}
	public enum Weather
	{
		Sunny,
		Rainy
	}

	public bool isLocked;
	public string idName;
	public string trackName;
	public float miles;
	public float bestTime = float.MaxValue;
	public Medal medal = Medal.None;
	public Weather weather = Weather.Sunny;
}
