using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>Multiplayer: the lobby (scene 10) and its room-list row.</summary>
	public static partial class Scenes
	{
		static GameObject roomRow;

		static partial void RegisterMultiplayer()
		{
			Engine.RegisterScene(Singleton.SCENE_MENU_MULTIPLAYER, "MenuMultiplayer", Lobby);
		}

		/// <summary>A UIInput field with the label that shows its text.</summary>
		static GameObject Field(string name, GameObject parent)
		{
			GameObject go = O(name, parent).With<BoxCollider>().With<UIInput>();
			Label("Label", go);
			return go;
		}

		/// <summary>A row of the room list: the name (tap it to join), players/maximum and Open or Closed.</summary>
		static GameObject RoomRow()
		{
			GameObject row = O("itemServer");
			Label("lblRoomName", row).With<BoxCollider>().With<JoinServerListMP>();
			Label("lblNumUsers", row);
			Label("lblLocked", row);
			return row;
		}

		/// <summary>Scene 10: the Photon lobby (create a room, list and join rooms) and MainMenuVik's OnGUI lobby.</summary>
		static void Lobby()
		{
			if (roomRow == null) roomRow = Engine.Asset(RoomRow);
			O("Main Camera", tag: "MainCamera").With<Camera>();
			GameObject root = O("UI Root");
			GameObject loading = Label("LoadingMsg", root, "Loading...", active: false);
			GameObject lost = Label("PopupLostConnection", root, "Connection lost", active: false);
			GameObject randomFailed = Label("PopupJoinRandomFailed", root, "No rooms available", active: false);
			GameObject errors = O("PanelError", root).With<UIPanel>();
			Label("lblError", errors).With<ErrorLabel>();
			Label("lblPing", root).With<ShowPing>();

			GameObject multi = O("Panel_Multiplayer", root).With<UIPanel>();
			Field("UserName", multi).With<UserNameInput>();

			GameObject create = O("Panel_Create", root).With<UIPanel>();
			Field("RoomName", create).With<ServerNameInput>();
			Field("Laps", create).With<LapsNumberInput>();
			Field("MinUsers", create).With<MinUsersInput>();
			GameObject minButtons = O("MinUsersButtons", create);
			for (int n = 2; n <= 8; n += 2)
				Label("Label", Button("Min" + n, minButtons).With<MinUsersButtons>(b => b.minNumUsers = n), n.ToString());
			Button("Create Room", create).With<UIButton>().With<CreateServerMP>();

			GameObject join = O("Panel_Join", root).With<UIPanel>();
			GameObject list = O("ServerList", join).With<CreateServerListMP>(l => l.itemServer = roomRow);
			CreateServerListMP lister = list.Get<CreateServerListMP>();
			Field("RoomNameList", join).With<ServerNameInputList>(s => { s.serverListScript = lister; s.resetCurrentRoom = false; });
			Button("Refresh", join).With<UIButton>().With<RefreshList>(r => r.serverListScript = lister);
			Button("Join Room", join).With<UIButton>().With<JoinServerMP>();

			O("IOSBackButton", root).With<IOSBackButtonMenuMP>(b => { b.Panel_Multiplayer = multi; b.Panel_Create = create; b.Panel_Join = join; b.loadingMsg = loading; });
			O("BackButton", root).With<AndroidBackButton>(b => { b.tipo = AndroidBackButton.TipoAccion.MENU_PPAL; b.loadingMsg = loading; });
			O("_PhotonMngr").With<PhotonManager>(p => { p.PopupLostConnection = lost; p.PopupJoinRandomFailed = randomFailed; });
			O("_MainMenuVik").With<MainMenuVik>(v => v.enableButtons = root.GetComponentsInChildren<UIButton>());
		}
	}
}
