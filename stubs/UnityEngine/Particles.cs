// Stand-in for Unity's ParticleSystem: play/stop/pause over frames with duration, loop and lifetime; particles are plain records with a colour in bytes (no rendering).
using System;

namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		public partial struct Particle { public Color32 color; }

		public float duration = 5f, startLifetime = 5f, emissionRate = 10f;
		public bool loop = true, playOnAwake = true;
		public int maxParticles = 1000;
		public Color startColor = Color.white;
		[NonSerialized] bool f_emitting, f_paused;
		[NonSerialized] float f_time, f_left;	// seconds emitted; seconds the last particles still live after emission ends
		[NonSerialized] Particle[] f_particles = new Particle[0];

		public bool isPlaying => f_emitting && !f_paused;
		/// <summary>
		/// Ignores withChildren; Unity would also count a live child.
		/// </summary>
		public bool IsAlive(bool withChildren = true) => f_emitting || f_left > 0;

		public void Play(bool withChildren = true)
		{
			if (!f_paused && !f_emitting) { f_time = 0; f_left = 0; }
			f_emitting = true; f_paused = false;
			if (withChildren) foreach (var c in Children()) c.Play(false);
		}
		public void Stop(bool withChildren = true)
		{
			if (f_emitting) { f_emitting = false; f_left = startLifetime; }
			f_paused = false;
			if (withChildren) foreach (var c in Children()) c.Stop(false);
		}
		public void Pause(bool withChildren = true) { f_paused = true; if (withChildren) foreach (var c in Children()) c.Pause(false); }
		public void Clear(bool withChildren = true) { f_left = 0; f_time = 0; f_particles = new Particle[0]; if (withChildren) foreach (var c in Children()) c.Clear(false); }

		ParticleSystem[] Children() => Array.FindAll(GetComponentsInChildren<ParticleSystem>(true), c => c != this);

		// live particles: the emission rate over the time emitted, capped by the lifetime and maxParticles
		int Count => IsAlive() ? (int)Math.Min(maxParticles, emissionRate * Math.Min(f_time, startLifetime)) : 0;

		/// <summary>
		/// After Stop the count holds, then drops to zero; Unity's particles expire one by one.
		/// </summary>
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(Count, particles.Length), old = f_particles.Length;
			if (old < n) { Array.Resize(ref f_particles, n); for (int i = old; i < n; i++) f_particles[i].color = startColor; }
			Array.Copy(f_particles, particles, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size)
		{
			f_particles = new Particle[Math.Max(0, Math.Min(size, particles.Length))];
			Array.Copy(particles, f_particles, f_particles.Length);
		}

		void Start() { if (playOnAwake) Play(false); }

		void Update()
		{
			if (f_paused) return;
			float dt = Time.deltaTime;
			if (f_emitting) { f_time += dt; if (!loop && f_time >= duration) Stop(false); }
			else if (f_left > 0) f_left = Math.Max(0, f_left - dt);
		}
	}
}
