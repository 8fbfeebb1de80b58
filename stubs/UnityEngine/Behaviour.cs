// Stand-in for UnityEngine.Behaviour, MonoBehaviour and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal override bool LifecycleEnabled => m_enabled;
		public bool enabled
		{
			get => m_enabled;
			set { if (m_enabled == value) return; m_enabled = value; EngineHost.RefreshComponent(this); }
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(string methodName)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (m_go == null || !m_go.activeInHierarchy || m_destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = this };
			c.m_stack.Push(routine);
			m_coroutines.Add(c);
			EngineHost.s_coroutines.Add(c);
			c.Resume();
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); }
	}

	public partial class YieldInstruction { }
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public partial class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Ready from the frame after it is created, whatever it loads; in Unity an operation
		/// finishes only when its work is done.
		/// </summary>
		internal int m_readyFrame = Time.frameCount + 1;
		public bool isDone => Time.frameCount >= m_readyFrame;
	}
	public partial class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		/// <summary>
		/// Reads null until the operation is done, unlike Unity, where reading the asset early
		/// finishes the load at once and returns it.
		/// </summary>
		public Object asset => isDone ? m_asset : null;
	}

	// A running coroutine: a stack of enumerators (nested IEnumerators run first) and what it waits for.
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done, m_endOfFrame;
		internal float m_seconds = -1;
		internal Func<bool> m_wait;
		internal Coroutine m_waitOn;
		internal int m_stepFrame;

		internal void Stop() { m_done = true; m_owner.m_coroutines.Remove(this); }

		internal void Resume()
		{
			m_stepFrame = Time.frameCount;
			m_endOfFrame = false; m_seconds = -1; m_wait = null; m_waitOn = null;
			while (!m_done)
			{
				if (m_stack.Count == 0)
				{
					Stop();
					foreach (var w in EngineHost.s_coroutines.ToArray()) if (w.m_waitOn == this && !w.m_done) w.Resume();
					return;
				}
				var e = m_stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
				if (m_done) return;
				if (!more) { m_stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator inner) { m_stack.Push(inner); continue; }
				SetWait(y);
				return;
			}
		}

		void SetWait(object y)
		{
			switch (y)
			{
				case null: return;
				case WaitForSeconds w: m_seconds = w.m_seconds; return;
				case WaitForEndOfFrame _: m_endOfFrame = true; return;
				case Coroutine c: if (!c.m_done) m_waitOn = c; return;
			}
			var t = y.GetType();
			var kw = t.GetProperty("keepWaiting", BindingFlags.Public | BindingFlags.Instance);
			if (kw?.PropertyType == typeof(bool)) { m_wait = () => (bool)kw.GetValue(y); return; }
			var done = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
			if (done?.PropertyType == typeof(bool)) m_wait = () => !(bool)done.GetValue(y);
		}

		// Called once per frame (endOfFrame: in the end-of-frame pass); resumes when the wait is over.
		internal void Tick(bool endOfFrame)
		{
			if (m_done || !m_owner) return;
			if (endOfFrame) { if (m_endOfFrame) Resume(); return; }
			if (m_endOfFrame || m_stepFrame == Time.frameCount) return;
			if (m_seconds >= 0 && (m_seconds -= Time.deltaTime) > 1e-5f) return;
			m_seconds = -1;
			if (m_waitOn != null || m_wait != null && m_wait()) return;
			Resume();
		}
	}
}
