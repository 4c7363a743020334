/*
 * Drives the single-track selection screen. Start merges saved lock, best time and medal data from
 * Singleton.trackList into the tracks array, and index picks which entry UpdateScreen shows.
 * GoToLeft and GoToRight, called by the arrow buttons, move index one step within 0 to
 * tracks.Length-1 and redraw. After each redraw, infoTrack holds the shown entry, which the NEXT
 * button reads.
 */
using UnityEngine;

public class LogicSelectTrack : MonoBehaviour {
	
	// Estructuras de datos
	public InfoTrack [] tracks;

	
	// Objetos desde inspector
	public UIImageButton leftButton;
	public UIImageButton rightButton;
	public InfoTrack infoTrack;

	// Referencias para las texturas
	public UISprite miniature;
	public UISprite medal;
	public UISprite locked;
	public UISprite weather;

	public UILabel trackName;
	public UILabel trackDistance;
	public UILabel trackBestTime;
	
	// Variables privadas
	private int index;

	// Use this for initialization
	void Start () {
		LoadTrackData();
		UpdateScreen();
	}

	public void GoToLeft() {
		if (index > 0) {
			index--;
			UpdateScreen();
		}
	}
	
	public void GoToRight() {
		if (index < tracks.Length - 1) {
			index++;
			UpdateScreen();
		}
	}

	/// <summary>
	/// Loops over Singleton.NUM_PISTAS rather than tracks.Length, so both arrays need at least that
	/// many entries.
	/// </summary>
	void LoadTrackData() {
		for(int i = 0; i < Singleton.NUM_PISTAS; i++) {
			tracks[i].isLocked = Singleton.GetInstance().trackList[i].isLocked;
			tracks[i].bestTime = Singleton.GetInstance().trackList[i].bestTime;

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
		infoTrack = tracks[index];

		//Mostrar los botones correctos
		if (index <=0){
			leftButton.gameObject.SetActive(false);
		} else {
			if (leftButton.gameObject.activeSelf==false) {
				leftButton.gameObject.SetActive(true);
			}
		}
		if (index >=tracks.Length-1){
			rightButton.gameObject.SetActive(false);
		} else {
			if (rightButton.gameObject.activeSelf==false) {
				rightButton.gameObject.SetActive(true);
			}
		}

		miniature.spriteName = infoTrack.idName;
		
		string weatherSprite;
		switch (infoTrack.weather) {
		case InfoTrack.Weather.Rainy:
			weatherSprite = "ClimaLluvia";
			break;
		default:
			weatherSprite = "ClimaSol";
			break;
			
		}
		weather.spriteName = weatherSprite;
		
		string medalSprite;
		switch (infoTrack.medal) {
		case InfoTrack.Medal.Gold:
			medalSprite = "MedallaOro";
			break;
		case InfoTrack.Medal.Silver:
			medalSprite = "MedallaPlata";
			break;
		case InfoTrack.Medal.Bronze:
			medalSprite = "MedallaBronce";
			break;
		default:
			medalSprite = "MedallaIncognita";
			break;
		}
		medal.spriteName = medalSprite;
		
		locked.gameObject.SetActive(infoTrack.isLocked);
		
		trackName.text = infoTrack.trackName;
		trackDistance.text = infoTrack.miles.ToString();
		
		// float.MaxValue marks a track with no recorded time.
		if(infoTrack.bestTime == float.MaxValue) {
			trackBestTime.text = "--:--";
		} else {
			trackBestTime.text = FormatTime(infoTrack.bestTime);
		}
	}
	
	/// <summary>
	/// Truncates to whole seconds: 125.7 gives 2 minutes and 125 % 60 = 5 seconds, shown as
	/// "02:05".
	/// </summary>
	private string FormatTime(float time) {
		int minutes = (int) (time/60);
		int seconds = ((int) time) % 60;
		string niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);
		
		return niceTime;
	}
}
