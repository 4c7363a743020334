using System;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>The options (6) and scores (7) screens; the main menu (1) is in Scenes.cs.</summary>
	public static partial class Scenes
	{
		static partial void RegisterMenus()
		{
			Engine.RegisterScene(Singleton.SCENE_OPTIONS, "Options", Options);
			Engine.RegisterScene(Singleton.SCENE_SCORES, "Scores", Scores);
		}

		/// <summary>A button with its caption: a Background sprite and a Label.</summary>
		static GameObject Captioned(string name, GameObject parent, string caption)
		{
			GameObject go = Button(name, parent);
			go.transform.Find("Background").GetComponent<UISprite>().spriteName = "boton";
			Label("Label", go, caption);
			return go;
		}

		/// <summary>Scene 6: control type, graphics quality, player name, reset of progress.</summary>
		static void Options()
		{
			O("Main Camera", tag: "MainCamera").With<Camera>();
			GameObject root = O("UI Root");
			GameObject loading = Label("LoadingMsg", root, "Loading...", active: false);
			GameObject panel = O("Panel", root).With<UIPanel>();
			// The control buttons broadcast SelectionChanged to their grandparent, UI Root.
			foreach (BotonesOpciones.TipoBoton tipo in Enum.GetValues(typeof(BotonesOpciones.TipoBoton)))
				Captioned(tipo.ToString(), panel, tipo.ToString().Replace('_', ' ')).With<BotonesOpciones>(b => { b.tipo = tipo; b.loadingMsg = loading; });
			// The kart stand shown beside the quality button, with the kart materials it switches.
			GameObject peana = O("Peana").With<MeshRenderer>(r => r.material = new Material(Shader.Find("Toony Colors Pro/Normal/OneDirLight/Basic")) { name = "peana" }).With<GraphicQualityChanger>();
			Material[] karts = { new Material(Shader.Find("Diffuse")) { name = "kart" }, new Material(Shader.Find("Diffuse")) { name = "character" } };
			Button("GRAPHIC_QUALITY", panel).With<BotonGraphicQuality>(b => { b.MaterialList = karts; b.peana = peana; });
			Captioned("DELETE_DATA", panel, "DELETE DATA").With<BorrarDatos>();
			Label("Label", O("UserName", panel).With<UIInput>().With<UserNameInput>());
			O("BackButton", root).With<AndroidBackButton>(b => { b.tipo = AndroidBackButton.TipoAccion.BACK; b.loadingMsg = loading; });
		}

		/// <summary>Scene 7: mode panel, track panel and the five best of a track; Google Play's boards.</summary>
		static void Scores()
		{
			O("Main Camera", tag: "MainCamera").With<Camera>();
			GameObject root = O("UI Root");
			GameObject loading1 = Label("LoadingMsg1", root, "Loading...", active: false), loading2 = Label("LoadingMsg2", root, "Loading...", active: false);
			GameObject main = O("PanelMain", root).With<UIPanel>();
			GameObject tracks = O("PanelTracks", root, active: false).With<UIPanel>();
			GameObject scores = O("PanelScores", root, active: false).With<UIPanel>();
			UILabel table = Label("LabelScores", scores).Get<UILabel>();
			foreach (BotonesScores.TipoBoton tipo in Enum.GetValues(typeof(BotonesScores.TipoBoton)))
			{
				int track = tipo - BotonesScores.TipoBoton.TRACK01;
				bool isTrack = track >= 0 && track < 8;
				Captioned(tipo.ToString(), isTrack ? tracks : main, isTrack ? TrackNames[track] : tipo.ToString()).With<BotonesScores>(b =>
				{
					b.tipo = tipo; b.PanelMain = main; b.PanelTracks = tracks; b.PanelScores = scores; b.labelScores = table;
					b.loadingMsg1 = loading1; b.loadingMsg2 = loading2;
				});
			}
			// Google Play's own leaderboard buttons, named by their type (TRACK1..TRACK8, BACK).
			GameObject google = O("PanelGooglePlay", main);
			foreach (GooglePlayScores.TipoBoton tipo in Enum.GetValues(typeof(GooglePlayScores.TipoBoton)))
				Captioned(tipo.ToString(), google, "Google Play " + tipo).With<GooglePlayScores>(b => b.tipo = tipo);
			O("BackButton", root).With<AndroidBackButtonScores>(b =>
			{
				b.tipo = AndroidBackButtonScores.TipoAccion.BACK; b.panelMain = main; b.panelTracks = tracks; b.panelScores = scores;
				b.loadingMsg1 = loading1; b.loadingMsg2 = loading2;
			});
		}
	}
}
