/*
 * Drives the platform touch-screen keyboard. Open shows it and starts a session, OnUpdate polls it
 * each frame and reports the text through the change and done callbacks, and Close hides it and
 * ends the session. Every reported text is cut to the maximum length given to Open.
 */
using UnityEngine;
using System;

namespace Evlelia {
public class Keyboard : Object {

	//	class event
	public delegate void InputEvent(string text);

	//	instance event
	InputEvent OnTextChange;
	InputEvent OnTextDone;
	
	//	instance variable
	string f_text = string.Empty;
	TouchScreenKeyboard f_screenKeyboard;
	int f_maxChar;
	bool f_opened;
	bool f_multiline;
	
	//	constructor
	public Keyboard() {
	}

	//	instance function
	public override void OnUpdate() {
		if(!f_opened) {
			return;
		}

		if(f_screenKeyboard == null) {
			f_opened = false;
			return;
		}

		// A cancel reports the text as a change only; the done and hidden checks below still run
		// in the same frame.
		if(f_screenKeyboard.wasCanceled) {
			f_text = RoundText(f_screenKeyboard.text);
			if(OnTextChange != null) {
				OnTextChange(f_text);
			}
		}

		if(f_screenKeyboard.done) {
			f_text = RoundText(f_screenKeyboard.text);
			if(OnTextDone != null) {
				OnTextDone(f_text);
			}
			Close();
		} else {
			// The keyboard was hidden without done, so the text is reported as done and the
			// session ends, but active is not cleared as Close would clear it.
			if(!TouchScreenKeyboard.visible) {
				f_text = RoundText(f_screenKeyboard.text);
				if(OnTextDone != null) {
					OnTextDone(f_text);
				}
				f_screenKeyboard = null;
				f_opened = false;
			}
		}
	}

	/// <summary>
	/// Destroying or disabling the component ends any open keyboard session.
	/// </summary>
	public override void OnDestroy() {
		Close();
	}

	protected override void OnDisable() {
		Close();
	}

	public void Open(string text, int maxChar, bool multiline = false, bool numberOnly = false) {
		f_opened = true;

		f_text = text;
		f_maxChar = maxChar;
		f_multiline = multiline;
		f_screenKeyboard = TouchScreenKeyboard.Open(text, numberOnly ? TouchScreenKeyboardType.NumberPad : TouchScreenKeyboardType.Default, false/*autocorrection*/, multiline);
	}

	public void Close() {
		if(f_screenKeyboard != null) {
			f_screenKeyboard.active = false;
			f_screenKeyboard = null;
		}
		f_opened = false;

	}

	/// <summary>
	/// Keeps at most f_maxChar characters: with f_maxChar 5, "abcdefgh" becomes "abcde" and "abc"
	/// is unchanged.
	/// </summary>
	private string RoundText(string text) {
		return text.Substring(0, Mathf.Min(f_maxChar, text.Length));
	}

	public void AddEventCallback(InputEvent changeCallback, InputEvent doneCallback) {
		OnTextChange += changeCallback;
		OnTextDone += doneCallback;
	}
	
	public void RemoveEventCallback(InputEvent changeCallback, InputEvent doneCallback) {
		OnTextChange -= changeCallback;
		OnTextDone -= doneCallback;
	}

	public bool IsOpen() {
		return f_opened;
	}

	public string GetText() {
		return f_text;
	}
}
}
