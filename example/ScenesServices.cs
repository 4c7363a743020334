using UnityEngine;
using static Example.Make;

namespace Example
{
	public static partial class Scenes
	{
		static partial void RegisterServices()
		{
			Engine.RegisterScene(40, "Services", Services);
		}

		/// <summary>
		/// The services' own screen: the share buttons with their posted panel (named as the race end
		/// panel holds them), Stan's cloud save test panel (OnGUI) and this screen's banner place.
		/// </summary>
		static void Services()
		{
			O("Main Camera", tag: "MainCamera").With<Camera>();
			GameObject root = O("UI Root");
			GameObject posted = O("PostedPanel", root, active: false).With<UIPanel>();
			Label("FacebookMsgLabel", posted);
			Button("Facebook Button", root).With<UIImageButton>().With<BotonFacebook>(b => b.onPostPanel = posted)
				.transform.Find("Background").GetComponent<UISprite>().spriteName = "facebook";
			Button("Twiter Button", root).With<UIImageButton>().With<BotonTwitter>(b => { b.onPostPanel = posted; b.image = new Texture2D(256, 256) { name = "kartoon-share" }; })
				.transform.Find("Background").GetComponent<UISprite>().spriteName = "twitter";
			O("IOSGoogleCloudUseExample").With<IOSGoogleCloudUseExample>();
			O("AdPositionChanger", root).With<AdPositionChanger>(a => { a.posicion = TextAnchor.UpperCenter; a.cambio = AdPositionChanger.CPT.PosOnly; });
		}
	}
}
