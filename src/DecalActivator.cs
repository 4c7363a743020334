/*
 * Hides the renderer at start; ActivateDecall shows it and hides it again three seconds later.
 */
using UnityEngine;

public class DecalActivator : MonoBehaviour {

	// Use this for initialization
	void Start () {

		if(renderer.enabled)
			renderer.enabled = false;

	}

	public void ActivateDecall(float _time) {

		renderer.enabled = true;
		Invoke("DisableMe", 3.0f);

	}

	private void DisableMe() {

		renderer.enabled = false;
	}

}
