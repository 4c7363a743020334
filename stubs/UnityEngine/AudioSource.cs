// Stand-in for Unity 4's AudioSource, AudioClip, AudioListener and AudioRolloffMode. No sound is made: a source
// keeps its settings and a play head that runs in real time (times pitch) until the clip ends, unless it loops.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		int sampleCount, channelCount, sampleRate;

		AudioClip() { }

		public int samples { get { return sampleCount; } }
		public int channels { get { return channelCount; } }
		public int frequency { get { return sampleRate; } }
		public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }

		// Unity 4's way to make a clip in code; the host uses it for the clips its scenes hold.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.sampleCount = Math.Max(lengthSamples, 0);
			clip.channelCount = Math.Max(channels, 1);
			clip.sampleRate = Math.Max(frequency, 0);
			return clip;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static float masterVolume = 1f;
		static bool paused;

		public static float volume { get { return masterVolume; } set { masterVolume = Mathf.Clamp01(value); } }

		// While paused no source's play head moves.
		public static bool pause
		{
			get { return paused; }
			set
			{
				if (paused == value) return;
				foreach (AudioSource s in (AudioSource[])FindObjectsOfType(typeof(AudioSource))) s.Advance();
				paused = value;
			}
		}
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip sourceClip;
		float sourceVolume = 1f, sourcePitch = 1f;
		bool looping, muted, awakePlay = true;
		AudioRolloffMode rolloff = AudioRolloffMode.Logarithmic;

		bool playing, halted;
		float playhead, stamp;
		float oneShotLeft;
		bool woken;

		public AudioClip clip { get { return sourceClip; } set { sourceClip = value; } }
		public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }
		public float pitch { get { Advance(); return sourcePitch; } set { Advance(); sourcePitch = value; } }
		public bool loop { get { return looping; } set { looping = value; } }
		public bool mute { get { return muted; } set { muted = value; } }
		public bool playOnAwake { get { return awakePlay; } set { awakePlay = value; } }
		public AudioRolloffMode rolloffMode { get { return rolloff; } set { rolloff = value; } }

		public bool isPlaying
		{
			get
			{
				Advance();
				if (!isActiveAndEnabled) { playing = false; oneShotLeft = 0f; return false; }
				return (playing && !halted) || oneShotLeft > 0f;
			}
		}

		// Seconds into the clip.
		public float time
		{
			get { Advance(); return playhead; }
			set { Advance(); playhead = sourceClip != null ? Mathf.Clamp(value, 0f, sourceClip.length) : 0f; }
		}

		public void Play()
		{
			Advance();
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (sourceClip == null) return;
			if (!(playing && halted)) playhead = 0f;
			playing = true;
			halted = false;
		}

		public void Stop()
		{
			Advance();
			playing = false;
			halted = false;
			playhead = 0f;
			oneShotLeft = 0f;
		}

		public void Pause()
		{
			Advance();
			if (playing) halted = true;
		}

		// Plays the clip once over whatever the source plays, without changing clip.
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Advance();
			if (clip == null || !isActiveAndEnabled) return;
			oneShotLeft = Mathf.Max(oneShotLeft, clip.length);
		}

		// Moves the play head by the real time gone since the last look. A source that plays on awake starts
		// when it is first looked at (no engine hook wakes non-script components here).
		internal void Advance()
		{
			if (!woken)
			{
				woken = true;
				stamp = Time.realtimeSinceStartup;
				if (awakePlay && sourceClip != null && isActiveAndEnabled) { playing = true; playhead = 0f; }
			}
			float now = Time.realtimeSinceStartup;
			float step = AudioListener.pause ? 0f : (now - stamp) * Mathf.Abs(sourcePitch);
			stamp = now;
			if (step <= 0f) return;
			if (oneShotLeft > 0f) oneShotLeft = Mathf.Max(0f, oneShotLeft - step);
			if (!playing || halted || sourceClip == null) return;
			playhead += step;
			float length = sourceClip.length;
			if (playhead < length) return;
			if (looping && length > 0f) playhead %= length;
			else { playing = false; playhead = 0f; }
		}
	}
}
