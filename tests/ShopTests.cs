/*
 * Buys kart upgrades with gold, and gold packs through billing, checking the shop labels and the
 * saved prefs. BillingStandIn.payNext decides whether the next purchase is paid, so it is set
 * before the BUY it should answer. One test starts from a prefs file in which the motor and turbo
 * stages are already bought.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		[Fact]
		public void UpgradeBoughtWithGoldIsSaved()
		{
			using (Session s = new Session())
			{
				// Scene 9 opens on the first motor stage at 50 gold: 150 becomes 100,
				// puchasedMotor becomes 1, and the next stage, Motor 2, is priced at 100.
				string shown = s.Do("load 9", "press BUY", "show", "prefs");
				Assert.Contains("label UI Root/BuyedMsg: kart improved.", shown);
				Assert.Contains("label UI Root/Description: Motor 2", shown);
				Assert.Contains("int\tgold\t100", shown);
				Assert.Contains("int\tpuchasedMotor\t1", shown);
				using (Session again = s.Restart())
				{
					shown = again.Do("load 9", "show");
					Assert.Contains("label UI Root/Gold: x 100", shown);
					Assert.Contains("label UI Root/Price: x 100", shown);
				}
			}
		}

		[Fact]
		public void TooLittleGoldShowsTheShopPopup()
		{
			using (Session s = new Session())
			{
				// 150 gold buys motor stages of 50 and 100; the third costs 200.
				string shown = s.Do("load 9", "press BUY", "press BUY", "press BUY", "show", "prefs");
				Assert.Contains("label UI Root/BuyedMsg: Not enought Gold.", shown);
				Assert.Contains("panel UI Root/NotGold", shown);
				// The second BUY leaves 0 gold and the third fails with the NotGold panel;
				// BUY_GOLD from that panel leads to the in-app scene.
				Assert.Contains("int\tgold\t0", shown);
				Assert.Contains("int\tpuchasedMotor\t2", shown);
				Assert.DoesNotContain("panel UI Root/NotGold", s.Do("press CLOSE", "show"));
				s.Do("press BUY", "press BUY_GOLD");
				Assert.Equal(Singleton.SCENE_IN_APP, Application.loadedLevel);
			}
		}

		[Fact]
		public void GoldPackAnsweredUnpaidKeepsTheGold()
		{
			using (Session s = new Session())
			{
				// payNext false answers the purchase as unpaid, so no gold line is saved and the
				// label keeps 150.
				BillingStandIn.payNext = false;
				string shown = s.Do("load 8", "press BUY", "frames 2", "show", "prefs");
				Assert.Contains("label UI Root/BuyedMsg: No purchase made.", shown);
				Assert.Contains("label UI Root/Gold: x 150", shown);
				Assert.DoesNotContain("int\tgold\t", shown);
			}
		}

		[Fact]
		public void GoldPackPaidAddsThePacksGold()
		{
			using (Session s = new Session())
			{
				// RIGHT_BUTTON moves to the next pack; paying for it adds 300, taking 150 to 450.
				s.Do("load 8", "press RIGHT_BUTTON");
				BillingStandIn.payNext = true;
				string shown = s.Do("press BUY", "frames 2", "wait 1", "show", "prefs");
				Assert.Contains("label UI Root/BuyedMsg: Gold purchased.", shown);
				Assert.Contains("label UI Root/Gold: x 450", shown);
				Assert.Contains("int\tgold\t450", shown);
			}
		}

		[Fact]
		public void FinishedMotorAndTurboOpenOnTheWheels()
		{
			string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
			// Stage 3 of both the motor and the turbo sends the shop on to the wheels, whose first
			// stage costs 30.
			File.WriteAllText(prefs, "int\tpuchasedMotor\t3\nint\tpuchasedTurbo\t3\n");
			using (Session s = new Session(prefs))
			{
				string shown = s.Do("load 9", "show", "press BUY", "prefs");
				Assert.Contains("label UI Root/Description: Wheels 1", shown);
				Assert.Contains("label UI Root/Price: x 30", shown);
				Assert.Contains("int\tpuchasedWheels\t1", shown);
			}
		}
	}
}
