using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ExtrasTests
	{
		const string Wheels = "frontLeftWheel=WheelFL frontRightWheel=WheelFR backLeftWheel=WheelBL backRightWheel=WheelBR";

		[Fact]
		public void PlayerControllerFinal4DrivesThePlayersKartFromTheSideButtons()
		{
			using (Session s = new Session())
			{
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", "wait 5");
				GameObject kart = GameObject.Find("Kart1");
				string added = s.Do("enable Kart1 PlayerControllerFinal1 off", "add Kart1 PlayerControllerFinal4 centerOfMass=Body " + Wheels);
				Assert.DoesNotContain("Error", added);
				Assert.DoesNotContain("cannot set", added);
				Assert.False(kart.GetComponent<PlayerControllerFinal1>().enabled);

				// Side buttons, the default control type: full throttle while BRAKE is not held.
				float z = kart.transform.position.z, speed = kart.rigidbody.velocity.magnitude;
				s.Do("wait 2");
				Assert.True(kart.rigidbody.velocity.magnitude > speed + 2f);
				Assert.True(kart.transform.position.z > z + 10f);
				Assert.Equal(0f, kart.transform.eulerAngles.y, 1);

				s.Do("button RIGHT on", "wait 2");
				Assert.InRange(kart.transform.eulerAngles.y, 10f, 120f);
				s.Do("button RIGHT off", "button BRAKE on");
				speed = kart.rigidbody.velocity.magnitude;
				s.Do("wait 1");
				Assert.True(kart.rigidbody.velocity.magnitude < speed - 1f);
			}
		}

		// The wheel-torque controllers brake the kart while it rolls backwards and at their top speed.
		[Theory]
		[InlineData("PlayerControllerFinal4")]
		[InlineData("PlayerController4")]
		public void WheelTorqueControllerBrakesRollingBackwardsAndAtTopSpeed(string controller)
		{
			using (Session s = new Session())
			{
				// PlayerControllerFinal1 reverses while BRAKE is held from the green; then the controller takes over.
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT", "button BRAKE on", "wait 6");
				Transform kart = GameObject.Find("Kart1").transform;
				float speed = kart.InverseTransformDirection(kart.rigidbody.velocity).z;
				Assert.True(speed < -2f, "speed " + speed);
				s.Do("enable Kart1 PlayerControllerFinal1 off", "add Kart1 " + controller + " centerOfMass=Body maxSpeed=40 wheelRadious=0.1 " + Wheels, "wait 0.5");
				Assert.True(kart.InverseTransformDirection(kart.rigidbody.velocity).z > speed + 1f);

				// Full throttle takes it to its top speed, 40 km/h, where braking still slows it.
				s.Do("button BRAKE off", "wait 2");
				speed = kart.InverseTransformDirection(kart.rigidbody.velocity).z;
				Assert.True(speed * 3.6f >= 40f, "speed " + speed);
				s.Do("button BRAKE on", "wait 0.5");
				Assert.True(kart.InverseTransformDirection(kart.rigidbody.velocity).z < speed - 2f);
			}
		}

		[Fact]
		public void FixStartPositionOnTheGoalTakesTheKartFromItsBody()
		{
			using (Session s = new Session())
			{
				s.Do("press QUICK_RACE", "press NEXT", "press NEXT", "press NEXT");
				// The kart's collider is its child Body: the script finds the kart at the root and logs how many it reset.
				string crossed = s.Do("trigger Kart1/Body Goal");
				Assert.DoesNotContain("Error", crossed);
				Assert.Matches("\n[01]\n", crossed.Replace("\r", ""));
			}
		}

		[Fact]
		public void JoiningRoomThatDoesNotExistShowsError()
		{
			using (Session s = new Session())
			{
				s.Do("press MULTIPLAYER", "add UI\\ Root MainMenuVik", "type RoomName nothere", "press Join Room");
				Assert.Contains("lblError: ...no room available..", s.Do("show"));
				s.Do("wait 2.5", "gui JOIN ROOM: = nothere", "gui GO", "frames 1");
				Assert.Contains("lblError: room does not exist or is full.", s.Do("show"));
				Assert.Null(PhotonNetwork.room);
				Assert.Equal(Singleton.SCENE_MENU_MULTIPLAYER, Application.loadedLevel);
			}
		}
	}
}
