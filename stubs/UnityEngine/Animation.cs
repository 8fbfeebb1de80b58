// Stand-in for Unity's legacy Animation component, its clips, states and clip events: clips by name play over frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	[Serializable]
	public partial class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
	}

	public partial class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public partial class AnimationState
	{
		public AnimationClip clip;
		public float time, speed = 1f;
		public WrapMode wrapMode;
		public bool enabled;
		public string name => clip.name;
		public float length => clip.length;
	}

	public partial class Animation : Behaviour, IEnumerable
	{
		public List<AnimationClip> clips = new List<AnimationClip>();	// prefab data; the first is the default clip
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] List<AnimationState> f_states;

		List<AnimationState> States {
			get {
				if (f_states == null) {
					f_states = new List<AnimationState>();
					foreach (var c in clips) if (c != null) f_states.Add(new AnimationState { clip = c, wrapMode = c.wrapMode });
				}
				return f_states;
			}
		}

		public AnimationState this[string name] => States.Find(s => s.name == name);
		public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();

		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			var st = this[name];
			if (st == null) return false;
			foreach (var s in States) if (s != st) { s.enabled = false; s.time = 0; }
			st.enabled = true;
			return true;
		}

		/// <summary>
		/// Unity blends over fadeLength seconds; this stub ignores fadeLength and mode and switches
		/// at once, as Play does.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(name, mode);
		public bool IsPlaying(string name) => this[name]?.enabled == true;
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Stop() { foreach (var s in States) { s.enabled = false; s.time = 0; } }

		void Start() { if (playAutomatically && States.Count > 0) Play(States[0].name); }

		void Update()
		{
			foreach (var s in States) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				var w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool over = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
				if (!over) continue;
				// Unity's PingPong runs the clip back; here PingPong gets no case, so time keeps
				// growing past the length and the state stays enabled.
				if (w == WrapMode.Loop && s.length > 0) s.time = ((s.time % s.length) + s.length) % s.length;
				else if (w == WrapMode.Once || w == WrapMode.Default) { s.enabled = false; s.time = 0; }
			}
		}
	}
}
