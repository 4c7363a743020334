using System.Linq;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// Multiplayer: the lobby (scene 10) with its room-list row, the network races "Track1_MP".."Track8_MP"
	/// (scenes 19..26, the tracks' layout with StartLevelMP and LapCounterMP) and the prefabs PhotonNetwork
	/// instantiates: the karts "KartN_MP", the drivers "CharacterN_SkinS_MP" and the network weapons.
	/// </summary>
	public static partial class Scenes
	{
		static GameObject roomRow, weaponsMP;
		static bool networkPrefabs;

		static partial void RegisterMultiplayer()
		{
			Engine.RegisterScene(Singleton.SCENE_MENU_MULTIPLAYER, "MenuMultiplayer", Lobby);
			for (int n = 1; n <= 8; n++)
			{
				int track = n;
				Engine.RegisterScene(FirstTrackScene + 7 + track, "Track" + track + "_MP", () => TrackMP(track));
			}
			PhotonHost.peerLoadedLevel = PeerOnTrack;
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

		/// <summary>Scene 10: the Photon lobby (pick the room's track, kart and driver on their screens, create a room, list and join rooms).</summary>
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
			Button("TRACK", create).With<LoadLevelOnClick>(l => l.levelName = "SelectTrackChampion");
			Button("KART", create).With<LoadLevelOnClick>(l => l.levelName = "SelectKart");
			Button("CHARACTER", create).With<LoadLevelOnClick>(l => l.levelName = "SelectCharacter");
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
		}

		/// <summary>A scene PhotonView (owned by the master) with its ID.</summary>
		static GameObject SceneView(GameObject go, int id) { return go.With<PhotonView>(v => v.viewID = id); }

		/// <summary>A prefab for PhotonNetwork.Instantiate: a PhotonView, registered under its name.</summary>
		static GameObject Net(GameObject prefab)
		{
			prefab.With<PhotonView>();
			PhotonHost.RegisterPrefab(prefab.name, prefab);
			return prefab;
		}

		/// <summary>A network copy of a prefab, named NAME_MP, without the single-race script T.</summary>
		static GameObject NetCopy<T>(GameObject prefab) where T : Component
		{
			return Engine.Asset(() =>
			{
				GameObject copy = Object.Instantiate(prefab);
				copy.name = prefab.name + "_MP";
				Object.DestroyImmediate(copy.GetComponent<T>());
				return copy;
			});
		}

		/// <summary>The karts and drivers of a network race, each a copy of its single-race prefab with the network scripts.</summary>
		static void NetworkPrefabs()
		{
			if (networkPrefabs) return;
			networkPrefabs = true;
			foreach (GameObject kart in Karts())
			{
				GameObject copy = Net(NetCopy<KartWeapon>(kart)).With<NetworkKart>().With<NetworkRigidbody>().With<KartWeaponMP>();
				// Off on the network prefab: InfoCar switches them on for the player's own kart, so a remote copy neither drives itself nor draws.
				copy.Get<AICarv3>().enabled = copy.Get<PlayerControllerFinal1>().enabled = copy.Get<GUIPlayer>().enabled = false;
				// The skins are on: the network scripts show one by switching their renderers.
				for (int s = 1; s <= 3; s++) copy.transform.Find("SKIN_" + s).gameObject.SetActive(true);
			}
			foreach (GameObject driver in Characters(1).Concat(Characters(2)))
			{
				GameObject copy = Net(NetCopy<CharacterAnimScript>(driver));
				copy.With<CharacterAnimMPScript>(c => c.HandBone = copy.transform.Find("HandBone")).With<NetworkDriver>();
			}
		}

		/// <summary>
		/// A peer's client on the room's track, as its StartLevelMP does there: its kart (picked by its actor number) on
		/// its grid slot with its name and a skin, its driver with the kart's view ID and the slot's rotation, and the
		/// kart's place written from the grid.
		/// </summary>
		static void PeerOnTrack(PhotonPlayer peer)
		{
			Transform slot = GameObject.FindWithTag("TrackLogic").GetComponent<StartLevelMP>().positions[System.Array.IndexOf(PhotonNetwork.playerList, peer)];
			GameObject kart = PhotonHost.PeerInstantiate(peer, Karts()[peer.ID % Karts().Length].name + "_MP", slot.position, slot.rotation, new object[] { peer.name, peer.ID % 3 + 1 });
			PhotonHost.PeerInstantiate(peer, Characters(1)[peer.ID % CharacterNames1.Length].name + "_MP", Vector3.zero, Quaternion.identity, new object[] { kart.GetPhotonView().viewID, slot.localRotation });
			PeerDrives(kart, slot);
		}

		/// <summary>The peer's client writes its kart's place as NetworkRigidbody writes it: position, velocity, rotation, spin.</summary>
		public static void PeerDrives(GameObject kart, Transform place)
		{
			PhotonHost.PeerWrites(kart.GetPhotonView(), place.position, Vector3.zero, place.rotation, Vector3.zero);
		}

		static GameObject Effect(string name, float seconds)
		{
			return Net(O(name).With<ParticleSystem>(p => { p.loop = false; p.duration = p.startLifetime = seconds; }).With<CFX_AutoDestructShurikenMP>());
		}

		/// <summary>"WeaponsMngrMP": the network weapons that KartWeaponMP instantiates, built and registered once.</summary>
		static GameObject WeaponPrefabsMP()
		{
			return weaponsMP ?? (weaponsMP = Engine.Asset(() =>
			{
				GameObject oilPatch = Net(O("ZonaAceite_MP").With<BoxCollider>(c => { c.size = new Vector3(4f, 4f, 2f); c.isTrigger = true; })
					.With<OilWeaponModeMP>().With<NetworkZonaAceitePro>());
				O("Mancha", oilPatch).With<MeshRenderer>().With<OilRotation>();
				GameObject tnt = Net(Prop("TNT_MP", 1f, falls: true).With<TNTTimedEnabledTriggerMP>().With<NetworkTNT>());
				tnt.Get<TNTTimedEnabledTriggerMP>().tntTrigger = O("Trigger", tnt, active: false).With<BoxCollider>(c => { c.size = Vector3.one * 3f; c.isTrigger = true; })
					.With<TNTExplosionMP>(t => t.tntExplosion = Effect("TNTExplosion_MP", 1f));
				GameObject balloon = Net(O("GloboFalso_MP").With<MeshRenderer>().With<SphereCollider>(c => { c.radius = 1.5f; c.isTrigger = true; }).With<GloboWeaponModeMP>());
				return O("WeaponsMngrMP").With<WeaponsManager>(w =>
				{
					w.TNTPrefab = tnt;
					w.BOOMExplosion = Effect("BOOMExplosion_MP", 1f);
					w.tornadoParticula = Effect("Tornado_MP", 1.5f).With<NetworkWeaponGeneric>();
					w.turboParticula = Net(O("TurboParticula_MP").With<ParticleSystem>().With<NetworkWeaponGeneric>().With<TimedAutoDestroyMP>(t => t.timeOut = 3f));
					w.turboDobleParticula = Net(O("TurboDobleParticula_MP").With<ParticleSystem>().With<NetworkWeaponGeneric>().With<TimedAutoDestroyMP>(t => t.timeOut = 6f));
					w.lataAceite = Net(Prop("LataAceite_MP", 0.6f, falls: true).With<OilInstantiateMP>(o => o.ZonaAceiteProv = oilPatch).With<NetworkLataAceite>());
					w.globoFalso = Net(Prop("GloboFalsoLanzado_MP", 0.8f, falls: true).With<GloboInstantiateMP>(g => g.GloboFalsoMP = balloon).With<NetworkGlobo3D>());
					w.botePintura = Net(Prop("BotePintura_MP", 1.5f, trigger: true, drag: 8f).With<AudioSource>().With<PhysicsMissile>().With<PinturaInstantiateMP>().With<NetworkBotePintura>());
					w.TirachinasPrefabs.bola = Net(Prop("Bola_MP", 1.5f, trigger: true, drag: 8f).With<AudioSource>().With<PhysicsMissile>().With<TirachinasGiroMP>().With<NetworkAbeja>());
					w.TirachinasPrefabs.tirachinas = Net(O("Tirachinas_MP").With<MeshRenderer>().With<NetworkTirachinas>());
				});
			}));
		}

		/// <summary>
		/// A network race: the tracks' layout with StartLevelMP on "Start" and LapCounterMP on "Goal" under one parent
		/// (StartLevelMP looks for the lap counter beside it), scene views for their RPCs and the boxes', the network
		/// weapons, the waiting message and the master's button, and the multiplayer pause panel.
		/// </summary>
		static void TrackMP(int track)
		{
			NetworkPrefabs();
			TrackLayout layout = BuildTrackLayout(track);
			GameObject logic = O("RaceMP");
			GameObject goal = GameObject.Find("Goal");
			LapCounter single = goal.Get<LapCounter>();
			SceneView(goal, 2).With<LapCounterMP>(l => { l.panelEndRace = single.panelEndRace; l.labelPositions = single.labelPositions; });
			Object.DestroyImmediate(single);
			goal.transform.parent = layout.start.transform.parent = logic.transform;
			int id = 3;
			foreach (WeaponCollectionable box in Engine.Scene().Select(g => g.Get<WeaponCollectionable>()).Where(b => b != null))
			{
				SceneView(box.gameObject, id++).With<WeaponCollectionableMP>();
				Object.DestroyImmediate(box);
			}
			((GameObject)Object.Instantiate(WeaponPrefabsMP())).name = "WeaponsMngrMP";

			GameObject hud = GameObject.Find("NGUI");
			Label("LbMsgMP", GameObject.Find("PanelHUD"));
			UIPanel master = O("PanelMasterClient", hud, active: false).With<UIPanel>().Get<UIPanel>();
			GameObject masterButton = Button("BtnMaster", hud, active: false);
			foreach (GameObject go in Engine.Scene())
			{
				BotonesInGame b = go.Get<BotonesInGame>();
				if (b != null) { b.pnlPauseMP = b.pnlPause; b.pnlMasterClientMP = master; }
				// In a network race RETRY becomes "close": its label says so.
				if (b != null && b.tipo == BotonesInGame.TipoBoton.RETRY && go.GetComponentInChildren<UILabel>() == null) Label("Label", go, "retry");
				AndroidBackButton back = go.Get<AndroidBackButton>();
				if (back != null) { back.pnlPauseMP = back.pnlPause; back.pnlMasterClientMP = master; }
			}
			SceneView(layout.start, 1).With<StartLevelMP>(s =>
			{
				s.positions = layout.grid;
				s.waypointsTrack = layout.waypoints;
				s.startSensor = layout.startSensor;
				s.masterButton = masterButton;
			});
		}
	}
}
