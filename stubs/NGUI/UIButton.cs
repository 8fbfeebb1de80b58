// Stands in for NGUI's UIButtonColor, UIButton, UIButtonOffset and UIButtonMessage: state colours, sprites and offsets on press.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	protected State f_state = State.Normal;
	protected bool f_initDone;
	bool f_defaultSet;
	Color f_defaultColor;

	// the normal colour: the tween target widget's colour when first needed, unless set
	public Color defaultColor { get { Init(); return f_defaultColor; } set { f_defaultSet = true; f_defaultColor = value; } }
	public virtual bool isEnabled { get => enabled; set => enabled = value; }

	protected virtual void OnInit()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		var w = tweenTarget.GetComponent<UIWidget>();
		if (!f_defaultSet) f_defaultColor = w != null ? w.color : new Color(1f, 1f, 1f, 1f);
	}
	protected void Init() { if (!f_initDone) { f_initDone = true; OnInit(); } }

	public virtual void SetState(State state, bool instant)
	{
		Init();
		if (f_state == state) return;
		f_state = state;
		UpdateColor(instant);
	}

	// no renderer here, so the colour of the state is applied at once rather than tweened
	public void UpdateColor(bool instant)
	{
		Init();
		var w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
		if (w == null) return;
		w.color = f_state == State.Hover ? hover : f_state == State.Pressed ? pressed : f_state == State.Disabled ? disabledColor : f_defaultColor;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled || UICamera.currentTouch == null) return;
		Init();
		if (tweenTarget != null) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}

public class UIButton : UIButtonColor
{
	string f_normalSprite;
	public string hoverSprite, pressedSprite, disabledSprite;

	// the sprite for the normal state: the tween target sprite's name when first needed, unless set
	public string normalSprite { get { Init(); return f_normalSprite; } set { f_normalSprite = value; if (f_initDone && f_state == State.Normal) SetSprite(value); } }

	// enabled with an enabled collider, as a raycast needs one
	public override bool isEnabled
	{
		get { var c = GetComponent<Collider>(); return enabled && c != null && c.enabled; }
		set
		{
			if (isEnabled == value) return;
			var c = GetComponent<Collider>();
			if (c != null) { c.enabled = value; SetState(value ? State.Normal : State.Disabled, false); }
			else enabled = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		var s = tweenTarget.GetComponent<UISprite>();
		if (s != null && f_normalSprite == null) f_normalSprite = s.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		SetSprite(state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : f_normalSprite);
	}
	void SetSprite(string sprite)
	{
		var s = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
		if (s != null && !string.IsNullOrEmpty(sprite)) s.spriteName = sprite;
	}
}

public class UIButtonOffset : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 pressed = new Vector3(2f, -2f, 0f);

	bool f_init, f_pressed;
	Vector3 f_pos;

	void OnPress(bool isPressed)
	{
		if (!enabled || f_pressed == isPressed) return;
		if (!f_init) { f_init = true; if (tweenTarget == null) tweenTarget = transform; f_pos = tweenTarget.localPosition; }
		f_pressed = isPressed;
		tweenTarget.localPosition = isPressed ? f_pos + pressed : f_pos;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }
	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Send(); }
	// the target (or this object) receives functionName with this object as argument
	void Send()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
