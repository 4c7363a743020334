/*
 * Registers a builder for each scene with the engine, by number and name, and holds the data the
 * builders share. Register adds scene 0 and the main menu here, then calls the partial methods
 * through which the other scene groups add theirs. The three track arrays are parallel by index,
 * and Tracks turns them into the InfoTrack list that Persistent puts on the Singleton. Persistent
 * fills scene 0 with the objects that live through the game; MainMenu lays out the menu's buttons
 * under one UI Root.
 */
using System;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// What each scene of the build holds, by Singleton's scene numbers; race tracks load by name.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// TrackNames, TrackMiles and TrackRainy are read by the same index, so all three must keep
		/// the same length and order.
		/// </summary>
		public static readonly string[] TrackNames = { "Volcano Island", "Maya Territory", "Cake Paradise", "North Pole", "Temple of Pharaoh", "Sound System", "Kitchen", "Moon Station" };
		public static readonly float[] TrackMiles = { 1.2f, 1.5f, 1.1f, 1.8f, 1.6f, 1.3f, 1.4f, 2.0f };
		public static readonly bool[] TrackRainy = { false, true, false, false, false, true, false, false };

		public static void Register()
		{
			Engine.RegisterScene(0, "Persistent", Persistent);
			Engine.RegisterScene(Singleton.SCENE_MENU, "MainMenu", MainMenu);
			RegisterMenus();
			RegisterSelection();
			RegisterShop();
			RegisterTracks();
			RegisterMultiplayer();
			RegisterServices();
			RegisterExtras();
		}

		// Each group of scenes registers itself in its own file.
		static partial void RegisterMenus();
		static partial void RegisterSelection();
		static partial void RegisterShop();
		static partial void RegisterTracks();
		static partial void RegisterMultiplayer();
		static partial void RegisterServices();
		static partial void RegisterExtras();

		/// <summary>The eight tracks as the inspector holds them (names, ids, miles and weather).</summary>
		public static InfoTrack[] Tracks()
		{
			InfoTrack[] tracks = new InfoTrack[TrackNames.Length];
			// Example: index 3 gives idName "Track4", "North Pole", 1.8 miles, sunny and locked;
			// only indexes 0 to 2 start unlocked.
			for (int i = 0; i < tracks.Length; i++)
				tracks[i] = new InfoTrack { idName = "Track" + (i + 1), trackName = TrackNames[i], miles = TrackMiles[i], isLocked = i >= 3, weather = TrackRainy[i] ? InfoTrack.Weather.Rainy : InfoTrack.Weather.Sunny };
			return tracks;
		}

		static InAppShop.Improvement[] Stages(string name, params int[] prices)
		{
			InAppShop.Improvement[] stages = new InAppShop.Improvement[prices.Length];
			// Stage i gets the name plus i+1, value 4 + 2i and a lowercase icon; Stages("Motor",
			// 50, 100, 200) gives Motor 1 to 3 with values 4, 6 and 8 and icons motor1 to motor3.
			for (int i = 0; i < prices.Length; i++)
				stages[i] = new InAppShop.Improvement { name = name + " " + (i + 1), price = prices[i], value = 4 + 2 * i, iconName = name.ToLower() + (i + 1) };
			return stages;
		}

		/// <summary>Scene 0: the objects that live through the whole game.</summary>
		static void Persistent()
		{
			O("Singleton").With<Singleton>(s =>
			{
				s.tracks = Tracks();
				s.IAEasySpeed = new Singleton.IASpeed { speed = 250f, multPursuitSpeed = 1.1f, waypointFollower = 6f };
				s.IAHardSpeed = new Singleton.IASpeed { speed = 300f, multPursuitSpeed = 1.3f, waypointFollower = 8f };
				// The multiplayer picks start on the first track, kart and driver, so a room has a
				// full selection before the player changes one.
				s.trackSelectedMP = "Track1";
				s.trackNameSelectedMP = TrackNames[0];
				s.kartSelectedMP = Karts()[0];
				s.characterSelectedMP = Characters(1)[0];
			});
			O("InAppShop").With<InAppShop>(shop =>
			{
				int[] gold = { 150, 300, 500, 1000, 3000 };
				float[] price = { 0.99f, 1.99f, 2.99f, 4.99f, 9.99f };
				shop.GoldBuyUnits = new InAppShop.GoldBuyUnit[gold.Length];
				// gold[i] pairs with price[i], so the two arrays must stay the same length.
				for (int i = 0; i < gold.Length; i++) shop.GoldBuyUnits[i] = new InAppShop.GoldBuyUnit { cantidad = gold[i], precio = price[i] };
				// The iOS list is the same array object as the Android one, not a copy.
				shop.IOSGoldBuyUnits = shop.GoldBuyUnits;
				shop.ImprovementMotor = Stages("Motor", 50, 100, 200);
				shop.ImprovementTurbo = Stages("Turbo", 40, 80, 160);
				shop.ImprovementWheels = Stages("Wheels", 30, 60, 120);
				shop.ImprovementControl = Stages("Control", 30, 60, 120);
			});
			O("ConnectGooglePlay").With<ConnectGooglePlay>();
			O("KartGoogleCloud").With<KartGoogleCloud>();
			O("FacebookMngr").With<FacebookMngr>();
			O("TwitterMngr").With<TwitterMngr>();
			O("PubliMngr").With<PubliMngr>();
			O("RateMeApp").With<RateMeApp>();
		}

		/// <summary>Scene 1: the main menu.</summary>
		static void MainMenu()
		{
			O("Main Camera", tag: "MainCamera").With<Camera>();
			GameObject root = O("UI Root");
			GameObject loading = Label("LoadingMsg", root, "Loading...", active: false);
			// One button per TipoBoton value, named by that value, with its background sprite set
			// to "boton-" plus the lowercase name.
			foreach (BotonesMenu.TipoBoton tipo in Enum.GetValues(typeof(BotonesMenu.TipoBoton)))
				Button(tipo.ToString(), root).With<BotonesMenu>(b => { b.tipo = tipo; b.loadingMsg = loading; })
					.transform.Find("Background").GetComponent<UISprite>().spriteName = "boton-" + tipo.ToString().ToLower();
			// The back button has no collider, so nothing taps it; its action is QUIT.
			O("BackButton", root).With<AndroidBackButton>(b => { b.tipo = AndroidBackButton.TipoAccion.QUIT; b.loadingMsg = loading; });
			Button("GooglePlayButton", root).With<UIImageButton>().With<BotonGooglePlay>().transform.Find("Background").GetComponent<UISprite>().spriteName = "Google-Play";
			Button("GoogleCloudButton", root).With<UIImageButton>().With<BotonGoogleCloud>().transform.Find("Background").GetComponent<UISprite>().spriteName = "GGcloudOFF";
			O("AdPositionChanger", root).With<AdPositionChanger>(a => a.tipo = GADBannerSize.SMART_BANNER);
		}
	}
}
