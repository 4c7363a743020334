/*
 * Shows a 3D preview of one character at initialPosition, picked from per-character arrays of
 * color variants. Start gathers the three inspector arrays into a jagged array and shows character
 * 0, color 0. updateCar destroys the previous preview before creating the new one, so only one
 * exists at a time.
 */
using UnityEngine;

public class GUISelectCharacter : MonoBehaviour {
	public int numberCharacters;
	public GameObject[] character0;
	public GameObject[] character1;
	public GameObject[] character2;
	private GameObject[][] characters;
	private int index=0;
	private bool showLeftButton=false;
	private bool showRightButton=true;
	private int indexColor=0;
	private bool showUpButtonColor=false;
	private bool showDownButtonColor=true;
	private InfoCar infoCar;
	private GameObject car3D;
	public Vector3 initialPosition;
	
	private float val;
	
	// Use this for initialization
	void Start () {
		characters = new GameObject[numberCharacters][];
		characters[0] = character0; characters[1] = character1; characters[2] = character2;
		updateCar();
	}
	void Update () {
		
	}
	private void updateCar(){
		Destroy(car3D);
		car3D = (GameObject)Instantiate(characters[index][indexColor], initialPosition, Quaternion.identity);
		infoCar = car3D.GetComponent<InfoCar>();
		showUpButtonColor=false;
		showDownButtonColor=true;
	}
}
