using UnityEngine;
using System.Collections;

/// <summary>
/// Race clock on "_TimeCounter": the time played since the race started, that is since the
/// semaphore turned green, or since the last ResetTimer.
/// </summary>
public class RaceTotalTimeCounter : MonoBehaviour {

	private float startTime;
	private bool isRunning = false;
	private Semaphore semaphore;

	void Start () {
		semaphore = (Semaphore)FindObjectOfType(typeof(Semaphore));
	}

	void Update () {
		// The clock starts with the green light.
		if (!isRunning && semaphore != null && semaphore.green.gameObject.activeSelf)
			ResetTimer();
	}

	public void ResetTimer () {
		startTime = Time.time;
		isRunning = true;
	}

	public float GetTotalTimePlayed () {
		return isRunning ? Time.time - startTime : 0f;
	}
}
