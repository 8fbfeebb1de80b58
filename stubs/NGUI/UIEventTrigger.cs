// Stands in for NGUI's UIEventTrigger: runs its EventDelegate lists on the touch messages; the Ex lists get the finger id.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();
	/// <summary>
	/// No handler in this stub runs onDragOver or onDragOut, so these lists never fire; NGUI's
	/// UIEventTrigger runs them when a drag enters or leaves the object.
	/// </summary>
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();
	public List<EventDelegate> onPressEx = new List<EventDelegate>();
	public List<EventDelegate> onReleaseEx = new List<EventDelegate>();
	public List<EventDelegate> onClickEx = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		EventDelegate.Execute(pressed ? onPress : onRelease);
		EventDelegate.Execute(pressed ? onPressEx : onReleaseEx, UICamera.currentTouchID);
	}
	void OnSelect(bool selected) => EventDelegate.Execute(selected ? onSelect : onDeselect);
	void OnClick()
	{
		EventDelegate.Execute(onClick);
		EventDelegate.Execute(onClickEx, UICamera.currentTouchID);
	}
	void OnDoubleClick() => EventDelegate.Execute(onDoubleClick);
	void OnDragStart() => EventDelegate.Execute(onDragStart);
	void OnDrag(Vector2 delta) => EventDelegate.Execute(onDrag);
	void OnDragEnd() => EventDelegate.Execute(onDragEnd);
}
