// Stand-in for Unity's AudioSource and AudioListener: a source plays its clip for the clip's length (no sound output).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class AudioListener : Behaviour { }

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, panStereo, minDistance = 1f, maxDistance = 500f;
		public bool loop;
		public int priority = 128;
		public float time;	// playback position in seconds
		[NonSerialized] bool f_playing, f_paused;
		[NonSerialized] readonly List<KeyValuePair<AudioClip, float>> f_shots = new List<KeyValuePair<AudioClip, float>>();	// one-shots with the seconds they have left

		public bool isPlaying => !f_paused && (f_playing || f_shots.Count > 0);
		/// <summary>Host (not Unity API): the names of the clips sounding now, the source's clip and each one-shot over it.</summary>
		public IEnumerable<string> playingClipNames => f_paused ? Enumerable.Empty<string>() : (f_playing && clip != null ? new[] { clip.name } : Enumerable.Empty<string>()).Concat(f_shots.Select(s => s.Key.name)).Distinct();

		public void Play()
		{
			bool resume = f_paused;
			f_paused = false;
			if (clip == null) { f_playing = false; return; }
			if (!resume && (time < 0 || time >= clip.length)) time = 0;
			f_playing = true;
		}
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) { f_shots.Add(new KeyValuePair<AudioClip, float>(c, c.length)); f_paused = false; } }
		public void Stop() { f_playing = f_paused = false; time = 0; f_shots.Clear(); }
		public void Pause() { if (isPlaying) f_paused = true; }

		void Update()
		{
			if (f_paused) return;
			float dt = Time.deltaTime * Math.Abs(pitch);
			var shots = f_shots;
			for (int i = shots.Count - 1; i >= 0; i--)
				if (shots[i].Value - dt <= 0) shots.RemoveAt(i); else shots[i] = new KeyValuePair<AudioClip, float>(shots[i].Key, shots[i].Value - dt);
			if (!f_playing) return;
			if (clip == null) { f_playing = false; return; }
			time += dt;
			if (time < clip.length) return;
			if (loop && clip.length > 0) time %= clip.length;
			else { f_playing = false; time = 0; }
		}
	}
}
