using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WeaponTests
	{
		// A quick race on Track1: the player starts last and drives from 4 s on.
		static KartWeapon StartRace(Session s)
		{
			s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", "wait 4.5");
			return GameObject.FindWithTag("TrackLogic").GetComponent<StartLevel>().PlayerCar.GetComponent<KartWeapon>();
		}

		[Fact]
		public void ABoxGivesThePlayerAWeaponThatFireUses()
		{
			using (Session s = new Session())
			{
				KartWeapon player = StartRace(s);
				Assert.Contains("sprite NGUI/PanelHUD/SpriteVacio: MARCO_Icon", s.Do("show"));

				// In last place a box gives a turbo, the tornado, the slingshot or the double turbo.
				string picked = s.Do("trigger Kart1 WeaponBox1", "show");
				Assert.Matches("sprite NGUI/PanelHUD/SpriteVacio: (NitroNormal|Tornado|Tirachinas|NitroSuper)", picked);
				Assert.NotEqual(KartWeapon.weaponTypes.None, player.ActiveWeapon);
				Assert.False(GameObject.Find("WeaponBox1").renderer.enabled);

				string fired = s.Do("button FIRE on", "frames 2", "button FIRE off", "show");
				Assert.Contains("sprite NGUI/PanelHUD/SpriteVacio: MARCO_Icon", fired);
				Assert.Equal(KartWeapon.weaponTypes.None, player.ActiveWeapon);
				s.Do("wait 5");
				Assert.True(GameObject.Find("WeaponBox1").renderer.enabled);
			}
		}

		[Fact]
		public void TheSlingshotStoneSpinsTheKartAheadForASecond()
		{
			using (Session s = new Session())
			{
				KartWeapon player = StartRace(s);
				// The box's draw, 0.56 with this seed: the slingshot in last place.
				Random.seed = 15;
				s.Do("trigger Kart1 WeaponBox1", "button FIRE on", "frames 2", "button FIRE off");
				Assert.NotNull(GameObject.Find("Tirachinas(Clone)"));
				s.Do("wait 0.5");
				GameObject stone = GameObject.Find("Bola(Clone)");
				Transform target = stone.GetComponent<PhysicsMissile>().target;
				Assert.Equal(7, target.GetComponent<PlayerPositioner>().tempPosition);

				for (int i = 0; i < 300 && stone; i++) s.Do("frames 1");
				Assert.False(stone, "the stone missed");
				float heading = target.eulerAngles.y;
				s.Do("wait 0.25");
				Assert.True(Mathf.Abs(Mathf.DeltaAngle(heading, target.eulerAngles.y)) > 90f, "the kart does not spin");
				s.Do("wait 1");
				Assert.True(Mathf.Abs(Mathf.DeltaAngle(heading, target.eulerAngles.y)) < 20f, "the kart did not get its heading back");
			}
		}

		[Fact]
		public void APeersTornadoLeavesThePlayersItemIconOnItsHud()
		{
			using (Session s = new Session())
			{
				s.Do("press MULTIPLAYER", "type UserName Ana", "press Min2", "press Create Room", "frames 3", "peer Bruno");
				// The box's draw with this seed: the TNT.
				Random.seed = 2;
				Assert.Contains("SpriteVacio: TNT", s.Do("trigger Ana WeaponBox1", "show"));
				// Bruno's client fires the tornado and tells its kart's copies to drop Bruno's item.
				PhotonHost.PeerRPC(PhotonNetwork.otherPlayers[0], GameObject.Find("Bruno").GetPhotonView(), "QuitWeaponAndIcon");
				Assert.Contains("SpriteVacio: TNT", s.Do("show"));
			}
		}

		[Fact]
		public void APeersSlingshotOrTurboWhoseRacerIsNotHereStaysWhereItSpawned()
		{
			using (Session s = new Session())
			{
				s.Do("press MULTIPLAYER", "type UserName Ana", "press Min2", "press Create Room", "frames 3", "peer Bruno");
				PhotonPlayer bruno = PhotonNetwork.otherPlayers[0];
				int driver = GameObject.Find("Bruno").GetComponentInChildren<NetworkDriver>().photonView.viewID;
				// A view of Bruno's that has not reached this client yet, and a bone his driver lacks.
				GameObject[] weapons = {
					PhotonHost.PeerInstantiate(bruno, "Tirachinas_MP", Vector3.zero, Quaternion.identity, new object[] { driver + 50, "HandBone" }),
					PhotonHost.PeerInstantiate(bruno, "Tirachinas_MP", Vector3.zero, Quaternion.identity, new object[] { driver, "LeftHand" }),
					PhotonHost.PeerInstantiate(bruno, "TurboParticula_MP", Vector3.zero, Quaternion.identity, new object[] { driver + 50 }) };
				Assert.DoesNotContain("Exception", s.Output.ToString());
				Assert.All(weapons, w => Assert.Null(w.transform.parent));
			}
		}
	}
}
