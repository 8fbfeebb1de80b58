// Stands in for NGUI's UIProgressBar and UISlider: a clamped, stepped value raising onChange, and the bar's press notifications.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
	public delegate void OnPressed(GameObject go);
	public delegate void OnDrag(GameObject go);
	public delegate void OnDragFinished(GameObject go);

	public static UIProgressBar current;

	public FillDirection fillDirection = FillDirection.LeftToRight;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnPressed onPressed;
	public OnDrag onDrag;
	public OnDragFinished onDragFinished;
	float f_value = 1f;

	// 0..1; with two or more steps it reads as the nearest step
	public float value
	{
		get => numberOfSteps > 1 ? Mathf.Round(f_value * (numberOfSteps - 1)) / (numberOfSteps - 1) : f_value;
		set
		{
			float v = Mathf.Clamp01(value), before = this.value;
			if (v == f_value) return;
			f_value = v;
			if (before != this.value && NGUITools.GetActive(this)) Changed();
		}
	}

	void Start() => Changed();
	void Changed()
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onChange);
		current = null;
	}

	// a touch on the bar: pressed, then drag finished on release
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (isPressed) onPressed?.Invoke(gameObject);
		else onDragFinished?.Invoke(gameObject);
	}
}

public class UISlider : UIProgressBar { }
