using UnityEngine;

/// <summary>
/// At Start, pushes this screen's banner position, size or both to PubliMngr, as chosen in cambio.
/// </summary>
public class AdPositionChanger : MonoBehaviour {



	public TextAnchor posicion = TextAnchor.LowerCenter;
	// Esta línea permite cambiarlo en el inspector, está separado del enum interior para poder utilizar el control de admob del otro tool
	[SerializeField]
	public GADBannerSize tipo = GADBannerSize.BANNER;

	//Esta selección se hace en el inspector
	public enum CPT{None, PosOnly,SizeOnly, Both};
	public CPT cambio = CPT.Both;


	// Use this for initialization
	void Start () {
		// With None the banner keeps whatever position and size it already had.
		switch (cambio) {
			case CPT.PosOnly:
				Singletone<PubliMngr>.instance.ChangePos(posicion);
				break;
			case CPT.SizeOnly:
				Singletone<PubliMngr>.instance.ChangeSize(tipo);
				break;
			case CPT.Both:
				Singletone<PubliMngr>.instance.ChangeBoth(posicion,tipo);
				break;
		}
	}

}
