/*
 * Shows one car from cars at initialPosition and paints every renderer under it with a texture
 * from that car's InfoCar colors. updateCar replaces the shown instance, resets the color to the
 * first entry, paints the car and then puts it in garage mode.
 */
using UnityEngine;

public class GUIGarage : MonoBehaviour
{
	public GameObject[] cars;
	
	private int index;
	private bool showRightButton = true;
	private bool showLeftButton;
	
	private int indexColor;
	private bool showDownButtonColor = true;
	private bool showUpButtonColor;
	
	private InfoCar infoCar;
	private GameObject car3D;
	public Vector3 initialPosition;
	private float val;
	
	void Start ()
	{
		updateCar();
	}
	
	void Update ()
	{
		
		
		
	}
	
	void updateCar()
	{
		Destroy( car3D);
		car3D = (GameObject) Instantiate( cars[index], initialPosition, Quaternion.identity );
		infoCar = car3D.GetComponent<InfoCar>();
		// Each newly shown car starts on its first color.
		indexColor = 0;
		showUpButtonColor = false;
		showDownButtonColor = true;
		updateColorCar();
		infoCar.SetGarage();
	}
	
	void updateColorCar()
	{
		Renderer [] renderers = car3D.GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in renderers)
		{
			renderer.material.mainTexture = infoCar.colors[indexColor];
			
		}
	}
}
