/*
 * Checks the cloud save, the cloud button and social sharing. OtherDevice builds a JSON save in
 * the form another device writes to slot 0. The cloud test places it with WriteFromOtherDevice,
 * then restarts or buys so the game loads or merges it, and reads the slot back with ReadSlot. The
 * social test clears the static sign-in flags before it opens its Session.
 */
using System;
using System.Collections.Generic;
using ANMiniJSON;
using Xunit;

namespace Game.Tests
{
	public class ServicesTests
	{
		/// <summary>Another device's save of slot 0 as KartGoogleCloud writes it, dated after this device's.</summary>
		static string OtherDevice(int gold, bool track4Locked, bool track5Locked, int medal1, int medal2)
		{
			// ToBinary turns the time five minutes from now into a long, stored as its string; gas
			// is always 5, nothing is bought and T6 to T8 are always true.
			Dictionary<string, object> d = new Dictionary<string, object> { { "date", DateTime.Now.AddMinutes(5).ToBinary().ToString() }, { "gold", gold }, { "gas", 5 },
				{ "motorBuyed", 0 }, { "turboBuyed", 0 }, { "wheelsBuyed", 0 }, { "ControlBuyed", 0 }, { "T4", track4Locked }, { "T5", track5Locked }, { "T6", true }, { "T7", true }, { "T8", true } };
			// Only M1 and M2 take the given medals; M3 to M8 are -1.
			for (int i = 1; i <= 8; i++) d["M" + i] = i == 1 ? medal1 : i == 2 ? medal2 : -1;
			return Json.Serialize(d);
		}

		[Fact]
		public void CloudSlotIsWrittenLoadedBackIntoShopAndTracksAndAConflictIsMerged()
		{
			using (Session s = new Session())
			{
				// Five seconds let the first sync write slot 0, which then holds the starting 150
				// gold and T4 true.
				s.Do("wait 5");
				string slot = GoogleCloudManager.ReadSlot(0);
				Assert.Contains("\"gold\":150", slot);
				Assert.Contains("\"T4\":true", slot);
				// Another device saves later: 400 gold, track 4 open, gold on track 1.
				GoogleCloudManager.WriteFromOtherDevice(0, OtherDevice(400, false, true, 0, -1));
				using (Session again = s.Restart())
				{
					// After the restart the newer cloud copy is loaded: 400 gold, T4 false shown
					// as TRACKID3 Looked False, and M1 as TRACKID0, because T and M keys count
					// from 1 and TRACKID keys from 0.
					string shown = again.Do("wait 5", "load 9", "show", "prefs");
					Assert.Contains("label UI Root/Gold: x 400", shown);
					Assert.Contains("string\tTRACKID3 Looked:\tFalse", shown);
					Assert.Contains("int\tTRACKID0 MedalType:\t0", shown);
					// Meanwhile the other device saves 600 gold, track 5 open, bronze on track 1 and
					// silver on track 2; a motor bought here (50 gold) meets that copy.
					GoogleCloudManager.WriteFromOtherDevice(0, OtherDevice(600, true, false, 2, 1));
					// Buying while a newer copy is in the cloud raises OnStateConflict; in the
					// merged slot each track is open if either copy opened it, M1 keeps this
					// device's 0 over the cloud's 2, and M2 takes the cloud's 1.
					shown = again.Do("press BUY", "wait 1", "show", "prefs");
					Assert.Contains("OnStateConflict", shown);
					slot = GoogleCloudManager.ReadSlot(0);
					// 600 in the cloud plus 350 - 400 spent here since the last sync.
					foreach (string merged in new[] { "\"gold\":550", "\"motorBuyed\":1", "\"T4\":false", "\"T5\":false", "\"M1\":0", "\"M2\":1" })
						Assert.Contains(merged, slot);
					Assert.Contains("label UI Root/Gold: x 550", shown);
					Assert.Contains("int\tTRACKID0 MedalType:\t0", shown);
					Assert.Contains("int\tTRACKID1 MedalType:\t1", shown);
					Assert.Contains("string\tTRACKID4 Looked:\tFalse", shown);
				}
			}
		}

		[Fact]
		public void CloudButtonShowsTheFinishedSyncAndATapThenLoadsNothing()
		{
			using (Session s = new Session())
			{
				// Before the first sync the button shows GGcloudOFF and by 7.5 s GGcloud; the
				// trailing newline makes the sprite name end there, and removing carriage returns
				// lets it match either line ending.
				Assert.Contains("sprite UI Root/GoogleCloudButton/Background: GGcloudOFF", s.Do("show"));
				Assert.Contains("sprite UI Root/GoogleCloudButton/Background: GGcloud\n", s.Do("wait 7.5", "show").Replace("\r", ""));
				string tapped = s.Do("press GoogleCloudButton", "wait 2.5", "show").Replace("\r", "");
				// A tap after the sync must not start a read from the cloud, and the sprite must
				// stay as it was.
				Assert.DoesNotContain("Intentado leer de GoogleCloud", tapped);
				Assert.Contains("sprite UI Root/GoogleCloudButton/Background: GGcloud\n", tapped);
			}
		}

		[Fact]
		public void ShareOnBothNetworksPostsTheTextAndReportsTheSocialAchievement()
		{
			// A run starts signed out of both networks (their managers keep it in statics).
			FacebookMngr.IsAuntifivated = TwitterMngr.IsAuntifivated = false;
			FacebookMngr.IsUserInfoLoaded = TwitterMngr.IsUserInfoLoaded = false;
			using (Session s = new Session())
			{
				// The Facebook post must unlock achievement_social; the Twitter post then reports
				// the same achievement in the Google Play output.
				string shown = s.Do("load Services", "press Facebook Button", "wait 7", "show");
				Assert.Contains("Facebook post: Playing Kartoon Crazy Racing! https://", shown);
				Assert.Contains("FacebookMsgLabel: Facebook \nmessage posted", shown);
				Assert.Equal(GPAchievementState.STATE_UNLOCKED, GooglePlayManager.instance.GetAchievement("achievement_social").state);
				shown = s.Do("press Twiter Button", "wait 5", "show");
				Assert.Contains("Twitter post: Playing Kartoon Crazy Racing! https://", shown);
				Assert.Contains("Google Play: achievement achievement_social unlocked", shown);
				Assert.Contains("FacebookMsgLabel: Twitter \nmessage posted", shown);
			}
		}
	}
}
