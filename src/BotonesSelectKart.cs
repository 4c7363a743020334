/*
 * Forwards releases of a kart-select screen button to the scene's LogicSelectKart. The four arrow
 * types step through karts or skins. NEXT shows the loading message, copies the chosen kart and
 * skin into the Singleton, then loads the next scene.
 */
using UnityEngine;

public class BotonesSelectKart : MonoBehaviour 
{
    private LogicSelectKart logic;

    public TipoBoton tipo;

    public GameObject loadingMsg;
   
    public enum TipoBoton
    {
        LEFT_BUTTON = 0,
        RIGHT_BUTTON = 1,
        UP_BUTTON = 2,
        DOWN_BUTTON = 3,
        NEXT = 4,
    }
    
	void Start () 
    {
        // The logic object is looked up by name once, in Start, and OnPress uses the cached
        // reference.
        logic = GameObject.Find("LogicSelectKart").GetComponent<LogicSelectKart>();
        if (logic == null) Debug.LogError("No se ha encontrado logicSelectKart en la pantalla de SelectKart");
	}

    void OnPress(bool isPressed)
    {
		if (enabled)
		{
			// Buttons act on release, not on press down.
			if (isPressed == false)
			{
				switch (tipo)
				{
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
				case TipoBoton.NEXT:
        
					loadingMsg.SetActive(true);

						// Multiplayer and single-player keep separate kart and skin fields in the
						// Singleton, and each mode loads its own next scene.
						if (Singleton.isMultiplayer)
						{

							Singleton.GetInstance().kartSelectedMP = logic.kartChosen;
							Singleton.GetInstance().skinSelectedMP = logic.skinChosen;
					Application.LoadLevel(Singleton.SCENE_MENU_MULTIPLAYER);
		
						}
						else
						{
							Singleton.GetInstance().kartSelected = logic.kartChosen;
							Singleton.GetInstance().skinSelected = logic.skinChosen;
							Application.LoadLevel(Singleton.SCENE_SELECT_CHARACTERS);

						}
					break;
				}
			}
		}
    }
}
