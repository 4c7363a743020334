using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// The weapons of single races: the prefabs WeaponsManager holds for KartWeapon, and what a track
	/// holds for them besides the item boxes and the HUD icon of its layout.
	/// </summary>
	public static partial class Scenes
	{
		static GameObject weaponsPrefabs;

		/// <summary>A prop: its collider and rigidbody; thrown props fall (PropGravity).</summary>
		static GameObject Prop(string name, float size, bool trigger = false, bool falls = false, float drag = 0f)
		{
			GameObject go = O(name).With<MeshRenderer>().With<Rigidbody>(r => r.drag = drag)
				.With<BoxCollider>(c => { c.size = Vector3.one * size; c.isTrigger = trigger; });
			return falls ? go.With<PropGravity>() : go;
		}

		static GameObject Particles(string name) { return Engine.Asset(() => O(name).With<ParticleSystem>()); }

		/// <summary>WeaponsManager with its prefabs, built once; each track holds a copy.</summary>
		static GameObject WeaponPrefabs()
		{
			if (weaponsPrefabs != null) return weaponsPrefabs;
			return weaponsPrefabs = Engine.Asset(() =>
			{
				GameObject oilPatch = O("ZonaAceite").With<BoxCollider>(c => { c.size = new Vector3(4f, 4f, 2f); c.isTrigger = true; }).With<OilWeaponMode>();
				O("Mancha", oilPatch).With<MeshRenderer>().With<OilRotation>();
				GameObject tnt = Prop("TNT", 1f, falls: true).With<TNTTimedEnabledTrigger>();
				GameObject blast = O("Trigger", tnt, active: false).With<BoxCollider>(c => { c.size = new Vector3(3f, 3f, 3f); c.isTrigger = true; })
					.With<TNTExplosion>(t => t.tntExplosion = Particles("TNTExplosion"));
				tnt.Get<TNTTimedEnabledTrigger>().tntTrigger = blast;
				GameObject balloon = O("GloboFalso").With<MeshRenderer>().With<SphereCollider>(c => { c.radius = 1.5f; c.isTrigger = true; }).With<GloboWeaponMode>();
				return O("WeaponsPrefabs").With<WeaponsManager>(w =>
				{
					w.TNTPrefab = tnt;
					w.BOOMExplosion = Particles("BOOMExplosion");
					w.tornadoParticula = Particles("Tornado");
					w.turboParticula = Particles("TurboParticula");
					w.turboDobleParticula = Particles("TurboDobleParticula");
					w.lataAceite = Prop("LataAceite", 0.6f, falls: true).With<OilInstantiate>(o => o.ZonaAceiteProv = oilPatch);
					w.globoFalso = Prop("GloboFalsoLanzado", 0.8f, falls: true).With<GloboInstantiate>(g => g.GloboFalso = balloon);
					w.botePintura = Prop("BotePintura", 1.5f, trigger: true, drag: 8f).With<AudioSource>().With<PhysicsMissile>().With<PinturaInstantiate>();
					w.TirachinasPrefabs.bola = Prop("Bola", 1.5f, trigger: true, drag: 8f).With<PhysicsMissile>().With<TirachinasGiro>();
					w.TirachinasPrefabs.tirachinas = O("Tirachinas").With<MeshRenderer>();
				});
			});
		}

		/// <summary>
		/// What a track holds for the weapons besides its boxes and icon: "WeaponsMngr" with the prefabs, the
		/// paint splash "DecallPintura", the ground the thrown props land on, two turbo pads and an oil patch
		/// (named as AICarv3's sensors look for them).
		/// </summary>
		public static void TrackWeapons(GameObject hud)
		{
			((GameObject)Object.Instantiate(WeaponPrefabs())).name = "WeaponsMngr";
			O("DecallPintura", hud).With<MeshRenderer>().With<DecalActivator>();
			// Below the karts' bodies and wheels, so only what falls meets it.
			O("Ground", tag: "Track", x: LoopRadius, y: -1.5f).With<BoxCollider>(c => c.size = new Vector3(2f * LoopRadius + 100f, 1f, 2f * LoopRadius + 100f));
			foreach (float degrees in new[] { 120f, 300f }) Trigger(Place(O("Turbo"), degrees), 8f, 6f, 3f).With<TurboMode>();
			Trigger(Place(O("T_OilTest"), 210f, 5f), 4f, 6f, 4f).With<OilMode>();
		}
	}

	/// <summary>
	/// Unity's gravity for a thrown prop, which the stand-in leaves out: it falls until it touches a
	/// collider tagged Track and then rests there, as the ground would hold it.
	/// </summary>
	public class PropGravity : MonoBehaviour
	{
		void FixedUpdate() { if (!rigidbody.isKinematic) rigidbody.AddForce(Physics.gravity, ForceMode.Acceleration); }

		void OnCollisionEnter(Collision hit)
		{
			if (!hit.collider.CompareTag("Track")) return;
			rigidbody.velocity = Vector3.zero;
			rigidbody.isKinematic = true;
		}
	}
}
