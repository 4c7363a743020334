using System;
using System.Linq;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// The race tracks "Track1".."Track8" (scenes 11..18 of the build). One layout serves all eight: a loop of
	/// waypoints, the sensor ring, the goal, an eight-kart grid, weapon boxes, the HUD and its panels, the cameras
	/// and the sound manager. TrackLayout builds it; the single race puts StartLevel on "Start", a network race
	/// can put StartLevelMP there instead.
	/// </summary>
	public static partial class Scenes
	{
		public const int FirstTrackScene = 11;
		// The loop is a circle of this radius through the goal at the origin, driven towards +z and round to +x.
		const float LoopRadius = 200f;

		static partial void RegisterTracks()
		{
			for (int n = 1; n <= 8; n++)
			{
				int track = n;
				Engine.RegisterScene(FirstTrackScene + track - 1, "Track" + track, () => Track(track));
			}
		}

		/// <summary>What the start script of a track is given: the grid, the waypoints and the first sensor.</summary>
		public class TrackLayout
		{
			public GameObject start, waypoints, playerTest;
			public Transform[] grid;
			public SensorDetector startSensor;
		}

		/// <summary>A single race: the layout with StartLevel on "Start".</summary>
		static void Track(int track)
		{
			TrackLayout layout = BuildTrackLayout(track);
			layout.start.With<StartLevel>(s =>
			{
				s.positions = layout.grid;
				s.carsAvalibles = Karts();
				s.myPlayerTest = layout.playerTest;
				s.waypointsTrack = layout.waypoints;
				s.startSensor = layout.startSensor;
			});
		}

		// A point of the loop at the given angle (degrees), moved sideways by offset (metres, + to the right).
		static Vector3 OnLoop(float degrees, float offset = 0f)
		{
			float a = degrees * Mathf.Deg2Rad, r = LoopRadius - offset;
			return new Vector3(LoopRadius - r * Mathf.Cos(a), 0f, r * Mathf.Sin(a));
		}

		// An object on the loop, facing the way the karts drive.
		static GameObject Place(GameObject go, float degrees, float offset = 0f)
		{
			go.transform.position = OnLoop(degrees, offset);
			go.transform.rotation = Quaternion.Euler(0f, degrees, 0f);
			return go;
		}

		static GameObject Trigger(GameObject go, float x, float y, float z)
		{
			return go.With<BoxCollider>(b => { b.size = new Vector3(x, y, z); b.isTrigger = true; });
		}

		static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false, false); }

		/// <summary>Everything a track holds but its start script, which goes on the returned "Start" object.</summary>
		public static TrackLayout BuildTrackLayout(int track)
		{
			TrackLayout layout = new TrackLayout();

			// Cameras: the main one follows the player (StartLevel sets its target), the end cameras look at a kart.
			GameObject cam = O("Main Camera", tag: "MainCamera", y: 5f, z: -60f).With<Camera>().With<AudioListener>().With<SmoothFollow>();
			O("Music", cam).With<AudioSource>(a => { a.clip = Clip("Track" + track + "Music"); a.loop = true; });
			O("RadarCamera", y: 120f).With<Camera>().With<TopCameraFollowPlayer>();
			O("_TimeCounter").With<RaceTotalTimeCounter>();
			GameObject spectators = O("_Spectator Cameras").With<CamerasEndManager>();
			for (int i = 1; i <= 3; i++)
			{
				Place(O("Camera" + i, spectators), i * 90f, -15f).With<Camera>().With<AudioListener>().With<SmoothLookAt>();
				Trigger(Place(O("Trigger" + i, spectators), i * 90f - 20f), 30f, 6f, 4f).With<CamerasEndDetector>();
			}
			O("SoundMngr").With<SoundManager>(s =>
			{
				foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
					f.SetValue(s, Clip(f.Name));
			});

			// The loop: sixteen waypoints and twelve sensors, the goal at the origin, the grid behind it.
			layout.waypoints = O("Waypoints").With<WaypointStarter>().With<DrawGizmo>();
			for (int i = 0; i < 16; i++) Place(O("W" + (i + 1), layout.waypoints), (i + 0.5f) * 360f / 16f).With<WaypointData>();
			GameObject sensors = O("Sensors").With<SensorStarter>();
			for (int i = 0; i < 12; i++) Place(O("S" + (i + 1), sensors), (i + 0.5f) * 30f).With<SensorDetector>();
			layout.startSensor = sensors.transform.Find("S1").GetComponent<SensorDetector>();
			GameObject hud = O("NGUI");
			GameObject endPanel = O("PanelEndRace", hud, active: false).With<UIPanel>();
			GameObject results = Label("LbPositions", endPanel);
			Trigger(O("Goal"), 45f, 6f, 2f).With<LapCounter>(l => { l.panelEndRace = endPanel; l.labelPositions = results.Get<UILabel>(); }).With<Goal>().With<FixStartPosition>();
			Trigger(Place(O("AIManager"), 180f), 30f, 6f, 4f).With<AIManager>();
			Trigger(Place(O("Grass"), 90f, -14f), 8f, 4f, 30f).With<BrekingGrass>();
			Trigger(Place(O("SlopeStart"), 250f), 30f, 6f, 2f).With<SlopeDetector>();
			Trigger(Place(O("SlopeEnd"), 260f), 30f, 6f, 2f).With<SlopeDetector>(d => d.isSlopeStart = false);
			for (int i = 0; i < 4; i++)
				Place(O("WeaponBox" + (i + 1)), 60f, i * 4f - 6f).With<SphereCollider>(c => c.isTrigger = true).With<MeshRenderer>().With<WeaponCollectionable>();
			TrackWeapons(hud);

			// Decorations: billboard trees, a windmill, a propeller, the turning sun and a lava pool that plays its sprite sheet.
			for (int i = 0; i < 4; i++) Place(O("Tree" + (i + 1)), 45f + 90f * i, 20f).With<MeshRenderer>().With<CameraFacingBillboard>();
			Place(O("Windmill"), 135f, -25f).With<MeshRenderer>().With<Rotation>();
			Place(O("Propeller"), 200f, 25f).With<MeshRenderer>().With<Rotacion>();
			O("Sun", y: 80f, z: 300f).With<MeshRenderer>().With<RotationTrack>();
			Place(O("Lava"), 315f, 30f).With<MeshRenderer>(r => r.material.mainTexture = new Texture2D(512, 256) { name = "lava" })
				.With<SpriteSheetXals>(x => { x._uvTieX = 4; x._uvTieY = 2; x.IsLoop = true; });

			layout.start = O("Start", tag: "TrackLogic").With<GUIPositioner>();
			layout.grid = new Transform[8];
			for (int i = 0; i < 8; i++) layout.grid[i] = O("Position" + (i + 1), layout.start, x: i % 2 == 0 ? -3f : 3f, z: -8f - 6f * (i / 2)).transform;
			layout.playerTest = O("PlayerTest", active: false);

			// The HUD: place, lap and weapon, the controls of each input type, the semaphore and the panels.
			GameObject panelHud = O("PanelHUD", hud).With<UIPanel>();
			O("_PositionerMngr").With<PositionerManager>(p =>
			{
				p.lbPlayerPosition = Label("LbPosition", panelHud).Get<UILabel>();
				p.lbPlayerLap = Label("LbLap", panelHud).Get<UILabel>();
			});
			Sprite("SpriteVacio", panelHud, "MARCO_Icon");
			GameObject controls = O("PanelControls", hud).With<UIPanel>();
			GameObject inputs = O("NGUI_InputControls", controls);
			GameObject acel = O("Acelerometer", inputs), wheel = O("Wheel", inputs), side = O("SideButtons", inputs);
			foreach (GameObject set in new[] { acel, wheel, side })
				foreach (string b in set == side ? new[] { "FIRE", "BRAKE", "LEFT", "RIGHT" } : new[] { "FIRE", "BRAKE" })
					Button(b, set).With<NGUI_Button>();
			O("Joystick", wheel).With<EasyJoystick>();
			Action<NGUI_SelectInput> input = s =>
			{
				Func<GameObject, string, NGUI_Button> button = (set, name) => set.transform.Find(name).GetComponent<NGUI_Button>();
				s.Acel_Object = acel; s.FireButton = button(acel, "FIRE"); s.BrakeButton = button(acel, "BRAKE");
				s.Joystick_Object = wheel; s.WheelJoystick = wheel.transform.Find("Joystick").GetComponent<EasyJoystick>();
				s.FireButton1 = button(wheel, "FIRE"); s.BrakeButton1 = button(wheel, "BRAKE");
				s.SideButtons_Object = side; s.FireButton2 = button(side, "FIRE"); s.BrakeButton2 = button(side, "BRAKE");
				s.rightButton = button(side, "RIGHT"); s.leftButton = button(side, "LEFT");
			};
			// PlayerControllerFinal1 reads "NGUI_InputControls", KartWeapon reads "NGUI": both hold the same controls.
			inputs.With(input);
			hud.With(input);
			Sprite("WheelSprite", wheel, "volante").With<WheelSprite>(w => w.WheelJoystick = inputs.Get<NGUI_SelectInput>());
			O("PanelSemaphore", hud).With<UIPanel>().With<Semaphore>(s =>
			{
				s.bg = Sprite("bg", s.gameObject, "semaforo", active: false).Get<UISprite>();
				s.red1 = Sprite("red1", s.gameObject, "semaforo-rojo", active: false).Get<UISprite>();
				s.red2 = Sprite("red2", s.gameObject, "semaforo-rojo", active: false).Get<UISprite>();
				s.green = Sprite("green", s.gameObject, "semaforo-verde", active: false).Get<UISprite>();
				s.redFX = Clip("SemaphoreRed");
				s.greenFX = Clip("SemaphoreGreen");
			});

			// Pause, end of race and no-gas panels with their buttons.
			UIPanel pause = O("PanelPause", hud, active: false).With<UIPanel>().Get<UIPanel>();
			UIPanel noGas = O("PanelNotEnoughGas", hud, active: false).With<UIPanel>().Get<UIPanel>();
			Label("LbNotEnoughGas", noGas.gameObject, "Not enough gas");
			Action<GameObject, BotonesInGame.TipoBoton> inGame = (parent, tipo) => Button(tipo.ToString(), parent).With<BotonesInGame>(b =>
			{
				b.tipo = tipo; b.pnlPause = pause; b.pnlEndRace = endPanel.Get<UIPanel>(); b.notEnoughtGas = noGas;
			});
			inGame(controls, BotonesInGame.TipoBoton.PAUSE);
			foreach (BotonesInGame.TipoBoton tipo in new[] { BotonesInGame.TipoBoton.RESUME, BotonesInGame.TipoBoton.RETRY, BotonesInGame.TipoBoton.MAIN_MENU })
				inGame(pause.gameObject, tipo);
			foreach (BotonesInGame.TipoBoton tipo in new[] { BotonesInGame.TipoBoton.RETRY, BotonesInGame.TipoBoton.NEXT, BotonesInGame.TipoBoton.MAIN_MENU })
				inGame(endPanel, tipo);
			GameObject posted = O("PostedPanel", endPanel, active: false).With<UIPanel>();
			Label("FacebookMsgLabel", posted);
			Button("Facebook Button", endPanel).With<UIImageButton>().With<BotonFacebook>(b => { b.isEndRace = true; b.onPostPanel = posted; });
			Button("Twiter Button", endPanel).With<UIImageButton>().With<BotonTwitter>(b => { b.isEndRace = true; b.onPostPanel = posted; b.image = new Texture2D(256, 256) { name = "kartoon-share" }; });
			O("BackButton", hud).With<AndroidBackButton>(b => { b.tipo = AndroidBackButton.TipoAccion.POPUP_PAUSE; b.pnlPause = pause; });
			return layout;
		}
	}
}
