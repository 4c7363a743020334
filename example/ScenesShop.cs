/*
 * Builds the gold shop and kart upgrade screens on a common base from ShopRoot, which adds the
 * camera, the gold balance label, a hidden loading label and the back key. Each screen makes its
 * named arrow and action buttons first. Its logic wiring then looks the arrows up by name with
 * GameObject.Find, which sees only active objects, so that step must come after the buttons are
 * made.
 */
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>Scenes 8 (gold shop) and 9 (kart upgrades).</summary>
	public static partial class Scenes
	{
		static partial void RegisterShop()
		{
			Engine.RegisterScene(Singleton.SCENE_IN_APP, "InAppShop", GoldShop);
			Engine.RegisterScene(Singleton.SCENE_IMPROVEMENTS, "Improvements", Improvements);
		}

		/// <summary>The camera, the gold balance, the loading message and the back key shared by both screens.</summary>
		static GameObject ShopRoot(out GameObject loading)
		{
			O("Main Camera", tag: "MainCamera").With<Camera>();
			GameObject root = O("UI Root");
			O("Gold", root).With<UILabel>().With<GetCurrentLingotes>();
			// The label goes into both the out parameter and a local, because the back button's
			// lambda may not capture an out parameter.
			GameObject msg = loading = Label("LoadingMsg", root, "Loading...", active: false);
			O("BackButton", root).With<AndroidBackButton>(b => { b.tipo = AndroidBackButton.TipoAccion.BACK; b.loadingMsg = msg; });
			return root;
		}

		/// <summary>An arrow: a button with an image that its carousel hides at either end.</summary>
		static GameObject Arrow(string name, GameObject root, string sprite)
		{
			return Button(name, root).With<UIImageButton>(i => i.normalSprite = sprite);
		}

		/// <summary>Scene 8: the gold packs carousel, the buy and billing buttons.</summary>
		static void GoldShop()
		{
			GameObject loading;
			GameObject root = ShopRoot(out loading);
			// Only LEFT_BUTTON and RIGHT_BUTTON get arrow images; BACK is a plain button. Each
			// object takes its enum value's name, which the Find calls below rely on.
			foreach (BotonesInApp.TipoBoton tipo in new[] { BotonesInApp.TipoBoton.LEFT_BUTTON, BotonesInApp.TipoBoton.RIGHT_BUTTON, BotonesInApp.TipoBoton.BACK })
				(tipo == BotonesInApp.TipoBoton.BACK ? Button(tipo.ToString(), root) : Arrow(tipo.ToString(), root, tipo == BotonesInApp.TipoBoton.LEFT_BUTTON ? "arrow-left" : "arrow-right"))
					.With<BotonesInApp>(b => { b.tipo = tipo; b.loadingMsg = loading; });
			O("LogicSelectGold", root).With<LogicSelectGold>(l =>
			{
				l.numberGold = Label("NumberGold", root).Get<UILabel>();
				l.priceGold = Label("PriceGold", root).Get<UILabel>();
				// GameObject.Find searches the whole scene by name and skips inactive objects.
				l.leftButton = GameObject.Find("LEFT_BUTTON").Get<UIImageButton>();
				l.rightButton = GameObject.Find("RIGHT_BUTTON").Get<UIImageButton>();
			});
			// Starts hidden; BotonBuy holds it.
			GameObject bought = Label("BuyedMsg", root, active: false);
			Button("BUY", root).With<BotonBuy>(b => b.buyedMsg = bought);
			Arrow("BILLING", root, "BillingAndroidOFF").With<BotonInApp>();
			Button("UPGRADES", root).With<BotonPurchase>(b => b.loadingMsg = loading);
		}

		/// <summary>Scene 9: the upgrade lines carousel, the buy button and the not-enough-gold popup.</summary>
		static void Improvements()
		{
			GameObject loading;
			GameObject root = ShopRoot(out loading);
			// Values up to RIGHT_BUTTON by underlying number get arrows, so the enum must declare
			// its arrows first; any such value other than LEFT_BUTTON gets the right-arrow image.
			foreach (BotonesImprove.TipoBoton tipo in System.Enum.GetValues(typeof(BotonesImprove.TipoBoton)))
				(tipo <= BotonesImprove.TipoBoton.RIGHT_BUTTON ? Arrow(tipo.ToString(), root, tipo == BotonesImprove.TipoBoton.LEFT_BUTTON ? "arrow-left" : "arrow-right") : Button(tipo.ToString(), root))
					.With<BotonesImprove>(b => { b.tipo = tipo; b.loadingMsg = loading; });
			O("LogicSelectImprove", root).With<LogicSelectImprove>(l =>
			{
				// The Price label fills the logic's numberGold field.
				l.numberGold = Label("Price", root).Get<UILabel>();
				l.improveSprite = Sprite("Improvement", root).Get<UISprite>();
				l.descriptionLbl = Label("Description", root).Get<UILabel>();
				l.leftButton = GameObject.Find("LEFT_BUTTON").Get<UIImageButton>();
				l.rightButton = GameObject.Find("RIGHT_BUTTON").Get<UIImageButton>();
			});
			// The popup starts hidden; BotonBuyImprove holds it as shopPanel.
			GameObject popup = O("NotGold", root, active: false).With<UIPanel>();
			Label("Message", popup, "You need more gold.");
			// Only BUY_GOLD gets the loading label; CLOSE has none.
			Button("BUY_GOLD", popup).With<BotonNotGold>(b => { b.tipo = BotonNotGold.TipoBoton.SHOP; b.loadingMsg = loading; });
			Button("CLOSE", popup).With<BotonNotGold>(b => b.tipo = BotonNotGold.TipoBoton.CLOSE);
			GameObject bought = Label("BuyedMsg", root, active: false);
			Button("BUY", root).With<BotonBuyImprove>(b => { b.buyedMsg = bought; b.shopPanel = popup; });
		}
	}
}
