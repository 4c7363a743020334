/*
 * Toggles a low/high graphics quality setting from a UI button and saves it in PlayerPrefs under
 * "LowQuality", which defaults to "true". Start applies the stored value: it picks the button
 * sprite and puts the matching shader on every material in MaterialList, and in high mode it also
 * sets an outline width. Each release flips the flag, saves it and applies it again the same way.
 * It then messages the pedestal and character objects so they reread the preference.
 */
using UnityEngine;

public class BotonGraphicQuality : MonoBehaviour {
	private Shader LowShader;
	private Shader HighShader;
	public Material[] MaterialList;
	public GameObject peana;
	public GameObject CharacterLogicObj;
	
	private UISprite mySprite;
	private bool isLowQuality=true;
	
	private string botonHigh = "boton-calidad-alta";
	private string botonLow = "boton-calidad-baja";
	
	// Use this for initialization
	void Start () {
		LowShader = Shader.Find("Toony Colors Pro/Normal/OneDirLight/Basic");
		HighShader =  Shader.Find("Toony Colors Pro/Outline/OneDirLight/Basic Rim");
		mySprite = GetComponentInChildren<UISprite>();
		// The value is saved with bool.ToString, so "True" or "False" round-trips through
		// bool.Parse.
		isLowQuality = bool.Parse(PlayerPrefs.GetString("LowQuality","true"));
		if(isLowQuality){
			mySprite.spriteName = botonLow;
		}else{
			mySprite.spriteName = botonHigh;
		}
		mySprite.MarkAsChanged();
		foreach(Material material in MaterialList){
			if(isLowQuality){
				material.shader = LowShader;
			}else{
				material.shader = HighShader;
			}
		}
		if(!isLowQuality){
			foreach(Material material in MaterialList){
				material.SetFloat("_Outline", 0.05f);
			}
		}
	}
	
	void OnPress (bool isPressed) {
		if(enabled){
			// Acts only on release (isPressed false), so one tap toggles exactly once.
			if(!isPressed){
				if(isLowQuality){
					isLowQuality=false;
				}else{
					isLowQuality=true;
				}
				// Saved before the SendMessage calls below, because the receivers read PlayerPrefs
				// rather than this field.
				PlayerPrefs.SetString("LowQuality", isLowQuality.ToString());
				if(isLowQuality){
					mySprite.spriteName = botonLow;
				}else{
					mySprite.spriteName = botonHigh;
				}
				mySprite.MarkAsChanged();
				foreach(Material material in MaterialList){
					if(isLowQuality){
						material.shader = LowShader;
					}else{
						material.shader = HighShader;
					}
				}
				if(!isLowQuality){
					foreach(Material material in MaterialList){
						material.SetFloat("_Outline", 0.05f);
					}
				}
				if(peana != null){
					peana.SendMessage("UpdatePeanaShader");
				}
				if(CharacterLogicObj != null){
					CharacterLogicObj.SendMessage("UpdateCharacterShader");
				}
			}
		}
	}
}
