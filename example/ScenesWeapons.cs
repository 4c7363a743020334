using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// The weapons of single races: the prefabs WeaponsManager holds for KartWeapon, and what a track
	/// holds for them (the manager, the HUD icon, the paint splash, item boxes, turbo pads, an oil patch).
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
		/// What a track holds for the weapons: "WeaponsMngr" with the prefabs, the weapon icon
		/// "SpriteVacio" and the paint splash "DecallPintura" on the HUD, an item box at each of
		/// <paramref name="boxes"/>, turbo pads at <paramref name="pads"/> and an oil patch at <paramref name="oil"/>.
		/// </summary>
		public static void Weapons(GameObject hud, Vector3[] boxes, Vector3[] pads, Vector3[] oil)
		{
			((GameObject)Object.Instantiate(WeaponPrefabs())).name = "WeaponsMngr";
			Sprite("SpriteVacio", hud, new weaponIcons().vacio);
			O("DecallPintura", hud).With<MeshRenderer>().With<DecalActivator>();
			for (int i = 0; i < boxes.Length; i++)
				O("WeaponBox" + (i + 1), null, null, true, boxes[i].x, boxes[i].y, boxes[i].z).With<MeshRenderer>()
					.With<SphereCollider>(c => { c.radius = 1.5f; c.isTrigger = true; }).With<WeaponCollectionable>();
			for (int i = 0; i < pads.Length; i++)
				O("Turbo" + (i + 1), null, null, true, pads[i].x, pads[i].y, pads[i].z)
					.With<BoxCollider>(c => { c.size = new Vector3(4f, 2f, 3f); c.isTrigger = true; }).With<TurboMode>();
			for (int i = 0; i < oil.Length; i++)
				O("Aceite" + (i + 1), null, null, true, oil[i].x, oil[i].y, oil[i].z)
					.With<BoxCollider>(c => { c.size = new Vector3(4f, 2f, 4f); c.isTrigger = true; }).With<OilMode>();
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
