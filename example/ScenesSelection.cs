using System;
using UnityEngine;
using static Example.Make;

namespace Example
{
	/// <summary>
	/// Selection group: the kart and character prefabs the races use.
	/// </summary>
	public static partial class Scenes
	{
		public static readonly string[] CharacterNames1 = { "Rocco", "Lola", "Kenji", "Mia", "Bruno", "Zoe", "Tiko", "Nina" };
		public static readonly string[] CharacterNames2 = { "Rocco Punk", "Lola Star", "Kenji Ninja", "Mia Pirate", "Bruno Chef", "Zoe Astro", "Tiko Surf", "Nina Witch" };
		// The kart screen's bars (0..1): speed, acceleration, tires, control.
		static readonly float[,] KartBars = { { 0.6f, 0.7f, 0.5f, 0.6f }, { 0.7f, 0.5f, 0.6f, 0.5f }, { 0.5f, 0.8f, 0.7f, 0.7f }, { 0.8f, 0.6f, 0.4f, 0.5f } };
		static GameObject[] karts, characters1, characters2;
		static AudioClip engineClip;

		/// <summary>The kart prefabs "Kart1".."Kart4" (Singleton.kartSelected, StartLevel.carsAvalibles), built once.</summary>
		public static GameObject[] Karts()
		{
			if (karts != null) return karts;
			engineClip = AudioClip.Create("KartEngine", 44100, 1, 44100, false, false);
			karts = new GameObject[KartBars.GetLength(0)];
			for (int i = 0; i < karts.Length; i++) { int n = i; karts[i] = Engine.Asset(() => Kart(n)); }
			return karts;
		}

		/// <summary>The driver prefabs "CharacterN_SkinS" of skin 1 or 2, in the order of CharacterNames1/2, built once.</summary>
		public static GameObject[] Characters(int skin = 1)
		{
			if (characters1 == null)
			{
				characters1 = new GameObject[CharacterNames1.Length];
				characters2 = new GameObject[CharacterNames1.Length];
				for (int i = 0; i < characters1.Length; i++)
				{
					int n = i;
					characters1[i] = Engine.Asset(() => Character(n, 1));
					characters2[i] = Engine.Asset(() => Character(n, 2));
				}
			}
			return skin == 1 ? characters1 : characters2;
		}

		static Texture2D Tex(string name) { return new Texture2D(256, 256) { name = name }; }

		/// <summary>
		/// A race kart: tagged CPUPlayer, with its rigidbody, both controllers (InfoCar switches them), weapon slot,
		/// race place, the body's BoxCollider tagged KartCollider, wheels, AI sensors, sounds and SKIN_1..3.
		/// </summary>
		static GameObject Kart(int i)
		{
			string name = "Kart" + (i + 1);
			GameObject kart = O(name, tag: "CPUPlayer");
			Texture2D[] colors = { Tex(name + "_Color1"), Tex(name + "_Color2"), Tex(name + "_Color3") };
			for (int s = 0; s < 3; s++)
			{
				Texture2D color = colors[s];
				O("SKIN_" + (s + 1), kart, active: s == 0).With<MeshRenderer>(r => r.material = new Material(Shader.Find("Diffuse")) { mainTexture = color });
			}
			O("Body", kart, "KartCollider").With<BoxCollider>(b => b.size = new Vector3(2f, 1f, 3f));
			string[] wheelNames = { "WheelFL", "WheelFR", "WheelBL", "WheelBR" };
			WheelCollider[] wheels = new WheelCollider[4];
			for (int w = 0; w < 4; w++)
			{
				GameObject wheel = O(wheelNames[w], kart, x: w % 2 == 0 ? -0.8f : 0.8f, z: w < 2 ? 1.1f : -1.1f)
					.With<WheelCollider>(c => { c.radius = 0.4f; c.suspensionDistance = 0.2f; })
					.With<WheelAlignmentBasic>(a => a.isPlaySound = true);
				wheels[w] = wheel.Get<WheelCollider>();
				wheel.Get<WheelAlignmentBasic>().CorrespondingCollider = wheels[w];
				WheelCollider collider = wheels[w];
				O(wheelNames[w] + "Mesh", kart, x: wheel.transform.localPosition.x, z: wheel.transform.localPosition.z)
					.With<MeshRenderer>().With<WheelAlignment>(a => a.CorrespondingCollider = collider);
			}
			Transform[] sensors = new Transform[5];
			float[] sensorX = { 0f, -1.2f, 1.2f, -0.6f, 0.6f };
			for (int s = 0; s < 5; s++) sensors[s] = O("Sensor" + s, kart, x: sensorX[s], y: 0.5f, z: s == 1 || s == 2 ? 2f : 2.5f).transform;
			AudioSource effects = O("EffectsSound", kart).With<AudioSource>().Get<AudioSource>();
			AudioSource slip = O("SlipSound", kart).With<AudioSource>().Get<AudioSource>();
			kart.With<AudioSource>(a => { a.clip = engineClip; a.loop = true; a.playOnAwake = true; });
			AudioSource engine = kart.Get<AudioSource>();
			return kart
				.With<Rigidbody>(r => { r.mass = 100f; r.constraints = RigidbodyConstraints.FreezePositionY; })
				.With<InfoCar>(c =>
				{
					c.nameCar = name; c.colors = colors; c.braking = 0.5f;
					c.maxSpeed = KartBars[i, 0]; c.accelaration = KartBars[i, 1]; c.tires = KartBars[i, 2]; c.control = KartBars[i, 3];
				})
				.With<AICarv3>(a =>
				{
					a.frontLeftWheel = wheels[0]; a.frontRightWheel = wheels[1]; a.backLeftWheel = wheels[2]; a.backRightWheel = wheels[3];
					a.sensorCenter = sensors[0]; a.sensorLeft = sensors[1]; a.sensorRight = sensors[2]; a.sensorCenterLeft = sensors[3]; a.sensorCenterRight = sensors[4];
					a.engineAS = engine; a.effectsAS = effects; a.slipAS = slip; a.nombre = name; a.deactivateTimeSensors = 5f;
				})
				.With<PlayerControllerFinal1>(p =>
				{
					p.maxSpeed = 60f + 80f * KartBars[i, 0]; p.acceleration = 60f + 50f * KartBars[i, 1]; p.controlCar = 2f + 2f * KartBars[i, 3];
					p.engineAS = engine; p.effectsAS = effects; p.slipAS = slip;
				})
				.With<GUIPlayer>().With<KartWeapon>().With<PlayerPositioner>();
		}

		/// <summary>A driver: its Animator driven by CharacterAnimScript, the hand bone that holds the slingshot, its skinned body.</summary>
		static GameObject Character(int i, int skin)
		{
			GameObject character = O("Character" + (i + 1) + "_Skin" + skin);
			Transform hand = O("HandBone", character, x: 0.3f, y: 0.8f, z: 0.2f).transform;
			O("Body", character).With<SkinnedMeshRenderer>(r => r.material = new Material(Shader.Find("Toony Colors Pro/Normal/OneDirLight/Basic")) { mainTexture = Tex(character.name) });
			return character.With<Animator>().With<CharacterAnimScript>(c => c.HandBone = hand);
		}
	}
}
