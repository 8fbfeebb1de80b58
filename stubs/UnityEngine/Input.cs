// Stand-in for UnityEngine.Input: touches, mouse and keys fed by the host (InjectTouch, InjectKey).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, Escape = 27 }

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static partial class Input
	{
		static readonly Queue<Touch?> s_touchFrames = new Queue<Touch?>();
		static readonly Queue<KeyCode> s_keys = new Queue<KeyCode>();
		static Touch[] s_touches = new Touch[0];
		static KeyCode s_keyDown = KeyCode.None;

		/// <summary>Host (not Unity API): one finger touches x,y (pixels, origin bottom-left) for a frame and lifts the next.</summary>
		public static void InjectTouch(float x, float y)
		{
			var t = new Touch { fingerId = 0, position = new Vector2(x, y), phase = TouchPhase.Began };
			s_touchFrames.Enqueue(t);
			t.phase = TouchPhase.Ended;
			s_touchFrames.Enqueue(t);
		}
		/// <summary>Host (not Unity API): the key is down for exactly one frame.</summary>
		public static void InjectKey(KeyCode key) => s_keys.Enqueue(key);

		internal static void BeginFrame()
		{
			var t = s_touchFrames.Count > 0 ? s_touchFrames.Dequeue() : null;
			s_touches = t.HasValue ? new[] { t.Value } : new Touch[0];
			// Only one key is down a frame here, while Unity can report several keys down at once.
			s_keyDown = s_keys.Count > 0 ? s_keys.Dequeue() : KeyCode.None;
		}
		internal static void Reset() { s_touchFrames.Clear(); s_keys.Clear(); s_touches = new Touch[0]; s_keyDown = KeyCode.None; }

		public static int touchCount => s_touches.Length;
		public static Touch GetTouch(int index) => s_touches[index];
		public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == s_keyDown;
	}
}
