/*
 * Plays the multiplayer lobby and a networked race through a Session: it creates a Photon room
 * from the lobby fields, then checks the room properties, the loaded track and the saved prefs.
 * The race tests then use peer, wait, frames and trigger commands to bring in another player and
 * run the race; wait takes seconds, and the semaphore and start checks depend on those amounts.
 * Race() finds the StartLevelMP on the object tagged TrackLogic, which most tests use to reach the
 * player's kart and the race state.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MultiplayerTests
	{
		[Fact]
		public void LobbyCreatesRoomWithItsProperties()
		{
			using (Session s = new Session())
			{
				s.Do("press MULTIPLAYER", "type UserName Ana", "type Laps 12");
				Assert.Contains("label UI Root/Panel_Create/Laps/Label: 1", s.Do("show"));
				// Min2 sets a minimum of two players, and the room name typed as Race is expected
				// back in lower case.
				s.Do("type Laps 5", "press Min2", "type RoomName Race", "press Create Room");
				Room room = PhotonNetwork.room;
				Assert.Equal("race", room.name);
				Assert.Equal(8, room.maxPlayers);
				// The asserts pair key l with the scene name, n with the track's display name, m
				// with the Min2 choice and nl with the typed laps.
				Assert.Equal("Track1_MP", room.customProperties["l"]);
				Assert.Equal("Volcano Island", room.customProperties["n"]);
				Assert.Equal(2, room.customProperties["m"]);
				Assert.Equal(5, room.customProperties["nl"]);
				Assert.Equal("Ana", PhotonNetwork.playerName);
				Assert.Equal("Track1_MP", Application.loadedLevelName);
				// The lobby choices are also saved to prefs under numberLaps, minimunNumUsers and
				// roomName.
				string prefs = s.Do("prefs");
				Assert.Contains("int\tnumberLaps\t5", prefs);
				Assert.Contains("int\tminimunNumUsers\t2", prefs);
				Assert.Contains("string\troomName\trace", prefs);
			}
		}

		[Fact]
		public void TrackKartAndDriverPickedFromTheLobbyReachTheRoomAndItsRace()
		{
			using (Session s = new Session())
			{
				// Cake Paradise is expected to load Track3_MP; two RIGHT presses and a DOWN are
				// expected to give Kart3 with SKIN_2, and one RIGHT is expected to give
				// Character2.
				string played = s.Do("press MULTIPLAYER", "press TRACK", "press Cake Paradise", "press KART", "press RIGHT", "press RIGHT", "press DOWN", "press NEXT",
					"press CHARACTER", "press RIGHT", "press NEXT", "press Create Room");
				// Any exception text in the command output fails the test.
				Assert.DoesNotContain("Exception", played);
				Assert.Equal("Track3_MP", PhotonNetwork.room.customProperties["l"]);
				Assert.Equal("Track3_MP", Application.loadedLevelName);
				GameObject kart = Race().PlayerCar;
				Assert.Equal("Kart3", kart.GetComponent<InfoCar>().nameCar);
				// Only the chosen skin's renderer may be visible.
				Assert.True(kart.transform.Find("SKIN_2").renderer.isVisible && !kart.transform.Find("SKIN_1").renderer.isVisible);
				Assert.StartsWith("Character2_Skin1_MP", kart.GetComponentInChildren<CharacterAnimMPScript>().name);
			}
		}

		static StartLevelMP Race() { return GameObject.FindWithTag("TrackLogic").GetComponent<StartLevelMP>(); }

		[Fact]
		public void RoomWaitsForItsMinimumAndStartsWhenPeerJoins()
		{
			using (Session s = new Session())
			{
				// With a minimum of two and no peer, the race waits: the kart already carries the
				// player's name, but its controller stays off.
				s.Do("press MULTIPLAYER", "type UserName Ana", "press Min2", "press Create Room", "wait 3");
				GameObject kart = Race().PlayerCar;
				Assert.Equal("Ana", kart.name);
				Assert.Contains("LbMsgMP: Waiting for Players", s.Do("show"));
				Assert.False(kart.GetComponent<PlayerControllerFinal1>().enabled);
				// A joining peer starts a 14-second countdown; 17.5 s later the first red shows,
				// the room is closed and isInRace is set, yet control is held until the green two
				// seconds later.
				Assert.Contains("Starting a new race in 14 seconds", s.Do("peer", "show"));
				Assert.Contains("PanelSemaphore/red1", s.Do("wait 17.5", "show"));
				Assert.True(PhotonNetwork.room.open == false && Race().isInRace);
				Assert.False(kart.GetComponent<PlayerControllerFinal1>().enabled);
				Assert.Contains("PanelSemaphore/green", s.Do("wait 2", "show"));
				Assert.True(kart.GetComponent<PlayerControllerFinal1>().enabled);
				s.Do("wait 1");
				Assert.True(kart.transform.position.z > -7f, "the kart drives off the grid");
			}
		}

		[Fact]
		public void PeerKartThatLeadsPutsPlayerSecond()
		{
			using (Session s = new Session())
			{
				s.Do("press MULTIPLAYER", "type UserName Ana", "press Min2", "press Create Room", "frames 3", "peer Bruno");
				// The kart of the peer named Bruno must not be owned by this client.
				Assert.False(GameObject.Find("Bruno").GetPhotonView().isMine);
				// Bruno crossing Goal while the player has crossed nothing ranks the player 2 of
				// 2.
				Assert.Contains("LbPosition: 2/2", s.Do("peer Bruno Goal", "wait 0.3", "show"));
			}
		}

		[Fact]
		public void FinishedMultiplayerRaceGivesItsRewardThenLeavesToMenu()
		{
			using (Session s = new Session())
			{
				// With Laps 1 the race is a single lap; wait 22 covers the countdown that starts
				// when the peer joins.
				s.Do("press MULTIPLAYER", "type UserName Ana", "type Laps 1", "press Min2", "press Create Room", "frames 3", "peer", "wait 22");
				int gold = InAppShop.instance.goldCurrency;
				// The lap is completed by triggering S1 to S12 in order and then Goal; the pattern
				// below expects a time between 00:10 and 00:19.
				for (int i = 1; i <= 12; i++) s.Do("trigger Ana S" + i);
				s.Do("wait 9", "trigger Ana Goal", "wait 4");
				Assert.True(Race().hasFinishedRace);
				// Winning must pay exactly 10 gold, and the new total must also be in the prefs.
				Assert.Equal(gold + 10, InAppShop.instance.goldCurrency);
				string shown = s.Do("show", "prefs");
				Assert.Matches("LbPositions: 1.- Ana_+00:1[0-9]:[0-9][0-9]", shown);
				Assert.Contains("int\tgold\t" + (gold + 10), shown);
				// After 25 s a new race countdown is running; leaving through the pause menu must
				// return to the menu scene and disconnect from Photon.
				Assert.Contains("Starting a new race in", s.Do("wait 25", "show"));
				s.Do("press PAUSE", "press PanelPause/MAIN_MENU", "wait 1");
				Assert.Equal(Singleton.SCENE_MENU, Application.loadedLevel);
				Assert.False(PhotonNetwork.connected);
			}
		}

		[Fact]
		public void SemaphoreEndingInALongFrameStillStartsTheRace()
		{
			using (Session s = new Session())
			{
				s.Do("press MULTIPLAYER", "type UserName Ana", "press Min2", "press Create Room", "frames 3", "peer", "wait 15");
				// Steps single frames, at most 600, until the race is running and countdown has
				// reached 3.9 s.
				for (int i = 0; i < 600 && !(Race().isInRace && Race().countdown >= 3.9f); i++) s.Do("frames 1");
				// A slow phone's frame of a quarter second carries the semaphore from 3.9 s past 4.1 s.
				s.Do("frames 1 0.25", "frames 2");
				Assert.True(Race().PlayerCar.GetComponent<PlayerControllerFinal1>().enabled);
			}
		}
	}
}
