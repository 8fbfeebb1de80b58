// Stands in for NGUI's UITweener and its TweenPosition, TweenScale, TweenAlpha and TweenColor: a factor run over frames while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public float delay, duration = 1f;

	bool f_started;
	float f_wait, f_factor, f_direction = 1f;

	// back to the start: sampled there, and the delay waited again
	public void ResetToBeginning()
	{
		f_started = false;
		f_factor = f_direction < 0f ? 1f : 0f;
		Sample(f_factor, false);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (!f_started) { f_started = true; f_wait = delay; }
		if (f_wait > 0f) { f_wait -= dt; if (f_wait > 0f) return; dt = -f_wait; }
		f_factor += (duration > 0f ? dt / duration : 1000f) * f_direction;
		if (style == Style.Loop && f_factor > 1f) f_factor -= Mathf.Floor(f_factor);
		else if (style == Style.PingPong && (f_factor > 1f || f_factor < 0f))
		{
			f_factor = f_factor > 1f ? 2f - f_factor : -f_factor;
			f_direction = -f_direction;
		}
		if (style == Style.Once && (f_factor > 1f || f_factor < 0f))
		{
			f_factor = Mathf.Clamp01(f_factor);
			Sample(f_factor, true);
			// NGUI also runs the tweener's onFinished delegates when a Once tween ends; this stub
			// only disables itself.
			enabled = false;
		}
		else Sample(f_factor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v -= Mathf.Sin(2f * Mathf.PI * v) / (2f * Mathf.PI);
		// NGUI then passes the eased value through the tweener's animationCurve; this stub hands
		// it to OnUpdate as it is.
		OnUpdate(v, isFinished);
	}
	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f, bool isFinished) => transform.localScale = from * (1f - f) + to * f;
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f, bool isFinished) { var r = GetComponent<UIRect>(); if (r != null) r.alpha = Mathf.Lerp(from, to, f); }
}

