/*
 * Applies the saved graphics quality to this object's own material. Start caches both shaders,
 * then applies them. UpdatePeanaShader rereads "LowQuality" on every call, so it follows a change
 * saved by the quality button that messages it.
 */
using UnityEngine;

public class GraphicQualityChanger : MonoBehaviour {
	private Shader LowShader;
	private Shader HighShader;
	private bool isLowQuality=true;
	
	// Use this for initialization
	void Start () {
		LowShader = Shader.Find("Toony Colors Pro/Normal/OneDirLight/Basic");
		HighShader =  Shader.Find("Toony Colors Pro/Outline/OneDirLight/Basic Rim");
		isLowQuality = bool.Parse(PlayerPrefs.GetString("LowQuality","true"));
		UpdatePeanaShader();
	}
	
	void UpdatePeanaShader (){
		isLowQuality = bool.Parse(PlayerPrefs.GetString("LowQuality","true"));
		if(isLowQuality){
			renderer.material.shader = LowShader;
		}else{
			renderer.material.shader = HighShader;
			renderer.material.SetFloat("_Outline", 0.05f);
		}
	}
}
