// Stands in for iTween (the tweening plugin): the hashtable tweens Tween.cs starts, run over frames with ease, loop, delay and callbacks.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each static To call adds a new iTween component holding a copy of the hashtable with lower-cased
/// keys, first stopping any move, rotate or scale tween of the same kind on that object, while
/// value tweens are never stopped by a new one. Update waits out the delay, then Begin reads the
/// start values. Every frame, the elapsed time becomes a fraction that Ease reshapes. Apply writes
/// that to the transform, along a spline when a path is given, or, for value tweens, into the
/// current value that goes out with onupdate. Callback names in the table are sent by SendMessage
/// to the object under the matching target key, or else to the tweened object, with no receiver
/// required. After oncomplete the component removes itself, unless it loops: then the elapsed time
/// restarts and ping-pong flips direction.
/// </summary>
public class iTween : MonoBehaviour
{
	// same order (and so the same numbers) as Evlelia.Mathf.InterpolationMode
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}
	public enum LoopType { none, loop, pingPong }

	const float Eps = 1e-4f;
	public string type, method;
	Hashtable args;
	float time, delay, elapsed;
	bool started, reverse, islocal;
	EaseType ease;
	LoopType loop;
	float[] from, to;
	Vector3[] path;
	object current;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	// stops the tweens whose type+method begins with the given type (e.g. "move", "value")
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			if ((t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase))
			{
				t.enabled = false;
				Destroy(t);
			}
		}
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		if (type != "value") Stop(target, type); // a new move/rotate/scale replaces the running one of its kind
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLower()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.method = "to";
		t.args = a;
		t.time = a["time"] != null ? Convert.ToSingle(a["time"]) : 1f;
		t.delay = a["delay"] != null ? Convert.ToSingle(a["delay"]) : 0f;
		t.ease = Option(a["easetype"], EaseType.easeOutExpo);
		t.loop = Option(a["looptype"], LoopType.none);
		t.islocal = a["islocal"] != null && Convert.ToBoolean(a["islocal"]);
	}

	// an enum option given as its own enum, as a name, or as a number
	static T Option<T>(object v, T def) where T : struct, Enum
	{
		if (v == null) return def;
		if (v is string s) return Enum.Parse<T>(s, true);
		return (T)Enum.ToObject(typeof(T), Convert.ToInt32(v));
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (!started)
		{
			if (delay > Eps) { delay -= dt; return; }
			started = true;
			Begin();
			Send("onstart", args["onstartparams"]);
		}
		elapsed += dt;
		float p = (elapsed >= time - Eps) ? 1f : elapsed / time;
		Apply(reverse ? 1f - p : p);
		Send("onupdate", type == "value" ? current : args["onupdateparams"]);
		if (p < 1f) return;
		Send("oncomplete", args["oncompleteparams"]);
		if (loop == LoopType.none)
		{
			enabled = false;
			Destroy(this);
			return;
		}
		elapsed = 0f;
		if (loop == LoopType.pingPong) reverse = !reverse;
	}

	// the start values are taken when the tween begins (after its delay)
	void Begin()
	{
		Transform tr = transform;
		switch (type)
		{
			case "move":
				Vector3 pos = islocal ? tr.localPosition : tr.position;
				if (args["path"] is Vector3[] pts && pts.Length > 0)
				{
					// spline through the current position and the path, with mirrored end controls
					path = new Vector3[pts.Length + 3];
					path[1] = pos;
					Array.Copy(pts, 0, path, 2, pts.Length);
					path[0] = path[1] + (path[1] - path[2]);
					path[path.Length - 1] = path[path.Length - 2] + (path[path.Length - 2] - path[path.Length - 3]);
				}
				else Targets(pos, "position");
				break;
			case "rotate":
				Targets(islocal ? tr.localEulerAngles : tr.eulerAngles, "rotation");
				for (int i = 0; i < 3; i++) to[i] = from[i] + ((to[i] - from[i]) % 360f + 540f) % 360f - 180f; // the shorter way round
				break;
			case "scale":
				Targets(tr.localScale, "scale");
				break;
			default:
				from = Floats(args["from"]);
				to = Floats(args["to"]);
				break;
		}
	}

	void Targets(Vector3 now, string key)
	{
		Vector3 goal = args[key] is Vector3 v ? v : now;
		if (args["x"] != null) goal.x = Convert.ToSingle(args["x"]);
		if (args["y"] != null) goal.y = Convert.ToSingle(args["y"]);
		if (args["z"] != null) goal.z = Convert.ToSingle(args["z"]);
		from = new float[] { now.x, now.y, now.z };
		to = new float[] { goal.x, goal.y, goal.z };
	}

	static float[] Floats(object v)
	{
		if (v is Vector3 v3) return new float[] { v3.x, v3.y, v3.z };
		if (v is Vector2 v2) return new float[] { v2.x, v2.y };
		if (v is Color c) return new float[] { c.r, c.g, c.b, c.a };
		return new float[] { Convert.ToSingle(v) };
	}

	void Apply(float t)
	{
		float e = Ease(ease, t);
		Vector3 v;
		if (path != null) v = PathPoint(e);
		else
		{
			float[] n = new float[to.Length];
			for (int i = 0; i < n.Length; i++) n[i] = from[i] + (to[i] - from[i]) * e;
			if (type == "value")
			{
				object goal = args["to"];
				current = goal is Vector3 ? new Vector3(n[0], n[1], n[2]) : goal is Vector2 ? new Vector2(n[0], n[1])
					: goal is Color ? new Color(n[0], n[1], n[2], n[3]) : (object)n[0];
				return;
			}
			v = new Vector3(n[0], n[1], n[2]);
		}
		Transform tr = transform;
		if (type == "move") { if (islocal) tr.localPosition = v; else tr.position = v; }
		else if (type == "rotate") { if (islocal) tr.localEulerAngles = v; else tr.eulerAngles = v; }
		else tr.localScale = v;
	}

	Vector3 PathPoint(float t)
	{
		int sections = path.Length - 3;
		int i = Math.Min((int)MathF.Floor(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	void Send(string key, object arg)
	{
		string name = args[key] as string;
		if (string.IsNullOrEmpty(name)) return;
		GameObject target = args[key + "target"] as GameObject;
		if ((object)target == null) target = gameObject;
		if (target != null) target.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
	}

	// ease curves over t in [0, 1]: 0 at the start, 1 at the end
	static float Ease(EaseType e, float t)
	{
		const float PI = MathF.PI, back = 1.70158f, backIO = back * 1.525f;
		switch (e)
		{
			case EaseType.linear: return t;
			case EaseType.spring: return (MathF.Sin(t * PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeInQuad: return In(t, 2);
			case EaseType.easeOutQuad: return Out(t, 2);
			case EaseType.easeInOutQuad: return InOut(t, 2);
			case EaseType.easeInCubic: return In(t, 3);
			case EaseType.easeOutCubic: return Out(t, 3);
			case EaseType.easeInOutCubic: return InOut(t, 3);
			case EaseType.easeInQuart: return In(t, 4);
			case EaseType.easeOutQuart: return Out(t, 4);
			case EaseType.easeInOutQuart: return InOut(t, 4);
			case EaseType.easeInQuint: return In(t, 5);
			case EaseType.easeOutQuint: return Out(t, 5);
			case EaseType.easeInOutQuint: return InOut(t, 5);
			case EaseType.easeInSine: return 1f - MathF.Cos(t * PI / 2f);
			case EaseType.easeOutSine: return MathF.Sin(t * PI / 2f);
			case EaseType.easeInOutSine: return (1f - MathF.Cos(t * PI)) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo: return t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : 1f - MathF.Pow(2f, 10f - 20f * t) / 2f;
			case EaseType.easeInCirc: return 1f - MathF.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc: return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t))) / 2f;
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
			case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack: { float s = t - 1f; return 1f + s * s * ((back + 1f) * s + back); }
			case EaseType.easeInOutBack: { float s = 2f * t; if (s < 1f) return s * s * ((backIO + 1f) * s - backIO) / 2f; s -= 2f; return (s * s * ((backIO + 1f) * s + backIO) + 2f) / 2f; }
			case EaseType.easeInElastic: return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * 2f * PI / 3f);
			case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * 2f * PI / 3f) + 1f;
			case EaseType.easeInOutElastic:
				if (t <= 0f || t >= 1f) return t;
				float w = MathF.Sin((20f * t - 11.125f) * 2f * PI / 4.5f);
				return t < 0.5f ? -MathF.Pow(2f, 20f * t - 10f) * w / 2f : MathF.Pow(2f, 10f - 20f * t) * w / 2f + 1f;
			default: return 1f - (1f - t) * MathF.Cos(6f * PI * t); // punch: swings about the goal, settling on it
		}
	}

	static float In(float t, int n) { return MathF.Pow(t, n); }
	static float Out(float t, int n) { return 1f - MathF.Pow(1f - t, n); }
	static float InOut(float t, int n) { return t < 0.5f ? MathF.Pow(2f * t, n) / 2f : 1f - MathF.Pow(2f - 2f * t, n) / 2f; }

	static float Bounce(float t)
	{
		const float k = 7.5625f, d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}
}
