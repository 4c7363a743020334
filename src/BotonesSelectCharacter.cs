/*
 * Routes the character-selection buttons to the LogicSelectCharacter component on the object found
 * by that name. The arrow buttons move its selection. NEXT checks the gas tank first: when it is
 * empty, it shows a warning for three seconds plus a reload or shop panel. Otherwise it stores the
 * chosen character in the Singleton and loads the next scene. In single player it also fills the
 * AI opponents with every other character, each in a randomly chosen skin.
 */
using UnityEngine;

public class BotonesSelectCharacter : MonoBehaviour {
	LogicSelectCharacter logic;
	public GameObject panelNotEnoughtGas;
	public GameObject ReloadGasPanel;
	public GameObject GoToShopPanel;
	public TipoBoton tipo;
	public GameObject loadingMsg;
	
	public enum TipoBoton { LEFT_BUTTON, RIGHT_BUTTON, UP_BUTTON, DOWN_BUTTON, NEXT_BUTTON };
	
	// Use this for initialization
	void Start () {
		logic = GameObject.Find("LogicSelectCharacter").GetComponent<LogicSelectCharacter>();
		if(logic==null){
			Debug.LogError ("No se ha encontrado logicSelectCharacter en la pantalla de SelectCharacter");
		}
	}
	
	void OnPress (bool isPressed) {
		if(enabled && isPressed == false){
			switch(tipo){
			case TipoBoton.LEFT_BUTTON:
				logic.GoToLeft();
				break;
			case TipoBoton.RIGHT_BUTTON:
				logic.GoToRight();
				break;
			case TipoBoton.UP_BUTTON:
				logic.GoToUp();
				break;
			case TipoBoton.DOWN_BUTTON:
				logic.GoToDown();
				break;
			case TipoBoton.NEXT_BUTTON:
				if(Singletone<InAppShop>.instance.gasTank == 0){
					panelNotEnoughtGas.SetActive(true);
					// Invoke calls the method by name after three seconds, and that method hides
					// only the warning, so the reload or shop panel stays open.
					Invoke("DisableNotEnoughtGasPanel",3f);
					// Equal amounts count as affordable: a price of 50 with 50 gold shows the
					// reload panel.
					if(Singletone<InAppShop>.instance.reloadGasPrice <= Singletone<InAppShop>.instance.goldCurrency){
						ReloadGasPanel.SetActive(true);
					}else{
						GoToShopPanel.SetActive(true);
					}
				}else{
					loadingMsg.SetActive(true);
					// indexColor 0 selects the skin-1 arrays and any other value selects skin 2.
					// The same index then reads both the object and its name.
					GameObject[] characters = logic.indexColor == 0 ? logic.characteresLowPolySkin1 : logic.characteresLowPolySkin2;
					string[] names = logic.indexColor == 0 ? logic.nameSkin1 : logic.nameSkin2;
					GameObject characterSelected = characters[logic.index];
					string characterSelectedName = names[logic.index];
					if(Singleton.isMultiplayer){
						Singleton.GetInstance().characterSelectedMP = characterSelected;
						Application.LoadLevel(Singleton.SCENE_MENU_MULTIPLAYER);
					}else{
						Singleton.GetInstance().characterSelected = characterSelected;
						Singleton.GetInstance().characterSelectedName = characterSelectedName;
						// Sized one less than the character count, because the player's own
						// character is left out.
						Singleton.GetInstance().characteresIASelected = new GameObject[logic.characteresLowPolySkin1.Length-1];
						Singleton.GetInstance().charactersIASelectedNames = new string[logic.characteresLowPolySkin1.Length-1];
						int i=0;
						for(int characterIndex = 0; characterIndex != logic.characteresLowPolySkin1.Length; characterIndex++){
							if(characterIndex != logic.index){
								if(Random.value < 0.5f){
									// Example with 4 characters and player index 1: character 0
									// fills slot 0, character 1 sets i, and characters 2 and 3
									// fill slots 1 and 2.
									Singleton.GetInstance().characteresIASelected[characterIndex-i] = logic.characteresLowPolySkin1[characterIndex];
									Singleton.GetInstance().charactersIASelectedNames[characterIndex-i] = logic.nameSkin1[characterIndex];
								}else{
									Singleton.GetInstance().characteresIASelected[characterIndex-i] = logic.characteresLowPolySkin2[characterIndex];
									Singleton.GetInstance().charactersIASelectedNames[characterIndex-i] = logic.nameSkin2[characterIndex];
								}
							}else{
								// After passing the player's own index, later characters shift
								// down one slot through characterIndex-i.
								i=1;
							}
						}
						Application.LoadLevel(Singleton.GetInstance().trackSelected);
					}
				}
				break;
			}
		}
	}
	void DisableNotEnoughtGasPanel(){
		panelNotEnoughtGas.SetActive(false);
	}
}
