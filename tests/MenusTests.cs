/*
 * Drives the main menu, the options screen and the score screens through a Session, feeding it
 * text commands with Do and checking scene indexes, singleton fields and the text Do returns. Each
 * test opens its own Session in a using block so it is disposed at the end.
 * OptionsAreKeptAcrossARestart nests the Session returned by Restart inside the first one, so its
 * asserts see only what the first session saved. Values set on Singleton.GetInstance and
 * Singletone<InAppShop>.instance before a command are what the menus then act on.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenusTests
	{
		/// <summary>
		/// Reads the colour of the Label under a button in UI Root/Panel; the options asserts
		/// expect green on the chosen control and white on the others.
		/// </summary>
		static Color LabelColor(string button) { return GameObject.Find("UI Root/Panel/" + button + "/Label").GetComponent<UILabel>().color; }

		[Fact]
		public void MainMenuLeadsToEachScreenAndTheBackKeyStepsBack()
		{
			using (Session s = new Session())
			{
				// buttons and scenes are parallel arrays, so button i must lead to scenes[i]; both
				// must keep the same length and order.
				string[] buttons = { "CHAMPIONSHIP", "QUICK_RACE", "OPTIONS", "SCORES", "MULTIPLAYER", "SHOP" };
				int[] scenes = { 3, 2, 6, 7, 10, 9 };
				for (int i = 0; i < buttons.Length; i++)
				{
					// Reloading scene 1 before every tap puts each try back on the main menu,
					// whatever the previous button loaded.
					s.Do("load 1");
					Assert.False(Singleton.isMultiplayer);
					Assert.Null(GameObject.Find("UI Root/LoadingMsg"));
					// Records the output length before the tap, so the Substring search below sees
					// only messages written after it.
					int from = s.Output.GetStringBuilder().Length;
					NGUIHost.Tap(GameObject.Find("UI Root/" + buttons[i]));
					Assert.NotNull(GameObject.Find("UI Root/LoadingMsg"));
					s.Host.Frames(2);
					// Scenes of other groups may not be in this build: the request to load them is the way.
					Assert.True(Application.loadedLevel == scenes[i] || s.Output.ToString().Substring(from).Contains("Level '" + scenes[i] + "' couldn't"), buttons[i]);
					// Only the first two buttons set a game type: index 0 expects ChampionShip and
					// index 1 QuickRace.
					if (i < 2) Assert.Equal(i == 0 ? Singleton.type.ChampionShip : Singleton.type.QuickRace, Singleton.GetInstance().gameType);
					// isMultiplayer must be true only after MULTIPLAYER; the check at the top of
					// the loop then requires reloading the menu to clear it before SHOP.
					Assert.Equal(buttons[i] == "MULTIPLAYER", Singleton.isMultiplayer);
				}
				// Escape on scene 6 must return to scene 1.
				s.Do("load 6", "key Escape");
				Assert.Equal(1, Application.loadedLevel);
				s.Do("press OPTIONS", "press MAIN_MENU");
				Assert.Equal(1, Application.loadedLevel);
				// Escape on the main menu itself has to set Engine.quitRequested.
				s.Do("key Escape");
				Assert.True(Engine.quitRequested);
			}
		}

		[Fact]
		public void OptionsAreKeptAcrossARestart()
		{
			using (Session s = new Session())
			{
				InAppShop shop = Singletone<InAppShop>.instance;
				// These values differ from the ones expected after the restart (150 gold, 5 gas,
				// motor 0, track 5 locked with medal -1), so the later asserts show they were
				// replaced.
				shop.goldCurrency = 900; shop.gasTank = 2; shop.purchasedMotorType = InAppShop.MotorType.Carbon;
				Singleton.GetInstance().trackList[5].isLocked = false; Singleton.GetInstance().trackList[5].medalType = 0;
				s.Do("press OPTIONS", "press WHEEL");
				Assert.Equal(Color.green, LabelColor("WHEEL"));
				Assert.Equal(Color.white, LabelColor("SIDE_BUTTONS"));
				s.Do("press GRAPHIC_QUALITY", "type UserName Racer", "press DELETE_DATA", "show");
				// Pressing GRAPHIC_QUALITY must put this outline shader on the Peana renderer; the
				// same name is expected again after the restart.
				Assert.Equal("Toony Colors Pro/Outline/OneDirLight/Basic Rim", GameObject.Find("Peana").GetComponent<Renderer>().material.shader.name);
				using (Session r = s.Restart())
				{
					string shown = r.Do("press OPTIONS", "show", "prefs");
					// The WHEEL choice comes back from the saved options as InputTypes.Joystick.
					Assert.Equal(Singleton.InputTypes.Joystick, Singleton.GetInstance().userInputChoice);
					Assert.Equal(Color.green, LabelColor("WHEEL"));
					Assert.Equal(Color.white, LabelColor("ACELEROMETER"));
					Assert.Contains("GRAPHIC_QUALITY/Background: boton-calidad-alta", shown);
					Assert.Equal("Toony Colors Pro/Outline/OneDirLight/Basic Rim", GameObject.Find("Peana").GetComponent<Renderer>().material.shader.name);
					// Each entry is a name and value as the prefs command prints them, separated
					// by a tab; keys are matched exactly as spelled.
					foreach (string saved in new[] { "playerName\tRacer", "gold\t150", "gas\t5", "puchasedMotor\t0", "TRACKID5 Looked:\tTrue", "TRACKID5 MedalType:\t-1" })
						Assert.Contains(saved, shown);
					Assert.Equal(150, Singletone<InAppShop>.instance.goldCurrency);
				}
			}
		}

		[Fact]
		public void ScoresShowTheFiveBestOfATrackOrItsLeaderboard()
		{
			using (Session s = new Session())
			{
				Singleton game = Singleton.GetInstance();
				game.currentTrack = "Track3";
				// Six times are recorded for Track3, each under its own player name, through
				// gestionLocalScoresChampion.
				foreach (float time in new[] { 70f, 50f, 90f, 60f, 80f, 65f })
				{
					game.playerName = "P" + time; game.currentTime = time;
					game.gestionLocalScoresChampion();
				}
				s.Do("press SCORES", "press CHAMPIONSHIP", "press TRACK03");
				string table = GameObject.Find("UI Root/PanelScores/LabelScores").GetComponent<UILabel>().text;
				// Only the five lowest of the six times appear, in ascending order, so 90 drops
				// out; the spacing is part of the expected text, so any change to the padding
				// breaks this assert.
				Assert.Equal("1.      P50               50\n2.   P60            60\n3.   P65            65\n4.   P70            70\n5.   P80            80\n", table);
				s.Do("key Escape");
				Assert.NotNull(GameObject.Find("UI Root/PanelTracks"));
				s.Do("key Escape", "press TRACK1");
				// Google Play must report a connected state before a score is submitted.
				Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
				Singletone<GooglePlayManager>.instance.submitScore("leaderboard_cake_paradise_quickrace", 65000);
				game.isScoresLocal = false;
				// With isScoresLocal false, TRACK03 must show the leaderboard rather than the
				// local table, with the 65000 just submitted as its best.
				string shown = s.Do("press QUICKRACE", "press TRACK03");
				Assert.Contains("Google Play: leaderboard leaderboard_cake_paradise_quickrace, best 65000", shown);
				// Two Escapes from the leaderboard must return to scene 1.
				s.Do("key Escape", "key Escape");
				Assert.Equal(1, Application.loadedLevel);
			}
		}
	}
}
