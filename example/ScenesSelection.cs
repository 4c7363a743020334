/*
 * Builds the track, kart and character selection screens, and the kart and driver prefabs that the
 * races share. RegisterSelection ties each screen builder to its scene number. Each builder starts
 * from Screen, makes its arrow buttons through Buttons, and hands those buttons and its labels and
 * sprites to the screen's logic component. Karts and Characters build their prefabs on the first
 * call and keep them in static fields, so every later scene and race gets the same objects; the
 * champion track cell is cached the same way. KartBars feeds both the kart screen's bars and each
 * kart's physics values.
 */
using System;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// Scenes 2 to 5 (track, kart and character selection), and the kart and character prefabs the races use.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// Paired by index with CharacterNames2, and its length sets how many characters the
		/// selection screen and Characters build: eight.
		/// </summary>
		public static readonly string[] CharacterNames1 = { "Rocco", "Lola", "Kenji", "Mia", "Bruno", "Zoe", "Tiko", "Nina" };
		public static readonly string[] CharacterNames2 = { "Rocco Punk", "Lola Star", "Kenji Ninja", "Mia Pirate", "Bruno Chef", "Zoe Astro", "Tiko Surf", "Nina Witch" };
		// The kart screen's bars (0..1): speed, acceleration, tires, control.
		static readonly float[,] KartBars = { { 0.6f, 0.7f, 0.5f, 0.6f }, { 0.7f, 0.5f, 0.6f, 0.5f }, { 0.5f, 0.8f, 0.7f, 0.7f }, { 0.8f, 0.6f, 0.4f, 0.5f } };
		/// <summary>
		/// Prefab caches filled on the first call of Karts and Characters; null means not built
		/// yet.
		/// </summary>
		static GameObject[] karts, characters1, characters2;
		/// <summary>
		/// Built by the first ChampionshipTracks call and reused by later loads of that scene.
		/// </summary>
		static GameObject trackCell;
		/// <summary>
		/// One clip shared by the engine source of every kart; Karts creates it before it builds
		/// any kart.
		/// </summary>
		static AudioClip engineClip;

		static partial void RegisterSelection()
		{
			Engine.RegisterScene(Singleton.SCENE_SELECT_TRACK_QUICK, "SelectTrackQuick", QuickRaceTracks);
			Engine.RegisterScene(Singleton.SCENE_SELECT_TRACK_CHAMPION, "SelectTrackChampion", ChampionshipTracks);
			Engine.RegisterScene(Singleton.SCENE_SELECT_KARTS, "SelectKart", KartSelection);
			Engine.RegisterScene(Singleton.SCENE_SELECT_CHARACTERS, "SelectCharacter", CharacterSelection);
		}

		/// <summary>A selection screen: camera, UI root, loading message and the back key.</summary>
		static GameObject Screen(out GameObject loading, string loadingName = "LoadingMsg", bool loadingShown = false)
		{
			O("Main Camera", tag: "MainCamera").With<Camera>();
			GameObject root = O("UI Root");
			// The chained assignment fills both the out parameter and a local, because C# forbids
			// a lambda from capturing an out parameter, so the back button's lambda uses msg.
			GameObject msg = loading = Label(loadingName, root, "Loading...", active: loadingShown);
			O("BackButton", root).With<AndroidBackButton>(b => { b.tipo = AndroidBackButton.TipoAccion.BACK; b.loadingMsg = msg; });
			return root;
		}

		/// <summary>One image button per value of the script's TipoBoton, named LEFT, RIGHT, UP, DOWN, NEXT, in the enum's order.</summary>
		static GameObject[] Buttons<T, E>(GameObject root, Action<T, E> set) where T : Component where E : struct, Enum
		{
			// Callers index the result by position, so reordering the enum's values changes which
			// button each logic field gets.
			E[] tipos = Enum.GetValues<E>();
			GameObject[] buttons = new GameObject[tipos.Length];
			for (int i = 0; i < tipos.Length; i++)
			{
				// Copied within the iteration so the lambda below does not capture the shared loop
				// index i.
				E tipo = tipos[i];
				// For example, LEFT_BUTTON gives the name LEFT and the sprite boton-left; a value
				// without that suffix keeps its full name.
				string name = tipo.ToString().Replace("_BUTTON", "");
				buttons[i] = Button(name, root).With<UIImageButton>(b => b.normalSprite = "boton-" + name.ToLower()).With<T>(c => set(c, tipo));
			}
			return buttons;
		}

		static UIImageButton Image(GameObject button) { return button.Get<UIImageButton>(); }

		/// <summary>Scene 2: one track at a time, browsed with LEFT and RIGHT; NEXT takes an unlocked one.</summary>
		static void QuickRaceTracks()
		{
			GameObject loading; GameObject root = Screen(out loading);
			// Every button gets its own enum value and the screen's single loading label.
			GameObject[] b = Buttons<BotonesSelectTrack, BotonesSelectTrack.TipoBoton>(root, (c, t) => { c.tipo = t; c.loadingMsg = loading; });
			O("LogicSelectTrack", root).With<LogicSelectTrack>(l =>
			{
				l.tracks = Tracks(); l.leftButton = Image(b[0]); l.rightButton = Image(b[1]);
				l.miniature = Sprite("Miniature", root).Get<UISprite>(); l.weather = Sprite("Weather", root).Get<UISprite>();
				l.medal = Sprite("Medal", root).Get<UISprite>(); l.locked = Sprite("Lock", root, "candado").Get<UISprite>();
				l.trackName = Label("TrackName", root).Get<UILabel>(); l.trackDistance = Label("Miles", root).Get<UILabel>(); l.trackBestTime = Label("BestTime", root).Get<UILabel>();
			});
		}

		/// <summary>Scene 3: GeneradorTracksChampion lays out a cell per track under its UIGrid; a tap on a cell takes it.</summary>
		static void ChampionshipTracks()
		{
			// Unlike the other screens, this one starts with its loading label shown.
			GameObject loading; GameObject root = Screen(out loading, "LoadingLabel", true);
			// The ?? keeps the cell already built, so the prefab is made only on the first visit
			// to this scene.
			trackCell = trackCell ?? Engine.Asset(() =>
			{
				// The BoxCollider gives the cell a collider for the tap to hit.
				GameObject cell = O("TrackCell").With<BoxCollider>().With<SelectTrackChampion>();
				Sprite("Miniature Background", cell); Sprite("Medal", cell); Sprite("Lock", cell, "candado"); Sprite("Weather", cell); Label("LabelName", cell);
				return cell;
			});
			// Four cells per row, each 220 by 160.
			O("Grid", root).With<UIGrid>(g => { g.maxPerLine = 4; g.cellWidth = 220f; g.cellHeight = 160f; })
				.With<GeneradorTracksChampion>(g => { g.trackPrefab = trackCell; g.tracks = Tracks(); });
		}

		/// <summary>Scene 4: the karts on show in garage mode, their bars, and the garage preview.</summary>
		static void KartSelection()
		{
			GameObject loading; GameObject root = Screen(out loading);
			GameObject[] b = Buttons<BotonesSelectKart, BotonesSelectKart.TipoBoton>(root, (c, t) => { c.tipo = t; c.loadingMsg = loading; });
			GameObject bars = O("KartBars", root);
			// The four sliders are made in KartBars' column order and given to UpdateKartBars in
			// that same order.
			UISlider[] sliders = new UISlider[4];
			string[] barNames = { "Speed", "Acceleration", "Tires", "Control" };
			for (int i = 0; i < 4; i++) sliders[i] = O(barNames[i], bars).With<UISlider>().Get<UISlider>();
			bars.With<UpdateKartBars>(u => { u.PBVelocity = sliders[0]; u.PBAcel = sliders[1]; u.PBTires = sliders[2]; u.PBControl = sliders[3]; });
			// Karts returns its cached array after the first call, so calling it per index builds
			// nothing new; shown holds scene copies, while the logic keeps the prefabs as well.
			GameObject[] shown = new GameObject[Karts().Length];
			for (int i = 0; i < shown.Length; i++) shown[i] = UnityEngine.Object.Instantiate(Karts()[i]);
			O("LogicSelectKart", root).With<LogicSelectKart>(l =>
			{
				l.kartsPrefabs = Karts(); l.karts = shown; l.UpdateKartScr = bars.Get<UpdateKartBars>();
				l.leftButton = Image(b[0]); l.rightButton = Image(b[1]); l.upButton = Image(b[2]); l.downButton = Image(b[3]);
			});
			// The garage preview gets the prefabs, not the copies, and starts 10 units ahead along
			// z.
			O("Garage").With<GUIGarage>(g => { g.cars = Karts(); g.initialPosition = new Vector3(0f, 0f, 10f); });
		}

		static GameObject Panel(string name, GameObject root, string text)
		{
			// Every panel starts inactive, with one message label.
			GameObject panel = O(name, root, active: false).With<UIPanel>();
			Label("Message", panel, text);
			return panel;
		}

		static void NotGasButtons(GameObject panel, GameObject loading, params BotonNotGasCharacter.TipoBoton[] tipos)
		{
			// The foreach variable is new in each iteration, so each button's lambda keeps its own
			// tipo. The sprite goes on a child found by the name Background, so Button must create
			// a child with that name or Find returns null.
			foreach (BotonNotGasCharacter.TipoBoton tipo in tipos)
				Button(tipo.ToString(), panel).With<BotonNotGasCharacter>(c => { c.tipo = tipo; c.loadingMsg = loading; })
					.transform.Find("Background").GetComponent<UISprite>().spriteName = "boton-" + tipo.ToString().ToLower();
		}

		/// <summary>Scene 5: the characters on show with their two skins, and the panels of an empty tank.</summary>
		static void CharacterSelection()
		{
			GameObject loading; GameObject root = Screen(out loading);
			// This panel gets only its message; the other two each get SHOP, MAINMENU and CLOSE
			// buttons.
			GameObject noGas = Panel("NotEnoughGasPanel", root, "Not enough gas!");
			// The refill interval is read from InAppShop once, when the scene is built.
			GameObject reload = Panel("ReloadGasPanel", root, "The tank refills one unit every " + Singletone<InAppShop>.instance.gasRechargeTime + " minutes");
			GameObject shop = Panel("GoToShopPanel", root, "Get more gold in the shop to reload the tank");
			NotGasButtons(reload, loading, BotonNotGasCharacter.TipoBoton.SHOP, BotonNotGasCharacter.TipoBoton.MAINMENU, BotonNotGasCharacter.TipoBoton.CLOSE);
			NotGasButtons(shop, loading, BotonNotGasCharacter.TipoBoton.SHOP, BotonNotGasCharacter.TipoBoton.MAINMENU, BotonNotGasCharacter.TipoBoton.CLOSE);
			// Every arrow button holds all three panels, besides its enum value and the loading
			// label.
			GameObject[] b = Buttons<BotonesSelectCharacter, BotonesSelectCharacter.TipoBoton>(root, (c, t) =>
			{
				c.tipo = t; c.loadingMsg = loading; c.panelNotEnoughtGas = noGas; c.ReloadGasPanel = reload; c.GoToShopPanel = shop;
			});
			// Made at scene level, not under the UI root.
			GameObject shownAll = O("Characters");
			// One slot per name in CharacterNames1, giving Character1 to Character8.
			GameObject[] shown = new GameObject[CharacterNames1.Length];
			for (int i = 0; i < shown.Length; i++)
			{
				string name = "Character" + (i + 1);
				// Both skins are blank 256 by 256 textures named after the character, for example
				// Character2_Skin1.
				shown[i] = O(name, shownAll).With<InfoCharacter>(c => c.skins = new[] { Tex(name + "_Skin1"), Tex(name + "_Skin2") });
				// The body renderer starts disabled.
				O("Body", shown[i]).With<SkinnedMeshRenderer>(r => { r.material = new Material(Shader.Find("Diffuse")); r.enabled = false; });
			}
			O("LogicSelectCharacter", root).With<LogicSelectCharacter>(l =>
			{
				// Both prefab arrays keep the order of the name arrays, so index i lines up across
				// shown, both prefab arrays and both name arrays.
				l.characters = shown; l.characteresLowPolySkin1 = Characters(1); l.characteresLowPolySkin2 = Characters(2);
				l.nameSkin1 = CharacterNames1; l.nameSkin2 = CharacterNames2; l.lblName = Label("CharacterName", root).Get<UILabel>();
				l.leftButton = Image(b[0]); l.rightButton = Image(b[1]); l.upButton = Image(b[2]); l.downButton = Image(b[3]);
			});
			O("CharacterPreview").With<GUISelectCharacter>(g =>
			{
				// The preview gets only the first three shown characters, one per field.
				g.numberCharacters = 3; g.character0 = new[] { shown[0] }; g.character1 = new[] { shown[1] }; g.character2 = new[] { shown[2] };
				g.initialPosition = new Vector3(0f, 0f, 10f);
			});
		}

		/// <summary>The kart prefabs "Kart1".."Kart4" (Singleton.kartSelected, StartLevel.carsAvalibles), built once.</summary>
		public static GameObject[] Karts()
		{
			// Later calls return the same array, so every scene shares these prefabs.
			if (karts != null) return karts;
			// 44100 samples on one channel at 44100 Hz make a one-second clip. It must exist
			// before the karts are built, because Kart assigns it to each engine source.
			engineClip = AudioClip.Create("KartEngine", 44100, 1, 44100, false, false);
			// One kart per KartBars row, four in all.
			karts = new GameObject[KartBars.GetLength(0)];
			// n copies i because the for variable is one shared variable, and a deferred call of
			// the lambda would otherwise see its final value.
			for (int i = 0; i < karts.Length; i++) { int n = i; karts[i] = Engine.Asset(() => Kart(n)); }
			return karts;
		}

		/// <summary>The driver prefabs "CharacterN_SkinS" of skin 1 or 2, in the order of CharacterNames1/2, built once.</summary>
		public static GameObject[] Characters(int skin = 1)
		{
			// Both skin arrays are filled together on the first call, whichever skin is asked for.
			if (characters1 == null)
			{
				characters1 = new GameObject[CharacterNames1.Length];
				characters2 = new GameObject[CharacterNames1.Length];
				for (int i = 0; i < characters1.Length; i++)
				{
					int n = i;
					characters1[i] = Engine.Asset(() => Character(n, 1));
					characters2[i] = Engine.Asset(() => Character(n, 2));
				}
			}
			// Any skin other than 1 returns the second set.
			return skin == 1 ? characters1 : characters2;
		}

		static Texture2D Tex(string name) { return new Texture2D(256, 256) { name = name }; }

		/// <summary>
		/// A race kart: tagged CPUPlayer, with its rigidbody, both controllers (InfoCar switches them), weapon slot,
		/// race place, the body's BoxCollider tagged KartCollider, wheels, AI sensors, the radar marker, sounds, and SKIN_1..3 hidden
		/// (the kart screen and StartLevel show one).
		/// </summary>
		static GameObject Kart(int i)
		{
			string name = "Kart" + (i + 1);
			GameObject kart = O(name, tag: "CPUPlayer");
			// The three colour textures go both to the SKIN children and to InfoCar.colors, index
			// for index.
			Texture2D[] colors = { Tex(name + "_Color1"), Tex(name + "_Color2"), Tex(name + "_Color3") };
			for (int s = 0; s < 3; s++)
			{
				Texture2D color = colors[s];
				O("SKIN_" + (s + 1), kart, active: false).With<MeshRenderer>(r => r.material = new Material(Shader.Find("Diffuse")) { mainTexture = color });
			}
			O("Body", kart, "KartCollider").With<BoxCollider>(b => b.size = new Vector3(2f, 1f, 3f));
			string[] wheelNames = { "WheelFL", "WheelFR", "WheelBL", "WheelBR" };
			WheelCollider[] wheels = new WheelCollider[4];
			for (int w = 0; w < 4; w++)
			{
				// An even w is the left side (x -0.8), and a w below 2 is the front (z 1.1);
				// WheelBR, w 3, sits at x 0.8, z -1.1.
				GameObject wheel = O(wheelNames[w], kart, x: w % 2 == 0 ? -0.8f : 0.8f, z: w < 2 ? 1.1f : -1.1f)
					.With<WheelCollider>(c => { c.radius = 0.4f; c.suspensionDistance = 0.2f; })
					.With<WheelAlignmentBasic>(a => a.isPlaySound = true);
				wheels[w] = wheel.Get<WheelCollider>();
				wheel.Get<WheelAlignmentBasic>().CorrespondingCollider = wheels[w];
				// A local copy, so the mesh's lambda does not capture the shared w.
				WheelCollider collider = wheels[w];
				// The visible wheel sits at its collider's x and z and follows that collider
				// through WheelAlignment.
				O(wheelNames[w] + "Mesh", kart, x: wheel.transform.localPosition.x, z: wheel.transform.localPosition.z)
					.With<MeshRenderer>().With<WheelAlignment>(a => a.CorrespondingCollider = collider);
			}
			Transform[] sensors = new Transform[5];
			float[] sensorX = { 0f, -1.2f, 1.2f, -0.6f, 0.6f };
			// The outer sensors (1 and 2, at x ±1.2) sit at z 2, and the three inner ones sit
			// further ahead at z 2.5.
			for (int s = 0; s < 5; s++) sensors[s] = O("Sensor" + s, kart, x: sensorX[s], y: 0.5f, z: s == 1 || s == 2 ? 2f : 2.5f).transform;
			O("Radar", kart, y: 3f).With<MeshRenderer>(r => r.enabled = false).With<RadarStarter>();
			AudioSource effects = O("EffectsSound", kart).With<AudioSource>().Get<AudioSource>();
			AudioSource slip = O("SlipSound", kart).With<AudioSource>().Get<AudioSource>();
			// The engine source sits on the kart root and loops the shared clip from the moment
			// the kart wakes.
			kart.With<AudioSource>(a => { a.clip = engineClip; a.loop = true; a.playOnAwake = true; });
			AudioSource engine = kart.Get<AudioSource>();
			return kart
				.With<Rigidbody>(r => { r.mass = 100f; r.constraints = RigidbodyConstraints.FreezePositionY; })
				.With<InfoCar>(c =>
				{
					c.nameCar = name; c.colors = colors; c.braking = 0.5f;
					// InfoCar keeps the raw 0..1 bars, including tires, which the controller below
					// does not take.
					c.maxSpeed = KartBars[i, 0]; c.accelaration = KartBars[i, 1]; c.tires = KartBars[i, 2]; c.control = KartBars[i, 3];
				})
				.With<AICarv3>(a =>
				{
					a.frontLeftWheel = wheels[0]; a.frontRightWheel = wheels[1]; a.backLeftWheel = wheels[2]; a.backRightWheel = wheels[3];
					a.sensorCenter = sensors[0]; a.sensorLeft = sensors[1]; a.sensorRight = sensors[2]; a.sensorCenterLeft = sensors[3]; a.sensorCenterRight = sensors[4];
					a.engineAS = engine; a.effectsAS = effects; a.slipAS = slip; a.nombre = name; a.deactivateTimeSensors = 5f;
				})
				.With<PlayerControllerFinal1>(p =>
				{
					// Each bar maps linearly: maxSpeed runs from 100 to 250, acceleration from 60
					// to 110, and control from 2 to 4. Kart4's speed bar of 0.8 gives 100 + 120 =
					// 220, and Kart3's acceleration bar of 0.8 gives 60 + 40 = 100.
					p.maxSpeed = 100f + 150f * KartBars[i, 0]; p.acceleration = 60f + 50f * KartBars[i, 1]; p.controlCar = 2f + 2f * KartBars[i, 3];
					p.engineAS = engine; p.effectsAS = effects; p.slipAS = slip;
				})
				.With<GUIPlayer>().With<KartWeapon>().With<PlayerPositioner>();
		}

		/// <summary>A driver: its Animator driven by CharacterAnimScript, the hand bone that holds the slingshot, its skinned body.</summary>
		static GameObject Character(int i, int skin)
		{
			// For i 2 and skin 2 this is Character3_Skin2, which also names the body's texture.
			GameObject character = O("Character" + (i + 1) + "_Skin" + skin);
			Transform hand = O("HandBone", character, x: 0.3f, y: 0.8f, z: 0.2f).transform;
			// character.name is read when the lambda runs, after O has named the object.
			O("Body", character).With<SkinnedMeshRenderer>(r => r.material = new Material(Shader.Find("Toony Colors Pro/Normal/OneDirLight/Basic")) { mainTexture = Tex(character.name) });
			return character.With<Animator>().With<CharacterAnimScript>(c => c.HandBone = hand);
		}
	}
}
