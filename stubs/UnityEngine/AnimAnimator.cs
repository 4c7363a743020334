// Stand-in for Unity 4's Animator (parameters, layer weights, speed, current state), AnimatorStateInfo and the
// legacy Animation component. Nothing is posed: they keep their state so scripts read back what they set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		int stateHash, stateTag;
		float stateTime, stateLength;
		bool stateLoops;

		internal AnimatorStateInfo(int nameHash, int tagHash, float normalizedTime, float length, bool loop)
		{
			stateHash = nameHash; stateTag = tagHash; stateTime = normalizedTime; stateLength = length; stateLoops = loop;
		}

		public int nameHash { get { return stateHash; } }
		public int tagHash { get { return stateTag; } }
		public float normalizedTime { get { return stateTime; } }
		public float length { get { return stateLength; } }
		public bool loop { get { return stateLoops; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == stateHash; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == stateTag; }
	}

	public sealed class Animator : Behaviour
	{
		// Parameters by name hash, and layer weights. Instantiate copies the references, so a copy is
		// taken before the first write by an animator that did not make them.
		Dictionary<int, object> parameters = new Dictionary<int, object>();
		Dictionary<int, float> weights = new Dictionary<int, float>();
		Dictionary<int, int> states = new Dictionary<int, int>();
		Dictionary<int, float> stateStart = new Dictionary<int, float>();
		int ownerId;
		float playSpeed = 1f;
		int layers = 1;

		public float speed { get { return playSpeed; } set { playSpeed = value; } }

		// Set by the host from the controller it gives the animator (Unity reads it from the controller).
		public int layerCount { get { return layers; } set { layers = Math.Max(value, 0); } }

		// CRC-32 of the name, as a signed int.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}

		void Own()
		{
			if (ownerId == GetInstanceID()) return;
			ownerId = GetInstanceID();
			parameters = new Dictionary<int, object>(parameters);
			weights = new Dictionary<int, float>(weights);
			states = new Dictionary<int, int>(states);
			stateStart = new Dictionary<int, float>(stateStart);
		}

		void Set(int id, object value) { Own(); parameters[id] = value; }
		T Get<T>(int id)
		{
			object v;
			return parameters.TryGetValue(id, out v) && v is T ? (T)v : default(T);
		}

		public void SetFloat(string name, float value) { Set(StringToHash(name), value); }
		public void SetFloat(int id, float value) { Set(id, value); }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetBool(string name, bool value) { Set(StringToHash(name), value); }
		public void SetBool(int id, bool value) { Set(id, value); }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetInteger(string name, int value) { Set(StringToHash(name), value); }
		public void SetInteger(int id, int value) { Set(id, value); }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		// A trigger stays set until reset (there is no state machine here to use it up).
		public void SetTrigger(string name) { Set(StringToHash(name), true); }
		public void SetTrigger(int id) { Set(id, true); }
		public void ResetTrigger(string name) { Set(StringToHash(name), false); }
		public void ResetTrigger(int id) { Set(id, false); }

		// The base layer always weighs 1.
		public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex > 0) { Own(); weights[layerIndex] = weight; } }
		public float GetLayerWeight(int layerIndex)
		{
			float w;
			return layerIndex == 0 ? 1f : weights.TryGetValue(layerIndex, out w) ? w : 0f;
		}

		// Sets the state a layer is in; with no clips here, a state lasts one second per loop.
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Own();
			int l = Math.Max(layer, 0);
			states[l] = StringToHash(stateName);
			stateStart[l] = Time.time - normalizedTime / (playSpeed != 0f ? playSpeed : 1f);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int hash;
			float start;
			states.TryGetValue(layerIndex, out hash);
			float t = stateStart.TryGetValue(layerIndex, out start) ? (Time.time - start) * playSpeed : 0f;
			return new AnimatorStateInfo(hash, 0, t, 1f, true);
		}
	}

	// The legacy animation component: which clip plays, until it is stopped.
	public sealed class Animation : Behaviour
	{
		string current = "";
		bool running;
		bool autoPlay = true;

		public bool playAutomatically { get { return autoPlay; } set { autoPlay = value; } }
		public bool isPlaying { get { return running; } }

		public bool Play() { running = true; return true; }
		public bool Play(string animation) { current = animation ?? ""; running = true; return true; }
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { running = false; }
		public void Stop(string name) { if (name == current) running = false; }
		public bool IsPlaying(string name) { return running && name == current; }
	}
}
