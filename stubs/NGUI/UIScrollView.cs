// Stands in for NGUI's UIScrollView, SpringPanel, UIDragScrollView and UICenterOnChild: the panel and its clip offset move together, kept within bounds, with notifications.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public delegate void OnDragNotification(GameObject go);

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public float scrollWheelFactor = 0.25f;
	public UIProgressBar horizontalScrollBar, verticalScrollBar;
	public OnDragNotification onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving;
	public Vector3 currentMomentum;  // world units, spent over the next frames

	public float momentumAmount = 35f;

	UIPanel f_panel;
	float f_scroll;
	bool f_shouldMove, f_ignoreBars, f_pressed, f_dragStarted;

	public UIPanel panel => f_panel != null ? f_panel : (f_panel = GetComponent<UIPanel>());
	bool canH => movement != Movement.Vertical;
	bool canV => movement != Movement.Horizontal;

	bool Content(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return panel != null && NGUITools.WidgetBounds(transform, transform, ref min, ref max); }

	// moves the panel by relative (its parent's space) and its clip offset the other way: the view slides over the content
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		var co = panel.clipOffset;
		co.x -= relative.x; co.y -= relative.y;
		panel.clipOffset = co;
		UpdateScrollbars(false);
	}
	public void MoveAbsolute(Vector3 absolute) => MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));

	public void DisableSpring() { var sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		if (!Content(out var min, out var max)) return false;
		var c = panel.ConstrainOffset(min, max);
		if (!horizontal) c.x = 0f;
		if (!vertical) c.y = 0f;
		if (c.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			var pos = transform.localPosition + c;
			SpringPanel.Begin(gameObject, new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z), 8f);
		}
		else
		{
			MoveRelative(c);
			if (Mathf.Abs(c.x) > 0.01f) currentMomentum.x = 0f;
			if (Mathf.Abs(c.y) > 0.01f) currentMomentum.y = 0f;
			f_scroll = 0f;
		}
		return true;
	}

	// puts the view at x (0 left .. 1 right) and y (0 top .. 1 bottom) of the content
	public void SetDragAmount(float x, float y)
	{
		DisableSpring();
		if (!Content(out var min, out var max) || min.x == max.x || min.y == max.y) return;
		float hw = panel.width * 0.5f - panel.clipSoftness.x, hh = panel.height * 0.5f - panel.clipSoftness.y;
		float ox = Mathf.Lerp(min.x + hw, max.x - hw, x), oy = Mathf.Lerp(max.y - hh, min.y + hh, y);
		var c = panel.clipCenter;
		MoveRelative(new Vector3(canH ? c.x - ox : 0f, canV ? c.y - oy : 0f, 0f));
	}
	public void ResetPosition() { if (NGUITools.GetActive(this)) SetDragAmount(0f, 0f); }

	// the bars show how far the view is across the content
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (f_ignoreBars || (horizontalScrollBar == null && verticalScrollBar == null) || !Content(out var min, out var max)) return;
		f_ignoreBars = true;
		var c = panel.clipCenter;
		float hw = panel.width * 0.5f, hh = panel.height * 0.5f;
		if (horizontalScrollBar != null) horizontalScrollBar.value = Fraction(c.x - hw - min.x, max.x - min.x - 2f * hw);
		if (verticalScrollBar != null) verticalScrollBar.value = Fraction(max.y - (c.y + hh), max.y - min.y - 2f * hh);
		f_ignoreBars = false;
	}
	static float Fraction(float done, float room) => room > 0.001f ? Mathf.Clamp01(done / room) : 0f;

	// a bar's onChange: the view follows the bar
	public void OnScrollBar()
	{
		if (f_ignoreBars) return;
		f_ignoreBars = true;
		SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f, verticalScrollBar != null ? verticalScrollBar.value : 0f);
		f_ignoreBars = false;
	}

	// a finger down on the content (UIDragScrollView hands it on) stops the view; lifted, the view is kept in bounds and glides on
	public void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		f_pressed = pressed;
		if (pressed) { currentMomentum = Vector3.zero; f_scroll = 0f; DisableSpring(); f_dragStarted = false; return; }
		if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None, canH, canV);
		if (f_dragStarted) onDragFinished?.Invoke(gameObject);
		f_shouldMove = true;
	}
	// the finger moves: the view follows it (one pixel a unit here) and gathers momentum
	public void Drag()
	{
		if (!enabled || !f_pressed || !NGUITools.GetActive(gameObject) || UICamera.currentTouch == null) return;
		if (!f_dragStarted) { f_dragStarted = true; onDragStarted?.Invoke(gameObject); }
		var d = UICamera.currentTouch.delta;
		var offset = new Vector3(canH ? d.x : 0f, canV ? d.y : 0f, 0f);
		currentMomentum += transform.TransformDirection(offset) * (0.01f * momentumAmount * 0.67f);
		MoveRelative(offset);
	}

	// the mouse wheel: momentum along the scroll direction
	public void Scroll(float delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f) return;
		DisableSpring();
		f_shouldMove = true;
		if (Mathf.Sign(f_scroll) != Mathf.Sign(delta)) f_scroll = 0f;
		f_scroll += delta * scrollWheelFactor;
	}

	void LateUpdate()
	{
		if (!f_shouldMove || f_pressed) return;
		float dt = Time.deltaTime;
		if (currentMomentum.magnitude > 0.0001f || Mathf.Abs(f_scroll) > 0.0001f)
		{
			currentMomentum -= transform.TransformDirection(new Vector3(canH ? f_scroll * 0.05f : 0f, canV ? f_scroll * 0.05f : 0f, 0f));
			f_scroll = SpringPanel.Lerp(f_scroll, 0f, 20f, dt);
			// momentum decays by strength 9 per millisecond step; the distance covered is its integral
			float k = 1f - 9f * 0.001f, decay = Mathf.Pow(k, Mathf.Round(Mathf.Min(dt, 1f) * 1000f));
			var moved = currentMomentum * ((decay - 1f) / Mathf.Log(k) * 0.06f);
			currentMomentum *= decay;
			MoveAbsolute(moved);
			if (restrictWithinPanel) RestrictWithinBounds(false, canH, canV);
			onMomentumMove?.Invoke(gameObject);
		}
		else
		{
			f_scroll = 0f;
			currentMomentum = Vector3.zero;
			var sp = GetComponent<SpringPanel>();
			if (sp != null && sp.enabled) return;
			f_shouldMove = false;
			onStoppedMoving?.Invoke(gameObject);
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished(GameObject go);
	public delegate void OnCentering(GameObject go, Vector3 offset);

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;
	public OnCentering onCentering;

	// springs the panel of go towards pos (local), restarting with no callbacks
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.onCentering = null;
		sp.enabled = true;
		return sp;
	}

	// from moved towards to by a spring of this strength over dt seconds
	internal static float Lerp(float from, float to, float strength, float dt) => Mathf.Lerp(from, to, 1f - Mathf.Pow(1f - strength * 0.001f, Mathf.Round(Mathf.Min(dt, 1f) * 1000f)));

	void Update()
	{
		var panel = GetComponent<UIPanel>();
		var before = transform.localPosition;
		float t = Lerp(0f, 1f, strength, Time.deltaTime);
		var after = before + (target - before) * t;
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		transform.localPosition = after;
		var offset = after - before;
		if (panel != null) { var co = panel.clipOffset; co.x -= offset.x; co.y -= offset.y; panel.clipOffset = co; }
		var sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars(false);
		onCentering?.Invoke(gameObject, offset);
		if (done && onFinished != null) onFinished(gameObject);
	}
}

