/*
 * When the button is released while the component is enabled, it starts loading the improvements
 * scene and shows the loading message.
 */
using UnityEngine;

public class BotonPurchase : MonoBehaviour {

    public GameObject loadingMsg;

	void Start () 
    {
        
	}
    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (isPressed == false)
            {
                Application.LoadLevel(Singleton.SCENE_IMPROVEMENTS);
                loadingMsg.SetActive(true);

            }
        }
    }
}
