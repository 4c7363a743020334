/*
 * Drives the kart select screen over the scene instances in karts, which line up by index with
 * kartsPrefabs. indexColor chooses which SKIN_n child is shown. Awake makes every kart kinematic
 * and puts it in garage mode, leaving only the first one active. Each arrow method hides the
 * current kart or skin child before changing index or indexColor. UpdateScreen then shows the new
 * ones, publishes the matching prefab and skin through kartChosen, skinChosen and UpdateKartScr,
 * and hides the arrow buttons at the ends of each range.
 */
using UnityEngine;

public class LogicSelectKart : MonoBehaviour
{
    public GameObject[] kartsPrefabs;
    public GameObject[] karts;
    public Vector3[] kartsPositions;

    public UpdateKartBars UpdateKartScr;

    public UIImageButton leftButton;
    public UIImageButton rightButton;
	public UIImageButton upButton;
	public UIImageButton downButton;

    public GameObject kartChosen;
    public int skinChosen;

    private int index;
	private int indexColor;
    /// <summary>
    /// indexColor runs from 0 to 2, and child names are one-based, so indexColor 2 shows SKIN_3.
    /// </summary>
    private int numberOfColorsPerCar = 3; 
    void Awake () 
    {
        // Set in Awake so these defaults exist before any Start reads kartChosen.
        kartChosen = kartsPrefabs[0];
        UpdateKartScr.kartChosen = kartChosen;
        skinChosen = 0;
		karts[0].GetComponent<Rigidbody>().isKinematic = true;
        karts[0].GetComponent<InfoCar>().SetGarage();


		// The loop starts at 1 because kart 0 stays active as the first one shown.
		for (int i = 1; i != karts.Length; i++) {

			karts [i].GetComponent<Rigidbody> ().isKinematic = true;
            karts[i].GetComponent<InfoCar>().SetGarage();
            karts[i].SetActive(false);
		}
	}

	void Start () 
	{
		
		UpdateScreen ();
	}

	public void GoToLeft()
    {
		if (index > 0)
		{
			karts[index].SetActive(false);
			// The skin child is hidden as well, so returning to this kart later with a different
			// indexColor shows only the new skin.
			karts[index].transform.Find("SKIN_" + (indexColor + 1).ToString()).gameObject.SetActive(false);
			index--;
			UpdateScreen();
		}
	}
	
	public void GoToRight()
	{
		if (index < karts.Length - 1)
		{
			karts[index].transform.Find("SKIN_" + (indexColor + 1).ToString()).gameObject.SetActive(false);
			karts[index].SetActive(false);
			index++;
			UpdateScreen();
		}
	}

    public void GoToUp()
    {
        if (indexColor > 0)
        {
			karts[index].transform.Find("SKIN_" + (indexColor + 1).ToString()).gameObject.SetActive(false);
            indexColor--;
            UpdateScreen();
        }
    }

    public void GoToDown()
    {
        if (indexColor < numberOfColorsPerCar - 1)
        {
			karts[index].transform.Find("SKIN_" + (indexColor + 1).ToString()).gameObject.SetActive(false);
            indexColor++;
            UpdateScreen();
        }
    }

	void UpdateScreen()
	{
		karts [index].SetActive (true);
		karts[index].transform.Find("SKIN_" + (indexColor + 1).ToString()).gameObject.SetActive(true);
		kartChosen = kartsPrefabs[index];
        UpdateKartScr.kartChosen = kartChosen;
        skinChosen = indexColor;
		if (index <= 0)
		{
			leftButton.gameObject.SetActive(false);
		}
		else
		{
			if (!leftButton.gameObject.activeSelf)
				leftButton.gameObject.SetActive(true);
		}
        if (index >= karts.Length - 1)
        {
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            if (!rightButton.gameObject.activeSelf)
                rightButton.gameObject.SetActive(true);
        }
        if (indexColor <= 0)
        {
            upButton.gameObject.SetActive(false);
        }
        else
        {
            if (!upButton.gameObject.activeSelf)
                upButton.gameObject.SetActive(true);
        }
        if (indexColor >= numberOfColorsPerCar - 1)
        {
            downButton.gameObject.SetActive(false);
        }
        else
        {
            if (!downButton.gameObject.activeSelf)
                downButton.gameObject.SetActive(true);
        }
	}
}
