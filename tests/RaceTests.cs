/*
 * Runs single-player races on the Quick Race path and checks the countdown, the handover of
 * control, gas use, positions from sensors, AI steering, braking, and the rewards and records
 * saved at the end. Menu presses pick the track, kart and character; wait, frames, trigger and
 * button commands then move time on and fire track triggers on named karts. AIKarts collects the
 * computer karts, and DriveOneLap completes a one-lap race and returns the end screen and prefs as
 * text. Karts and the countdown are read from the StartLevel component on the object tagged
 * TrackLogic.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RaceTests
	{
		/// <summary>
		/// Keeps only CPUPlayer-tagged objects whose name contains IAKart, so other objects under
		/// that tag are not counted.
		/// </summary>
		static GameObject[] AIKarts() { return GameObject.FindGameObjectsWithTag("CPUPlayer").Where(k => k.name.Contains("IAKart")).ToArray(); }

		[Fact]
		public void RaceStartsWithTheCountdownOneGasAndControlAtFourSeconds()
		{
			using (Session s = new Session())
			{
				// Three NEXT presses accept the default track, kart and character, which must give
				// Track1 and Kart1.
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT");
				Assert.Equal("Track1", Application.loadedLevelName);
				GameObject player = GameObject.FindWithTag("TrackLogic").GetComponent<StartLevel>().PlayerCar;
				Assert.Equal("Kart1", player.name);
				// Seven computer karts plus the player make the field of eight that LbPosition
				// reports.
				Assert.Equal(7, AIKarts().Length);

				// At 2.5 s only the first red is lit; by 3.5 s the second red is lit and no kart
				// may be driven yet.
				string red = s.Do("wait 2.5", "show");
				Assert.Contains("sprite NGUI/PanelSemaphore/red1", red);
				Assert.DoesNotContain("red2", red);
				string reds = s.Do("wait 1", "show");
				Assert.Contains("sprite NGUI/PanelSemaphore/red2", reds);
				Assert.False(player.GetComponent<PlayerControllerFinal1>().enabled);
				Assert.All(AIKarts(), k => Assert.False(k.GetComponent<AICarv3>().enabled));

				// At 4.5 s the green is up and control has passed to every kart, but the gas is
				// not yet spent: the tank still reads 5 and prefs must not hold 4.
				string green = s.Do("wait 1", "show", "prefs");
				Assert.Contains("sprite NGUI/PanelSemaphore/green", green);
				Assert.DoesNotContain("red1", green);
				Assert.DoesNotContain("int\tgas\t4", green);
				Assert.Equal(5, Singletone<InAppShop>.instance.gasTank);
				Assert.True(player.GetComponent<PlayerControllerFinal1>().enabled);
				Assert.All(AIKarts(), k => Assert.True(k.GetComponent<AICarv3>().enabled));

				// A second later the gas has dropped to 4 and been saved, and five more seconds
				// clear the semaphore panel.
				string race = s.Do("wait 1", "show", "prefs", "wait 4", "show");
				Assert.DoesNotContain("PanelSemaphore/", race);
				Assert.Contains("int\tgas\t4", race);
				Assert.Equal(4, Singletone<InAppShop>.instance.gasTank);
				// Every computer kart must have passed a sensor and at least three of them two,
				// while the player, never driven, stays last of eight on lap 1 of 3.
				Assert.All(AIKarts(), k => Assert.True(k.GetComponent<PlayerPositioner>().nsensors >= 1, k.name + " passed no sensor"));
				Assert.True(AIKarts().Count(k => k.GetComponent<PlayerPositioner>().nsensors >= 2) >= 3);
				Assert.Contains("label NGUI/PanelHUD/LbLap: 1/3", race);
				Assert.Contains("label NGUI/PanelHUD/LbPosition: 8/8", race);
			}
		}

		[Theory]
		[InlineData("ACELEROMETER", "tilt 0.5 0 -0.8", "tilt -0.5 0 -0.8")]
		[InlineData("WHEEL", "axis Joystick 1", "axis Joystick -1")]
		public void KartTurnsToTheSideTheChosenControlsSay(string controls, string right, string left)
		{
			using (Session s = new Session())
			{
				// The input is held from the countdown on: the kart drives a second after the green, then turns the other way.
				s.Do("press OPTIONS", "press " + controls, "press MAIN_MENU", "press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", right, "wait 5");
				Transform kart = GameObject.Find("Kart1").transform;
				float heading = kart.eulerAngles.y;
				// A heading from 10 to 120 degrees means the kart has turned right of its start.
				Assert.InRange(heading, 10f, 120f);
				s.Do(left, "wait 1");
				// DeltaAngle takes the wrap at 360 into account: from 30 to 350 degrees it gives
				// -40, a turn to the left.
				Assert.True(Mathf.DeltaAngle(heading, kart.eulerAngles.y) < -10f, "heading " + heading + " to " + kart.eulerAngles.y);
			}
		}

		[Fact]
		public void ARaceKartSpunOnOilDrivesOnRoundItsWaypointsAndFinishesItsLap()
		{
			using (Session s = new Session())
			{
				// Set before the menus so that the race which loads has a single lap.
				Singleton.GetInstance().numberOfLaps = 1;
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", "wait 5");
				GameObject kart = GameObject.FindWithTag("TrackLogic").GetComponent<StartLevel>().carsAI[0];
				PlayerPositioner place = kart.GetComponent<PlayerPositioner>();
				// Waits in half seconds, at most 20 s, until the first AI kart has passed ten
				// sensors.
				for (int i = 0; i < 40 && place.nsensors < 10; i++) s.Do("wait 0.5");

				// Oil past the tenth sensor: the kart spins, then has two sensors and the goal ahead.
				s.Do("trigger " + kart.name + " T_OilTest");
				// lap becomes 2 once the kart crosses the goal at the end of its one lap; the loop
				// allows up to eight more seconds.
				for (int i = 0; i < 16 && place.lap < 2; i++) s.Do("wait 0.5");
				Assert.Equal(2, place.lap);
			}
		}

		[Fact]
		public void BrakeSlowsThePlayersKartAboveItsTopSpeedAfterATurbo()
		{
			using (Session s = new Session())
			{
				// Kart1's top speed is 190 km/h; a turbo takes it past that, and it brakes as the turbo ends.
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", "wait 9", "trigger Kart1/Body Turbo", "wait 2");
				Rigidbody kart = GameObject.Find("Kart1").rigidbody;
				// velocity is in metres per second and times 3.6 gives km/h: 55.6 m/s reads as 200
				// km/h.
				float speed = kart.velocity.magnitude * 3.6f;
				Assert.True(speed > 200f, "speed " + speed);
				s.Do("button BRAKE on", "wait 0.5");
				// Half a second of braking must bring the kart under 180, below its 190 top speed.
				Assert.True(kart.velocity.magnitude * 3.6f < 180f, "speed " + speed + " to " + kart.velocity.magnitude * 3.6f);
			}
		}

		// A one-lap race driven round by the player: over the line after the green, past the twelve sensors, over the line.
		static string DriveOneLap(Session s, params string[] menus)
		{
			// Must be set before the menus run so that the loaded race has one lap.
			Singleton.GetInstance().numberOfLaps = 1;
			s.Do(menus);
			// The first Goal after the green starts the lap; about ten and a half seconds then
			// pass before the closing Goal, which matches the 00:1 and 11. times the callers
			// expect.
			s.Do("wait 4.2", "trigger Kart1 Goal", "wait 10");
			// S1 to S12 are triggered in order; the returned text holds the end screen and the
			// prefs four seconds after the finish.
			for (int i = 1; i <= 12; i++) s.Do("trigger Kart1 S" + i);
			return s.Do("wait 0.5", "trigger Kart1 Goal", "wait 4", "show", "prefs");
		}

		[Fact]
		public void FinishedRaceGivesThePlacesRewardRecordMedalAndUnlockSaved()
		{
			using (Session s = new Session())
			{
				// Two RIGHT presses pick the third track, Track3, whose records are stored under
				// TRACKID2 and Quickleaderboard2 because track indexes in prefs start at 0.
				string end = DriveOneLap(s, "press QUICK_RACE", "press RIGHT", "press RIGHT", "press NEXT", "press NEXT", "press NEXT");
				Assert.Equal("Track3", Application.loadedLevelName);
				Assert.Contains("label NGUI/PanelEndRace/LbPositions: 1.- Rocco _________00:1", end);
				// Winning raises gold from 150 to 160.
				Assert.Contains("int\tgold\t160", end);
				Assert.Contains("int\tTRACKID2 BestPosition:\t1", end);
				Assert.Contains("int\tTRACKID2 MedalType:\t0", end);
				Assert.Contains("float\tTRACKID2 BestTime:\t11.", end);
				// Winning on index 2 sets index 3 to Looked False, while index 4 stays True.
				Assert.Contains("string\tTRACKID3 Looked:\tFalse", end);
				Assert.Contains("string\tTRACKID4 Looked:\tTrue", end);
				Assert.Contains("float\tQuickleaderboard2:score0Position:\t1", end);
				// Track index 0 was not raced, so its slot keeps 999999.
				Assert.Contains("float\tQuickleaderboard0:score0Position:\t999999", end);
				Assert.Single(GooglePlayManager.instance.GetLeaderBoard("leaderboard_cake_paradise_quickrace").scores);
				Assert.StartsWith("Kartoon Racing. Cake Paradise ended in 1 position at 00:1", GameObject.Find("Twiter Button").GetComponent<BotonTwitter>().text);
			}
		}

		[Fact]
		public void PodiumOnTrack8SavesItsRecordsAndNextWrapsToTrack1()
		{
			// A new temporary prefs file that sets track index 7 to Looked False lets Session
			// start with Track8 selectable; seven RIGHT presses then reach it.
			string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
			File.WriteAllText(prefs, "string\tTRACKID7 Looked:\tFalse\n");
			using (Session s = new Session(prefs))
			{
				string end = DriveOneLap(s, "press QUICK_RACE", "press RIGHT", "press RIGHT", "press RIGHT", "press RIGHT", "press RIGHT", "press RIGHT", "press RIGHT", "press NEXT", "press NEXT", "press NEXT");
				Assert.Equal("Track8", Application.loadedLevelName);
				Assert.DoesNotContain("IndexOutOfRange", end);
				Assert.Contains("int\tTRACKID7 BestPosition:\t1", end);
				Assert.Contains("int\tTRACKID7 MedalType:\t0", end);
				Assert.Contains("float\tQuickleaderboard7:score0Position:\t1", end);

				// On the last track, index 7, NEXT wraps round to Track1 and sets it as
				// currentTrack.
				s.Do("press NEXT");
				Assert.Equal("Track1", Application.loadedLevelName);
				Assert.Equal("Track1", Singleton.GetInstance().currentTrack);
			}
		}

		[Fact]
		public void ControlIsHandedOverWhenALongFrameStepsOverTheFourthSecond()
		{
			using (Session s = new Session())
			{
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT");
				StartLevel start = GameObject.FindWithTag("TrackLogic").GetComponent<StartLevel>();
				while (start.countdown < 3.95f) s.Do("frames 1");

				// One frame of 0.2 s, as a slow phone gives, takes the countdown from under 4 s to past 4.1 s.
				s.Do("frames 1 0.2");
				// 3.95 plus 0.2 gives at least 4.15, past both 4 and 4.1.
				Assert.True(start.countdown >= 4.1f, "countdown " + start.countdown);
				Assert.True(start.PlayerCar.GetComponent<PlayerControllerFinal1>().enabled);
				Assert.All(AIKarts(), k => Assert.True(k.GetComponent<AICarv3>().enabled));
			}
		}

		[Fact]
		public void AKartFurtherBehindTheSensorItLastPassedRanksBehind()
		{
			using (Session s = new Session())
			{
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT");
				// In the countdown the player (last on the grid) and the kart on pole pass S1 and are set back on the grid:
				// both are on the way to S2, behind S1, the player the further back.
				GameObject pole = GameObject.FindWithTag("TrackLogic").GetComponent<StartLevel>().carsAI[0];
				// Only these two karts have passed a sensor, so the six others rank behind; the
				// player, further back from S1 than the pole kart, must be second of eight.
				string places = s.Do("trigger Kart1 S1", "trigger " + pole.name + " S1", "show");
				Assert.Contains("label NGUI/PanelHUD/LbPosition: 2/8", places);
			}
		}

		[Fact]
		public void KartsFiveOrMorePlacesAheadOfTheBrakingPlayerSteerWithinFullLockPastTheTurboPad()
		{
			using (Session s = new Session())
			{
				// The player brakes on the grid and stays last; the leaders take the first turbo pad, steering for it.
				s.Do("press QUICK_RACE", "press RIGHT", "press RIGHT", "press NEXT", "press NEXT", "press NEXT", "button BRAKE on", "wait 4");
				AICarv3[] ai = AIKarts().Select(k => k.GetComponent<AICarv3>()).ToArray();
				// Each of 480 frames is checked: every AI horizontal axis must stay within full
				// lock, -1 to 1.
				for (int f = 0; f < 480; f++)
				{
					s.Do("frames 1");
					foreach (AICarv3 a in ai) Assert.InRange(a.GetHorizontalAxis(), -1f, 1f);
				}
				// At least one kart must have reached five sensors, past the turbo pad.
				Assert.Contains(AIKarts(), k => k.GetComponent<PlayerPositioner>().nsensors >= 5);
			}
		}

		[Fact]
		public void AfterTheFinishTheComputerDrivesThePlayersKartOnAboveACrawl()
		{
			using (Session s = new Session())
			{
				Singleton.GetInstance().numberOfLaps = 1;
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", "wait 4.2", "trigger Kart1 Goal", "wait 10");
				// The same lap as DriveOneLap, except that the player brakes before the closing
				// Goal.
				for (int i = 1; i <= 12; i++) s.Do("trigger Kart1 S" + i);
				// Braking to the line at about 45 km/h; then the computer's motor force holds the kart near 12 km/h, not a crawl of 6.
				s.Do("button BRAKE on", "wait 2", "trigger Kart1 Goal", "button BRAKE off", "wait 6");
				GameObject kart = GameObject.Find("Kart1");
				// After the finish the AICarv3 on the player's kart must be enabled.
				Assert.True(kart.GetComponent<AICarv3>().enabled);
				// InverseTransformDirection gives the velocity in the kart's own axes, so z is
				// forward speed; times 3.6 it must lie between 10 and 20 km/h.
				Assert.InRange(kart.transform.InverseTransformDirection(kart.rigidbody.velocity).z * 3.6f, 10f, 20f);
			}
		}
	}
}
