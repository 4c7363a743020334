/*
 * Walks the selection screens for track, kart and character, and checks what each choice writes
 * into Singleton before a race. Where a test needs a starting state other than the default, it
 * writes a temporary prefs file and passes it to Session. The screens' labels, sprites and panels
 * are read from the text that show adds to Do's output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SelectionTests
	{
		[Fact]
		public void QuickRaceTakesAnUnlockedTrackAndNotALockedOne()
		{
			using (Session s = new Session())
			{
				// Three RIGHT presses land on the fourth track, North Pole, which is locked, so
				// NEXT must leave both the scene and trackSelected unchanged.
				string locked = s.Do("press QUICK_RACE", "press RIGHT", "press RIGHT", "press RIGHT", "show", "press NEXT");
				Assert.Contains("label UI Root/TrackName: North Pole", locked);
				Assert.Contains("sprite UI Root/Lock: candado", locked);
				Assert.Contains("label UI Root/BestTime: --:--", locked);
				Assert.Equal(Singleton.SCENE_SELECT_TRACK_QUICK, Application.loadedLevel);
				Assert.NotEqual("Track4", Singleton.GetInstance().trackSelected);

				// Two LEFT presses go back to Maya Territory, Track2, which is open; NEXT then
				// moves to kart selection and writes the track into three fields.
				string open = s.Do("press LEFT", "press LEFT", "show", "press NEXT");
				Assert.Contains("sprite UI Root/Weather: ClimaLluvia", open);
				Assert.DoesNotContain("sprite UI Root/Lock", open);
				Assert.Equal(Singleton.SCENE_SELECT_KARTS, Application.loadedLevel);
				Assert.Equal("Track2", Singleton.GetInstance().trackSelected);
				Assert.Equal("Maya Territory", Singleton.GetInstance().trackNameSelected);
				Assert.Equal("Track2", Singleton.GetInstance().currentTrack);
			}
		}

		[Fact]
		public void ChampionshipCellTakesItsTrack()
		{
			using (Session s = new Session())
			{
				string grid = s.Do("press CHAMPIONSHIP", "show");
				// Counts the name-label lines of the cloned TrackCells: eight cells, one per
				// track.
				Assert.Equal(8, grid.Split('\n').Count(l => l.StartsWith("label UI Root/Grid/TrackCell(Clone)/LabelName: ")));
				// Tapping the cell by its name selects Track2 directly.
				s.Do("press Maya Territory");
				Assert.Equal(Singleton.SCENE_SELECT_KARTS, Application.loadedLevel);
				Assert.Equal("Track2", Singleton.GetInstance().trackSelected);
				Assert.Equal("Maya Territory", Singleton.GetInstance().trackNameSelected);
			}
		}

		[Fact]
		public void KartSkinAndCharacterReachTheTrack()
		{
			using (Session s = new Session())
			{
				// RIGHT picks Kart2, whose speed bar must read 0.70, and DOWN picks its second
				// skin, stored as skinSelected 1 because skins count from 0.
				string kart = s.Do("press QUICK_RACE", "press RIGHT", "press NEXT", "press RIGHT", "press DOWN", "show", "press NEXT");
				Assert.Contains("slider UI Root/KartBars/Speed: 0.70", kart);
				// Two RIGHT presses and a DOWN pick Character3's second skin, Kenji Ninja.
				string character = s.Do("press RIGHT", "press RIGHT", "press DOWN", "show");
				Assert.Contains("label UI Root/CharacterName: Kenji Ninja", character);
				string race = s.Do("press NEXT");

				Singleton game = Singleton.GetInstance();
				Assert.Equal("Kart2", game.kartSelected.name);
				Assert.Equal(1, game.skinSelected);
				Assert.Equal("Character3_Skin2", game.characterSelected.name);
				Assert.Equal("Kenji Ninja", game.characterSelectedName);
				// Seven AI characters are chosen, and none of them may be a skin of the player's
				// Character3.
				Assert.Equal(7, game.characteresIASelected.Length);
				Assert.DoesNotContain(game.characteresIASelected, c => c.name.StartsWith("Character3_"));
				// When Track2 did not load, the load request written to the output stands in its
				// place.
				if (Application.loadedLevelName != "Track2") Assert.Contains("Level 'Track2' (-1) couldn't be loaded", race);
			}
		}

		[Fact]
		public void EmptyTankStopsAtTheNoGasPanel()
		{
			string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
			// Writing gas 0 to the prefs file makes the tank empty from the start.
			File.WriteAllText(prefs, "int\tgas\t0\n");
			using (Session s = new Session(prefs))
			{
				string shown = s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", "show");
				// The third NEXT stays on character selection and opens the no-gas and reload
				// panels, but not the shop panel.
				Assert.Equal(Singleton.SCENE_SELECT_CHARACTERS, Application.loadedLevel);
				Assert.Contains("panel UI Root/NotEnoughGasPanel", shown);
				Assert.Contains("panel UI Root/ReloadGasPanel", shown);
				Assert.DoesNotContain("GoToShopPanel", shown);

				// After three seconds CLOSE must hide every panel; NEXT and then MAINMENU return
				// to the menu.
				shown = s.Do("wait 3", "press CLOSE", "show");
				Assert.DoesNotContain("panel ", shown);
				s.Do("press NEXT", "press MAINMENU");
				Assert.Equal(Singleton.SCENE_MENU, Application.loadedLevel);
			}
		}

		[Fact]
		public void KartBarsKeepThePickedKart()
		{
			using (Session s = new Session())
			{
				s.Do("press QUICK_RACE", "press NEXT", "press RIGHT", "frames 1");
				// Assert.Same compares references, so both components must hold the very same kart
				// object after RIGHT and one frame.
				Assert.Same(GameObject.Find("LogicSelectKart").GetComponent<LogicSelectKart>().kartChosen, GameObject.Find("KartBars").GetComponent<UpdateKartBars>().kartChosen);
			}
		}
	}
}
