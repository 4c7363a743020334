/*
 * On its first Update, shows this object's renderer, colored red unless the root's name contains
 * "IAKart".
 */
using UnityEngine;

public class RadarStarter : MonoBehaviour {

	private bool isPlayer	=	false;
	private bool isInicialized	=	false;

	void Inicialize(){ 
		if(!transform.root.name.Contains("IAKart")){
			renderer.material.color	=	Color.red;
		}
		renderer.enabled	=	true;

		isInicialized	=	true;
	}

	void Update () {
		if(!isInicialized)	Inicialize();
	}
}
