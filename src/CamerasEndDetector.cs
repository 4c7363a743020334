/*
 * Watches one trigger volume for the kart whose root object carries the name given to SetCarname,
 * tells the parent its zero-based index once per entry, and re-arms when that kart leaves.
 */
using UnityEngine;

public class CamerasEndDetector : MonoBehaviour {

    private int numTrigger = 1;	
	public bool carDetected = false;
	public string carIAName = string.Empty;
	
	char[] comun = {'T','r','i','g','g','e','r'};
	public string resto = string.Empty;
	// Use this for initialization
	void Start () {
		
	    // TrimStart removes any leading characters from the set, not a fixed prefix, so "Trigger3"
	    // yields "3" and the parent later receives 2.
	    resto = transform.name.TrimStart(comun);
        numTrigger = int.Parse(resto);
	}
	
	public void SetCarname(string _name)
	{
		carIAName = _name;	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(carDetected)
			return;
		if(other.CompareTag("KartCollider") && other.transform.root.name == carIAName)
		{
			carDetected = true;
			transform.parent.SendMessage("CarDetected",numTrigger-1);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(!carDetected)
			return;
		if(other.CompareTag("KartCollider") && other.transform.root.name == carIAName)
		{
			carDetected = false;
		}
	}
}
