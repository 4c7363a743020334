/*
 * Drives a character select screen. index picks one of characters and indexColor one of its skins;
 * each arrow method changes one of them and calls UpdateScreen. UpdateScreen shows the current
 * character's mesh, applies its skin texture and name label, hides the arrow buttons at the ends
 * of each range, and stores the current character in character. Start reads the quality setting to
 * choose between a plain and an outlined toon shader for all characters.
 */
using UnityEngine;

public class LogicSelectCharacter : MonoBehaviour
{
    public GameObject[] characters;
    public GameObject[] characteresLowPolySkin1;
    public GameObject[] characteresLowPolySkin2;
    public UIImageButton leftButton;
    public UIImageButton rightButton;
    public UIImageButton upButton;
    public UIImageButton downButton;
    public UILabel lblName;

    public int index;
    public int indexColor;
    public GameObject character;

	Shader LowShader, HighShader;
	public string[] nameSkin1 = new string[8];
	public string[] nameSkin2 = new string[8];

    /// <summary>
    /// Upper bound for indexColor: with 2, indexColor stays 0 or 1.
    /// </summary>
    int numberOfColorsPerCharacter = 2;

    public Vector3 positionCharactersLowPoly = new Vector3(0.05f, -0.05f, 0.05f);

	bool isLowQuality = true;

    void Start ()
    {
		LowShader = Shader.Find("Toony Colors Pro/Normal/OneDirLight/Basic");
		HighShader = Shader.Find("Toony Colors Pro/Outline/OneDirLight/Basic Rim");

		// The setting is stored as a string and parsed as a bool, with "true" as the default, so a
		// missing key means low quality.
		isLowQuality = bool.Parse(PlayerPrefs.GetString ("LowQuality", "true"));

		UpdateCharacterShader ();

        UpdateScreen();
    }

	public void UpdateCharacterShader () {

		// The setting is read again here so that a later call picks up a changed value.
		isLowQuality = bool.Parse(PlayerPrefs.GetString ("LowQuality", "true"));

		foreach(GameObject character in characters) {
			character.GetComponentInChildren<SkinnedMeshRenderer>().material.shader = isLowQuality ? LowShader : HighShader;

			if (!isLowQuality) {
				character.GetComponentInChildren<SkinnedMeshRenderer>().material.SetFloat(
					"_Outline", 0.05f);
			}
		}
	}

    public void GoToLeft()
    {
        if (index > 0)
        {
            // The current mesh is hidden before moving, because UpdateScreen only enables the new
            // one.
            characters[index].GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;

            index--;
            UpdateScreen();
        }
    }

    public void GoToRight()
    {
        if (index < characters.Length - 1)
        {
			characters[index].GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;

            index++;
            UpdateScreen();
        }
    }

    public void GoToUp()
    {
        if (indexColor > 0)
        {
            indexColor--;
            UpdateScreen();
        }
    }

    public void GoToDown()
    {
        if (indexColor < numberOfColorsPerCharacter - 1)
        {
            indexColor++;
            UpdateScreen();
        }
    }

    void UpdateScreen()
    {
		characters[index].GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        if (index <= 0)
        {
            leftButton.gameObject.SetActive(false);
        }
        else
        {
            if (!leftButton.gameObject.activeSelf)
                leftButton.gameObject.SetActive(true);
        }
        if (index >= characters.Length - 1)
        {
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            if (!rightButton.gameObject.activeSelf)
                rightButton.gameObject.SetActive(true);
        }

		// The texture comes from the character's InfoCharacter skins at indexColor, so each
		// character needs at least numberOfColorsPerCharacter skins.
		Texture2D texture = characters[index].GetComponent<InfoCharacter>().skins[indexColor];
        
        characters[index].GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = texture;
        Debug.Log(texture.name);

        // Skin 0 takes its label from nameSkin1 and any other skin from nameSkin2, both indexed by
        // character.
        lblName.text = (indexColor == 0) ? nameSkin1[index] : nameSkin2[index];
        
        if (indexColor <= 0)
        {
            upButton.gameObject.SetActive(false);
        }
        else
        {
            if (!upButton.gameObject.activeSelf)
                upButton.gameObject.SetActive(true);
        }
        if (indexColor >= numberOfColorsPerCharacter - 1)
        {
            downButton.gameObject.SetActive(false);
        }
        else
        {
            if (!downButton.gameObject.activeSelf)
                downButton.gameObject.SetActive(true);
        }

        character = characters[index];
    }
}
