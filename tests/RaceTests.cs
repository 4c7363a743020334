using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RaceTests
	{
		static GameObject[] AIKarts() { return GameObject.FindGameObjectsWithTag("CPUPlayer").Where(k => k.name.Contains("IAKart")).ToArray(); }

		[Fact]
		public void RaceStartsWithTheCountdownOneGasAndControlAtFourSeconds()
		{
			using (Session s = new Session())
			{
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT");
				Assert.Equal("Track1", Application.loadedLevelName);
				GameObject player = GameObject.FindWithTag("TrackLogic").GetComponent<StartLevel>().PlayerCar;
				Assert.Equal("Kart1", player.name);
				Assert.Equal(7, AIKarts().Length);

				string red = s.Do("wait 2.5", "show");
				Assert.Contains("sprite NGUI/PanelSemaphore/red1", red);
				Assert.DoesNotContain("red2", red);
				string reds = s.Do("wait 1", "show");
				Assert.Contains("sprite NGUI/PanelSemaphore/red2", reds);
				Assert.False(player.GetComponent<PlayerControllerFinal1>().enabled);
				Assert.All(AIKarts(), k => Assert.False(k.GetComponent<AICarv3>().enabled));

				string green = s.Do("wait 1", "show", "prefs");
				Assert.Contains("sprite NGUI/PanelSemaphore/green", green);
				Assert.DoesNotContain("red1", green);
				Assert.DoesNotContain("int\tgas\t4", green);
				Assert.Equal(5, Singletone<InAppShop>.instance.gasTank);
				Assert.True(player.GetComponent<PlayerControllerFinal1>().enabled);
				Assert.All(AIKarts(), k => Assert.True(k.GetComponent<AICarv3>().enabled));

				string race = s.Do("wait 1", "show", "prefs", "wait 4", "show");
				Assert.DoesNotContain("PanelSemaphore/", race);
				Assert.Contains("int\tgas\t4", race);
				Assert.Equal(4, Singletone<InAppShop>.instance.gasTank);
				Assert.All(AIKarts(), k => Assert.True(k.GetComponent<PlayerPositioner>().nsensors >= 1, k.name + " passed no sensor"));
				Assert.True(AIKarts().Count(k => k.GetComponent<PlayerPositioner>().nsensors >= 2) >= 3);
				Assert.Contains("label NGUI/PanelHUD/LbLap: 1/3", race);
				Assert.Contains("label NGUI/PanelHUD/LbPosition: 8/8", race);
			}
		}
	}
}