// Stands in for NGUI's UIDragScrollView: a press and drag on this object move the scroll view above it.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	UIScrollView sv => scrollView != null ? scrollView : (scrollView = NGUITools.FindInParents<UIScrollView>(gameObject));
	void OnPress(bool pressed) { if (enabled && sv != null) sv.Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && sv != null) sv.Drag(); }
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	public SpringPanel.OnCentering onCentering;

	public GameObject centeredObject { get; private set; }

	// when a drag ends, the child nearest to where the view is heading comes to the centre
	void Start() { var sv = NGUITools.FindInParents<UIScrollView>(gameObject); if (sv != null) sv.onDragFinished += go => { if (enabled) Recenter(); }; }
	void Recenter()
	{
		var sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || sv.panel == null) return;
		var pick = sv.panel.transform.TransformPoint(sv.panel.clipCenter) - sv.currentMomentum * (sv.momentumAmount * 0.1f);
		Transform best = null;
		float bestD = float.MaxValue;
		foreach (Transform c in transform)
		{
			if (!c.gameObject.activeInHierarchy) continue;
			float d = (c.position - pick).sqrMagnitude;
			if (d < bestD) { bestD = d; best = c; }
		}
		CenterOn(best);
	}

	// springs the scroll view above so that target comes to the centre of its panel's view
	public void CenterOn(Transform target)
	{
		var sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		var panel = sv != null ? sv.panel : null;
		if (target == null || panel == null) { centeredObject = null; return; }
		centeredObject = target.gameObject;
		var p = NGUITools.PointIn(panel.transform, target, Vector3.zero);
		var c = panel.clipCenter;
		var offset = new Vector3(sv.movement != UIScrollView.Movement.Vertical ? p.x - c.x : 0f, sv.movement != UIScrollView.Movement.Horizontal ? p.y - c.y : 0f, 0f);
		sv.currentMomentum = Vector3.zero;
		var sp = SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength);
		sp.onFinished = onFinished;
		sp.onCentering = onCentering;
	}
}
