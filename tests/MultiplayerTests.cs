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
				s.Do("type Laps 5", "press Min2", "type RoomName Race", "press Create Room");
				Room room = PhotonNetwork.room;
				Assert.Equal("race", room.name);
				Assert.Equal(8, room.maxPlayers);
				Assert.Equal("Track1_MP", room.customProperties["l"]);
				Assert.Equal("Volcano Island", room.customProperties["n"]);
				Assert.Equal(2, room.customProperties["m"]);
				Assert.Equal(5, room.customProperties["nl"]);
				Assert.Equal("Ana", PhotonNetwork.playerName);
				string prefs = s.Do("prefs");
				Assert.Contains("int\tnumberLaps\t5", prefs);
				Assert.Contains("int\tminimunNumUsers\t2", prefs);
				Assert.Contains("string\troomName\trace", prefs);
			}
		}

		[Fact]
		public void JoiningRoomThatDoesNotExistShowsError()
		{
			using (Session s = new Session())
			{
				s.Do("press MULTIPLAYER", "type RoomName nothere", "press Join Room");
				Assert.Contains("lblError: ...no room available..", s.Do("show"));
				s.Do("wait 2.5", "gui JOIN ROOM: = nothere", "gui GO", "frames 1");
				Assert.Contains("lblError: room does not exist or is full.", s.Do("show"));
				Assert.Null(PhotonNetwork.room);
				Assert.Equal(Singleton.SCENE_MENU_MULTIPLAYER, Application.loadedLevel);
			}
		}
	}
}
