/*
 * Shows the Photon ping once a second in multiplayer: green up to 80 ms, yellow up to 150 ms, red
 * above that. Otherwise the object hides itself.
 */
using UnityEngine;

public class ShowPing : MonoBehaviour {
	
	UILabel labelNGUI;
	
	
	// Use this for initialization
	void Start () {
		labelNGUI = GetComponent<UILabel>();
		if (Singleton.isMultiplayer) {
			InvokeRepeating("GetPing", 1, 1);
		}
		else {
			this.gameObject.SetActive(false);
		}
		
	}
		
	void GetPing() {
		int ping = PhotonNetwork.GetPing();
		Color color = (ping <= 80) ? Color.green : ((ping > 150) ? Color.red : Color.yellow);
		labelNGUI.text = "Ping " + ping.ToString() + " ms";
		labelNGUI.color = color;
	}
}
