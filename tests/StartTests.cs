/*
 * Starts a session on a fresh temporary prefs file, prints the stored prefs, and checks the game
 * opened level 1 with each track's looked flag saved.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void HostStartsAtMainMenuWithTrackRecordsSaved()
		{
			using (Session s = new Session())
			{
				// Only text printed by this command comes back, not the startup output.
				string shown = s.Do("show", "prefs");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Contains("QUICK_RACE", shown);
				Assert.Contains("string\tTRACKID0 Looked:\tFalse", shown);
				Assert.Contains("string\tTRACKID2 Looked:\tFalse", shown);
				Assert.Contains("string\tTRACKID3 Looked:\tTrue", shown);
				Assert.Contains("string\tTRACKID7 Looked:\tTrue", shown);
			}
		}
	}
}
