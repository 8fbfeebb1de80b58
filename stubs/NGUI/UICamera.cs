// Stands in for NGUI's UICamera: the host's taps on named objects, delivered as NGUI delivers a touch after its raycast.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 delta;	// the finger's move this frame, in pixels
	}

	public bool allowMultiTouch = true;

	public static int currentTouchID = -100;
	public static MouseOrTouch currentTouch;
	public static GameObject selectedObject;

	static readonly List<GameObject> s_taps = new List<GameObject>();
	static GameObject s_lastClicked;
	static float s_lastClickTime = -1f;

	// Host entry (not NGUI API): the finger taps target at the start of the next frame. False if nothing could be hit.
	public static bool Tap(GameObject target)
	{
		if (!Hittable(target)) return false;
		Hook();
		s_taps.Add(target);
		return true;
	}

	// Host entry (not NGUI API): the finger presses target, moves by delta over `frames` frames and lifts, as NGUI delivers a drag
	// (OnPress, OnDragStart, OnDrag each frame, OnPress false, OnDragEnd; no click). False if nothing could be hit.
	public static bool Swipe(GameObject target, Vector2 delta, int frames = 5)
	{
		if (!Hittable(target) || frames < 1) return false;
		Hook();
		s_swipe = (target, new Vector2(delta.x / frames, delta.y / frames), frames + 1, false);
		return true;
	}
	static (GameObject go, Vector2 step, int left, bool started) s_swipe;
	static void Hook() { EngineHost.FrameStarting -= Deliver; EngineHost.FrameStarting += Deliver; }  // once, also after the host resets its events

	// Host entry: the object "NAME" or "PARENT/NAME" (ancestors in order) that a tap there would hit, the frontmost;
	// a named object without a collider or receiver stands for its first descendant that has one.
	public static GameObject FindTarget(string path)
	{
		var parts = path.Split('/');
		GameObject best = null;
		int bestDepth = int.MinValue;
		foreach (var g in FindObjectsOfType<GameObject>())
		{
			if (g.name != parts[parts.Length - 1] || !UnderPath(g.transform.parent, parts, parts.Length - 2)) continue;
			var go = Receiver(g.transform);
			if (go == null || !Hittable(go)) continue;
			int d = RaycastDepth(go);
			if (d >= bestDepth) { best = go; bestDepth = d; }
		}
		return best;
	}

	static bool UnderPath(Transform t, string[] parts, int i)
	{
		for (; i >= 0 && t != null; t = t.parent) if (t.name == parts[i]) i--;
		return i < 0;
	}
	static bool IsReceiver(GameObject go) =>
		go.GetComponent<Collider>() != null || go.GetComponent<UIEventTrigger>() != null || go.GetComponent<UIButtonColor>() != null ||
		go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UIProgressBar>() != null;
	static GameObject Receiver(Transform t)
	{
		if (!t.gameObject.activeInHierarchy) return null;
		if (IsReceiver(t.gameObject)) return t.gameObject;
		foreach (Transform c in t) { var r = Receiver(c); if (r != null) return r; }
		return null;
	}
	// what NGUI's raycast sorts by: the panel's depth, then the widget's
	static int RaycastDepth(GameObject go)
	{
		var w = go.GetComponentInChildren<UIWidget>();	// go's own first (it is active: hittable)
		var p = NGUITools.FindInParents<UIPanel>(go);
		return (p != null ? p.depth * 1000 : 0) + (w != null ? w.depth : 0);
	}
	// no hit on an inactive object, a disabled collider or button, an invisible widget, or outside a clipping panel's view
	static bool Hittable(GameObject go)
	{
		if (!go || !go.activeInHierarchy) return false;
		var c = go.GetComponent<Collider>();
		if (c != null && !c.enabled) return false;
		var b = go.GetComponent<UIButton>();
		if (b != null && !b.isEnabled) return false;
		var w = go.GetComponent<UIWidget>();
		if (w != null && !w.isVisible) return false;
		for (var p = NGUITools.FindInParents<UIPanel>(go); p != null; p = p.transform.parent != null ? NGUITools.FindInParents<UIPanel>(p.transform.parent.gameObject) : null)
		{
			if (p.baseClipRegion.z <= 0f || p.baseClipRegion.w <= 0f) continue;
			Vector3 q = NGUITools.PointIn(p.transform, go.transform, Vector3.zero);
			Vector2 cc = p.clipCenter;
			if (Mathf.Abs(q.x - cc.x) > p.width * 0.5f || Mathf.Abs(q.y - cc.y) > p.height * 0.5f) return false;
		}
		return true;
	}

	static void Deliver()
	{
		if (s_swipe.go != null) DeliverSwipe();
		if (s_taps.Count == 0) return;	// hooked for good: most frames bring no tap
		var taps = s_taps.ToArray();
		s_taps.Clear();
		if (!FindObjectsOfType<UICamera>().Any(c => c.enabled)) { Debug.Log("[UICamera] no UI camera: tap dropped"); return; }
		foreach (var go in taps)
		{
			if (!Hittable(go)) { Debug.Log("[UICamera] tap missed: " + (go ? go.name : "null")); continue; }
			currentTouchID = 0;
			currentTouch = new MouseOrTouch();
			if (selectedObject != go)
			{
				if (selectedObject) Notify(selectedObject, "OnSelect", false);
				selectedObject = go;
				Notify(go, "OnSelect", true);
			}
			Notify(go, "OnPress", true);
			Notify(go, "OnPress", false);
			if (go)
			{
				Notify(go, "OnClick", null);
				if (s_lastClicked == go && Time.time - s_lastClickTime < 0.35f) Notify(go, "OnDoubleClick", null);
				s_lastClicked = go; s_lastClickTime = Time.time;
			}
			currentTouch = null;
			currentTouchID = -100;
		}
	}
	static void DeliverSwipe()
	{
		var (go, step, left, _) = s_swipe;
		currentTouchID = 0;
		currentTouch = new MouseOrTouch { delta = left > 1 ? step : Vector2.zero };
		if (!s_swipe.started) { s_swipe.started = true; Notify(go, "OnPress", true); Notify(go, "OnDragStart", null); }
		if (--s_swipe.left > 0) Notify(go, "OnDrag", step);
		else { Notify(go, "OnPress", false); Notify(go, "OnDragEnd", null); s_swipe = default; }
		currentTouch = null;
		currentTouchID = -100;
	}
	static void Notify(GameObject go, string msg, object arg) { if (go && go.activeInHierarchy) go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver); }
}
