// Stand-in for Unity's Animator (Mecanim): runs the state machine its prefab data lists (states, transitions on parameters, clip events sent by SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

	// Prefab data: a condition on a parameter (If/IfNot for bools and triggers; Greater/Less/Equals/NotEqual against threshold).
	[Serializable]
	public partial class AnimatorCondition
	{
		public string parameter;
		public AnimatorConditionMode mode = AnimatorConditionMode.If;
		public float threshold;
	}

	// Prefab data: go to state `to` when all conditions hold and (exitTime < 0 or normalized time >= exitTime).
	[Serializable]
	public partial class AnimatorStateTransition
	{
		public string to;
		public float exitTime = -1f;
		public List<AnimatorCondition> conditions = new List<AnimatorCondition>();
	}

	// Prefab data: a state of layer 0 ("Base Layer"); `next` is the state entered when a non-looping state ends.
	[Serializable]
	public partial class AnimatorState
	{
		public string name;
		public float length = 1f, speed = 1f;
		public bool loop;
		public string next;
		public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public List<string> show = new List<string>(), hide = new List<string>();	// child paths the clip activates / deactivates (m_IsActive curves)
	}

	public partial class RuntimeAnimatorController : Object
	{
		public List<AnimatorState> states = new List<AnimatorState>();
		public List<AnimatorStateTransition> anyState = new List<AnimatorStateTransition>();
		internal virtual float Length(AnimatorState s) => s.length;
	}

	public partial class AnimatorOverrideController : RuntimeAnimatorController
	{
		RuntimeAnimatorController f_base;
		readonly Dictionary<string, AnimationClip> f_clips = new Dictionary<string, AnimationClip>();
		public RuntimeAnimatorController runtimeAnimatorController {
			get => f_base;
			set { f_base = value; states = value?.states ?? new List<AnimatorState>(); anyState = value?.anyState ?? new List<AnimatorStateTransition>(); }
		}
		public AnimationClip this[string clipName] { get => f_clips.TryGetValue(clipName, out var c) ? c : null; set => f_clips[clipName] = value; }
		internal override float Length(AnimatorState s) => this[s.name]?.length ?? (f_base?.Length(s) ?? s.length);
	}

	public partial struct AnimatorStateInfo
	{
		public int fullPathHash, shortNameHash;
		public float normalizedTime, length;
		public int nameHash => fullPathHash;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return length > 0 && (h == fullPathHash || h == shortNameHash); }
	}

	public partial class Animator : Behaviour
	{
		public List<AnimatorState> states = new List<AnimatorState>();		// prefab data: the first is the default state
		public List<AnimatorStateTransition> anyState = new List<AnimatorStateTransition>();
		public float speed = 1f;
		public bool applyRootMotion;
		/// <summary>
		/// Only stored in this stub: it never culls when offscreen or moves the root, unlike Unity,
		/// which acts on both.
		/// </summary>
		public AnimatorCullingMode cullingMode;
		public float playbackTime;
		RuntimeAnimatorController f_controller;
		bool f_controllerSet;
		[NonSerialized] readonly Dictionary<string, float> f_params = new Dictionary<string, float>();
		[NonSerialized] readonly HashSet<string> f_triggers = new HashSet<string>();
		[NonSerialized] AnimatorState f_state;
		[NonSerialized] float f_time, f_sent;

		public static int StringToHash(string name)
		{
			var b = Encoding.UTF8.GetBytes(name ?? "");	// CRC-32, as Unity hashes state and parameter names
			return (int)Mathf.Crc32(b, 0, b.Length);
		}

		public RuntimeAnimatorController runtimeAnimatorController {
			get {
				if (!f_controllerSet && f_controller == null && states.Count > 0)
					f_controller = new RuntimeAnimatorController { states = states, anyState = anyState };
				return f_controller;
			}
			set { f_controller = value; f_controllerSet = true; f_state = null; }
		}

		float Get(string n) => f_params.TryGetValue(n ?? "", out var v) ? v : 0f;

		/// <summary>
		/// Unity warns when the parameter is not defined in the controller; this stub stores any
		/// name, and Get returns 0 for names never set.
		/// </summary>
		public void SetFloat(string n, float v) => f_params[n] = v;
		public float GetFloat(string n) => Get(n);
		public void SetInteger(string n, int v) => f_params[n] = v;
		public int GetInteger(string n) => (int)Get(n);
		public void SetBool(string n, bool v) => f_params[n] = v ? 1f : 0f;
		public bool GetBool(string n) => Get(n) != 0f;
		public void SetTrigger(string n) { f_params[n] = 1f; f_triggers.Add(n); }
		public void ResetTrigger(string n) { f_params[n] = 0f; f_triggers.Add(n); }

		float Len(AnimatorState s) { float l = runtimeAnimatorController?.Length(s) ?? s.length; return l > 0 ? l : 0.0001f; }

		AnimatorState Find(int hash) => runtimeAnimatorController?.states.Find(s => StringToHash(s.name) == hash || StringToHash("Base Layer." + s.name) == hash);
		AnimatorState Find(string name) => runtimeAnimatorController?.states.Find(s => s.name == name);

		AnimatorState Current {
			get {
				if (f_state == null && runtimeAnimatorController != null && runtimeAnimatorController.states.Count > 0) Enter(runtimeAnimatorController.states[0], 0f);
				return f_state;
			}
		}

		void Enter(AnimatorState s, float normalizedTime)
		{
			f_state = s; f_time = normalizedTime * Len(s); f_sent = f_time - 1e-5f;
			foreach (var p in s.show) transform.Find(p)?.gameObject.SetActive(true);
			foreach (var p in s.hide) transform.Find(p)?.gameObject.SetActive(false);
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		/// <summary>
		/// Unity plays the state on the given layer; this stub ignores layer and searches one state
		/// list as the base layer.
		/// </summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			var s = Find(stateNameHash);
			if (s == null) {
				if (runtimeAnimatorController != null) Debug.LogWarning("Animator.GotoState: State could not be found (" + name + ")");
				return;
			}
			if (float.IsNegativeInfinity(normalizedTime)) { if (Current == s) return; normalizedTime = 0f; }
			Enter(s, normalizedTime);
		}

		public void ForceStateNormalizedTime(float normalizedTime) { var s = Current; if (s != null) { f_time = normalizedTime * Len(s); f_sent = f_time; } }

		/// <summary>
		/// layerIndex is ignored, so every index reports the one base-layer state, whereas Unity
		/// reads the layer asked for.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var s = Current;
			if (s == null) return default;
			float len = Len(s);
			return new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + s.name), shortNameHash = StringToHash(s.name),
				normalizedTime = f_time / len, length = len };
		}

		void Update()
		{
			var s = Current;
			if (s == null) return;
			float len = Len(s), from = f_sent;
			f_time += Time.deltaTime * speed * s.speed;
			f_sent = f_time;
			if (s.events.Count > 0 && f_time > from) {
				int k0 = s.loop ? Math.Max(0, (int)Math.Floor(from / len)) : 0, k1 = s.loop ? (int)Math.Floor(f_time / len) : 0;
				for (int k = k0; k <= k1; k++)
					foreach (var e in s.events.OrderBy(e => e.time)) {
						float t = k * len + e.time;
						if (from < t && t <= f_time) { Send(e); if (f_state != s) return; }
					}
			}
			float nt = f_time / len;
			foreach (var t in Transitions(s)) {
				if (t.exitTime >= 0 ? nt < t.exitTime : t.conditions.Count == 0) continue;
				if (!t.conditions.All(Holds)) continue;
				var to = Find(t.to);
				if (to == null) continue;
				if (to == s && !t.conditions.Any(c => f_triggers.Contains(c.parameter ?? ""))) continue;
				foreach (var c in t.conditions) if (f_triggers.Contains(c.parameter ?? "")) f_params[c.parameter] = 0f;
				// Unity blends into the new state over the transition's duration and may start it
				// at an offset; this stub enters it at once at normalized time 0.
				Enter(to, 0f);
				return;
			}
			if (!s.loop && nt >= 1f && !string.IsNullOrEmpty(s.next) && Find(s.next) is AnimatorState n) Enter(n, 0f);
		}

		IEnumerable<AnimatorStateTransition> Transitions(AnimatorState s) => runtimeAnimatorController.anyState.Concat(s.transitions).ToArray();

		bool Holds(AnimatorCondition c)
		{
			float v = Get(c.parameter);
			switch (c.mode) {
				case AnimatorConditionMode.If: return v != 0f;
				case AnimatorConditionMode.IfNot: return v == 0f;
				case AnimatorConditionMode.Greater: return v > c.threshold;
				case AnimatorConditionMode.Less: return v < c.threshold;
				case AnimatorConditionMode.Equals: return v == c.threshold;
				default: return v != c.threshold;
			}
		}

		// A clip event goes to the GameObject by SendMessage, with the parameter the receiving method takes (as Unity does).
		void Send(AnimationEvent e)
		{
			var m = gameObject.GetComponents<MonoBehaviour>().Select(c => EngineHost.FindMethod(c.GetType(), e.functionName, 1)).FirstOrDefault(x => x != null);
			if (m == null) { Debug.LogError("AnimationEvent '" + e.functionName + "' on animator '" + name + "' has no receiver"); return; }
			var p = m.GetParameters();
			if (p.Length == 0) { gameObject.SendMessage(e.functionName); return; }
			var pt = p[0].ParameterType;
			gameObject.SendMessage(e.functionName, pt == typeof(int) ? e.intParameter : pt == typeof(float) ? e.floatParameter : pt == typeof(string) ? e.stringParameter : (object)e);
		}
	}
}
