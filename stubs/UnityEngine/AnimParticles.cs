// Stand-in for Unity 4's ParticleSystem (Shuriken). Nothing is drawn: it keeps its settings and works out, on its
// own clock (scaled time times playbackSpeed, frozen while paused), whether it emits and whether particles are left.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		float systemDuration = 5f, lifetime = 5f, rate = 10f, playback = 1f;
		bool looping = true, awakePlay = true, emission = true;
		int particleLimit = 1000;

		bool woken, playing, paused;
		float clock, stamp;
		float emitFrom, emitUntil, clearedAt;
		bool everPlayed;

		public float duration { get { return systemDuration; } set { systemDuration = value; } }
		public bool loop { get { return looping; } set { looping = value; } }
		public bool playOnAwake { get { return awakePlay; } set { awakePlay = value; } }
		public float emissionRate { get { return rate; } set { rate = value; } }
		public bool enableEmission { get { return emission; } set { emission = value; } }
		public float startLifetime { get { return lifetime; } set { lifetime = value; } }
		public float playbackSpeed { get { return playback; } set { playback = value; } }
		public int maxParticles { get { return particleLimit; } set { particleLimit = value; } }

		// Seconds since the system started playing.
		public float time { get { Tick(); return everPlayed ? clock - emitFrom : 0f; } }

		public bool isPlaying { get { Tick(); return playing && !paused && (Emitting() || ParticlesLeft()); } }
		public bool isPaused { get { Tick(); return paused; } }
		public bool isStopped { get { Tick(); return !paused && !(playing && Emitting()) && !ParticlesLeft(); } }

		public int particleCount
		{
			get
			{
				Tick();
				if (!everPlayed || !emission || rate <= 0f) return 0;
				float last = Math.Min(emitUntil, clock);
				float first = Math.Max(Math.Max(emitFrom, clearedAt), clock - lifetime);
				return last > first ? Math.Min(particleLimit, (int)Math.Ceiling((last - first) * rate)) : 0;
			}
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			Tick();
			if (paused) paused = false;
			else if (!(playing && Emitting()))
			{
				playing = true;
				everPlayed = true;
				emitFrom = clock;
				emitUntil = looping ? float.PositiveInfinity : clock + systemDuration;
			}
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}

		// Emission stops; the particles already out live out their lifetime.
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			Tick();
			if (playing) emitUntil = Math.Min(emitUntil, clock);
			playing = false;
			paused = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			Tick();
			if (playing) paused = true;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Pause(false);
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			Tick();
			clearedAt = clock;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Clear(false);
		}

		// True while it still emits or has particles left; with children, if any child does.
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			Tick();
			if ((playing && Emitting()) || ParticlesLeft()) return true;
			if (withChildren) foreach (ParticleSystem p in Children()) if (p.IsAlive(false)) return true;
			return false;
		}

		bool Emitting() { return clock < emitUntil; }

		bool ParticlesLeft()
		{
			if (!everPlayed || !emission || rate <= 0f) return false;
			float last = Math.Min(emitUntil, clock);
			float first = Math.Max(emitFrom, clearedAt);
			return last > first && clock < last + lifetime;
		}

		ParticleSystem[] Children()
		{
			if (gameObject == null) return new ParticleSystem[0];
			return Array.FindAll(gameObject.GetComponentsInChildren<ParticleSystem>(true), p => p != this);
		}

		// Runs the system's clock up to now. A system that plays on awake starts when it is first looked at
		// (no engine hook wakes non-script components here).
		void Tick()
		{
			float now = Time.time;
			if (!woken)
			{
				woken = true;
				stamp = now;
				clearedAt = float.NegativeInfinity;
				if (awakePlay && gameObject != null && gameObject.activeInHierarchy)
				{
					playing = true;
					everPlayed = true;
					emitFrom = 0f;
					emitUntil = looping ? float.PositiveInfinity : systemDuration;
				}
			}
			if (!paused) clock += (now - stamp) * playback;
			stamp = now;
		}
	}
}
