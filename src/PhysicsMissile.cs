using UnityEngine;

public class PhysicsMissile : MonoBehaviour {

	public Transform target;
	public float accuracy = 10f;	// fuerza adicional hacia delante aplicada cada frame
	public float speed = 10f;

	private Transform MyTransform;
	private CamerasEndManager FinalRaceCamerasMngr;
	// Use this for initialization
	void Start () {

		MyTransform = transform;
		// si el misil tiene sonido, se le ajusta el volumen de efectos
		if(audio != null) {
			// Effects volume scaled to 80 %.
			audio.volume = Singleton.GetInstance().volumeFX*0.8f;
		}

		// GameObject.Find returns null if the object is absent, so GetComponent throws before the
		// null check. The check only catches a missing component.
		FinalRaceCamerasMngr = GameObject.Find ("_Spectator Cameras").GetComponent<CamerasEndManager>();
		if (FinalRaceCamerasMngr == null) {
			Debug.Log("ERROR: No se ha encontrado el manager de las Camaras Espectador");
		}

	}
	
	// Update is called once per frame
	void Update () {

		// With no target the missile gets no force and drifts under physics alone.
		if (target == null) {
			return;
		}

		MyTransform.LookAt (target.position);

		// el misil mira hacia el target y se empuja hacia delante
		rigidbody.AddRelativeForce (new Vector3(0, 0, accuracy));

		// VelocityChange adds speed every frame regardless of mass; the body's drag (and on
		// network missiles a SimpleVelocityLimiter) holds it to a top speed.
		rigidbody.AddRelativeForce (new Vector3(0, 0, speed),ForceMode.VelocityChange);

		if(FinalRaceCamerasMngr.isPlayerArrived && FinalRaceCamerasMngr.isEndRace) {
			if(audio != null) {
				audio.Stop ();
			}
		}
	}

	public void SetTarget(Transform _target) {
		target = _target;
	}



}
