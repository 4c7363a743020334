/*
 * Shows a short-lived message on a UILabel. ShowError, usually reached through BroadcastMessage,
 * sets the text and starts a coroutine that clears it after showTime seconds. The scale captured
 * in Awake is reapplied every frame, and again on disable, destroy and quit, so the label keeps
 * its size.
 */
using UnityEngine;
using System.Collections;

public class ErrorLabel : Photon.MonoBehaviour 
{
	private UILabel MyLabel;
	private float showTime = 2f;
	public Vector3 myScale = Vector3.one;
	void Awake()
	{
		myScale 		= transform.localScale;
		MyLabel 		= GetComponent<UILabel>();
		MyLabel.text 	= string.Empty;
		// ResizeFreely lets the label grow to fit any message instead of clipping it.
		MyLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
	}

	void Update()
	{
		if (transform.localScale != myScale)
		{
			transform.localScale = myScale;
		}
	}
	
	public void ShowError(string _msg)
	{
		MyLabel.text = _msg;
		transform.localScale = myScale;
		// A newer message restarts the fade, so it shows for the full showTime.
		StopAllCoroutines();
		StartCoroutine(FadeOut());
	}
	
	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(showTime);
		MyLabel.text = string.Empty;
		transform.localScale = myScale;
	}
	
	void OnDestroy()
	{
		MyLabel.text = string.Empty;
		transform.localScale = myScale;
	}
	
	void OnDisable()
    {
		MyLabel.text = string.Empty;
		transform.localScale = myScale;
    }
	
	void OnApplicationQuit()
    {
		MyLabel.text = string.Empty;
		transform.localScale = myScale;
    }
}
