/*
 * Builds the grid of track cells for the championship screen. Start first copies saved lock, best
 * time and medal data from Singleton.trackList into the inspector-set tracks array. It then
 * creates one cell per track and fills that cell's sprites, label and SelectTrackChampion. Both
 * loops run Singleton.NUM_PISTAS times, so tracks must hold at least that many entries. The
 * miniature, medal, locked, weather and trackName fields are overwritten for every cell and end up
 * pointing at the last cell's widgets.
 */
using UnityEngine;

public class GeneradorTracksChampion : MonoBehaviour {

	
	// Objetos desde inspector
	public GameObject trackPrefab;
	
	// Estructuras de datos
	public InfoTrack[] tracks;
	public InfoTrack infoTrack;

	// Referencias para las texturas
	public UISprite miniature;
	public UISprite medal;
	public UISprite locked;
	public UISprite weather;

	public UILabel trackName;

	// Nombre de las sprites
	private const string LABEL_NAME = "LabelName";
	private const string MINIATURE_NAME = "Miniature Background";
	private const string LOCK_NAME = "Lock";
	private const string MEDAL_NAME = "Medal";
	private const string WEATHER_NAME = "Weather";


	// Use this for initialization
	void Start () {
		LoadTrackData();
		UpdateScreen();
	}

	void LoadTrackData() {
		for(int i = 0; i < Singleton.NUM_PISTAS; i++) {
			
			if(Singleton.isMultiplayer) {
				tracks[i].isLocked = false;
			} else {
				tracks[i].isLocked = false;
			}


			tracks[i].bestTime = Singleton.GetInstance().trackList[i].bestTime;
			
			// medalType 0, 1 and 2 map to Gold, Silver and Bronze; any other value, such as -1 or
			// 3, leaves the track with no medal.
			if(Singleton.GetInstance().trackList[i].medalType == 0)
			{
				tracks[i].medal = InfoTrack.Medal.Gold;
			}
			else if(Singleton.GetInstance().trackList[i].medalType == 1)
			{
				tracks[i].medal = InfoTrack.Medal.Silver;
			}
			else if(Singleton.GetInstance().trackList[i].medalType == 2)
			{
				tracks[i].medal = InfoTrack.Medal.Bronze;
			}
			else
			{
				tracks[i].medal = InfoTrack.Medal.None;
			}
		}
	}
	
	void UpdateScreen() {
		
		for(int i = 0; i < Singleton.NUM_PISTAS; i++) {
			
			infoTrack = tracks[i];

			GameObject trackCell = (GameObject)Instantiate(trackPrefab);

			trackCell.transform.parent = this.transform;
			trackCell.transform.localScale = trackPrefab.transform.localScale;

			// Reposition runs after each cell is parented, so the UIGrid lays out every cell added
			// so far.
			GetComponent<UIGrid>().Reposition();

			UILabel[] labels = trackCell.GetComponentsInChildren<UILabel>();
			
			foreach( UILabel label in labels) {
				if (label.name == LABEL_NAME) {
					this.trackName = label;
					break;
				}
			}
			
			// Child sprites are matched by exact GameObject name. If a cell lacks one of the four
			// names, that field keeps the previous cell's sprite, or the inspector value on the
			// first cell.
			UISprite[] sprites = trackCell.GetComponentsInChildren<UISprite>();
			
			foreach( UISprite sprite in sprites) {
				if (sprite.name == MINIATURE_NAME) {
					miniature = sprite;
				} else if (sprite.name == LOCK_NAME) {
					locked = sprite;
				} else if (sprite.name == MEDAL_NAME) {
					medal = sprite;
				} else if (sprite.name == WEATHER_NAME) {
					weather = sprite;
				}
			}
			

			miniature.spriteName = infoTrack.idName;

			
			switch (infoTrack.weather) {
			case InfoTrack.Weather.Rainy:
				weather.spriteName = "ClimaLluvia";
				break;
			default:
				weather.spriteName = "ClimaSol";
				break;
				
			}
			
			switch (infoTrack.medal) {
			case InfoTrack.Medal.Gold:
				medal.spriteName = "MedallaOro";
				break;
			case InfoTrack.Medal.Silver:
				medal.spriteName = "MedallaPlata";
				break;
			case InfoTrack.Medal.Bronze:
				medal.spriteName = "MedallaBronce";
				break;
			default:
				medal.spriteName = "MedallaIncognita";
				break;
			}

			locked.gameObject.SetActive(infoTrack.isLocked);

			
			trackName.text = infoTrack.trackName;

			//Add Track Script and set (ID, TrackName)
			trackCell.GetComponentInChildren<SelectTrackChampion>().trackID = infoTrack.idName;
			// The cell's SelectTrackChampion receives the id and name that it writes to Singleton
			// when pressed.
			trackCell.GetComponentInChildren<SelectTrackChampion>().trackName = infoTrack.trackName;

			if(Singleton.isMultiplayer) {
				trackCell.GetComponentInChildren<SelectTrackChampion>().isLocked = false;
			} else {
				trackCell.GetComponentInChildren<SelectTrackChampion>().isLocked = false;
			}

		}
	}


	private string FormatTime(float time) {
		int minutes = (int) (time/60);
		int seconds = ((int) time) % 60;
		string niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);
		
		return niceTime;
	}
}
