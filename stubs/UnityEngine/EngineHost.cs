// The stand-in engine's own loop (not Unity API): frames, lifecycle calls, destroys, clones, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>Raised at the very start of every frame (before injected input is delivered).</summary>
		public static event Action FrameStarting;
		/// <summary>Set by Application.Quit() and by Quit().</summary>
		public static bool quitRequested { get; internal set; }

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Component> s_components = new List<Component>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static List<Object> s_destroyQueue = new List<Object>();
		/// <summary>The project's Script Execution Order setting (host, not Unity API): a script type's order, lower first; unset = 0.</summary>
		public static Func<Type, int> executionOrder;

		/// <summary>Runs one frame: input, Start, FixedUpdate, contacts, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void RunFrame()
		{
			Time.Advance();
			FrameStarting?.Invoke();
			Input.BeginFrame();
			foreach (var c in s_components.ToArray())
				if (c.m_on && !c.m_started && !c.m_destroyed)
				{
					c.m_started = true;
					if (CallLifecycle(c, "Start") is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
				}
			// one ordered list serves the frame's passes: only the Start pass above starts components
			var order = executionOrder == null ? s_components.ToArray() : s_components.OrderBy(x => executionOrder(x.GetType())).ToArray();
			// FixedUpdate runs exactly once per frame here, while Unity runs it on a fixed
			// timestep, which can mean zero or several calls in one frame.
			Each(order, "FixedUpdate");
			Physics.Contacts();
			Each(order, "Update");
			foreach (var co in s_coroutines.ToArray()) co.Tick(false);
			Each(order, "LateUpdate");
			GUI.BeginFrame();
			Each(order, "OnGUI");
			GUI.EndFrame();
			foreach (var co in s_coroutines.ToArray()) co.Tick(true);
			s_coroutines.RemoveAll(c => c.m_done);
			var doomed = s_destroyQueue.ToArray();
			s_destroyQueue.Clear();
			foreach (var d in doomed) DestroyNow(d);
			s_objects.RemoveAll(g => g.m_destroyed);
			s_components.RemoveAll(c => c.m_destroyed);
		}

		/// <summary>The application goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			if (paused) Broadcast("OnApplicationFocus", false);
			Broadcast("OnApplicationPause", paused);
			if (!paused) Broadcast("OnApplicationFocus", true);
		}
		/// <summary>The application quits: OnApplicationQuit to every behaviour.</summary>
		public static void Quit()
		{
			quitRequested = true;
			if (s_quitSent) return;
			s_quitSent = true;
			Broadcast("OnApplicationQuit", null);
		}
		static bool s_quitSent;

		/// <summary>Clears the scene, asset cache, input and clocks (for tests); FrameStarting handlers, searchPaths and persistentDataPath stay.</summary>
		public static void Reset()
		{
			foreach (var g in s_objects) g.m_destroyed = true;
			foreach (var c in s_components) c.m_destroyed = true;
			s_objects.Clear(); s_components.Clear(); s_coroutines.Clear(); s_destroyQueue.Clear();
			quitRequested = s_quitSent = false;
			Time.Reset(); Input.Reset(); Resources.Reset();
			Application.targetFrameRate = 30;
		}

		static void Each(Component[] order, string method)
		{
			foreach (var c in order)
				if (c.m_on && c.m_started && !c.m_destroyed) CallLifecycle(c, method);
		}
		static void Broadcast(string method, object arg)
		{
			foreach (var c in s_components.ToArray())
				if (c.m_on && !c.m_destroyed && FindMethod(c.GetType(), method, arg == null ? 0 : 1) is MethodInfo m)
					Invoke(c, m, arg);
		}

		// ---- reflection calls ----
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// Most derived method of that name; prefers argCount parameters, else the other of 0/1.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
			{
				var ms = t.GetMethods(Declared).Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).ToArray();
				m = ms.FirstOrDefault(x => x.GetParameters().Length == argCount) ?? ms.FirstOrDefault();
			}
			return s_methods[key] = m;
		}
		static object Invoke(object target, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) return m.Invoke(target, null);
				var pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt);
				return m.Invoke(target, new[] { arg });
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) when (ex is InvalidCastException || ex is FormatException) { Debug.LogException(ex); }
			return null;
		}
		internal static object CallLifecycle(object c, string method)
		{
			var m = FindMethod(c.GetType(), method, 0);
			return m != null && m.GetParameters().Length == 0 ? Invoke(c, m, null) : null;
		}
		// SendMessage: every component of go with the method is called; true if any had it.
		internal static bool Send(GameObject go, string method, object arg)
		{
			bool any = false;
			foreach (var c in go.m_components.ToArray())
			{
				if (c is Transform || !c) continue;
				var m = FindMethod(c.GetType(), method, arg == null ? 0 : 1);
				if (m == null) continue;
				any = true;
				Invoke(c, m, arg);
			}
			return any;
		}

		// ---- activation ----
		static bool IsLive(GameObject go) => go != null && go.m_inScene && !go.m_destroyed && !go.m_dying && go.activeInHierarchy;

		internal static void RefreshComponent(Component c)
		{
			if (c is Transform || c.m_destroyed || c.m_dying) return;
			if (!c.m_awoken && IsLive(c.m_go))
			{
				c.m_awoken = true;
				CallLifecycle(c, "Awake");
			}
			bool on = IsLive(c.m_go) && c.LifecycleEnabled && !c.m_destroyed && !c.m_dying;
			if (on && !c.m_on) { c.m_on = true; CallLifecycle(c, "OnEnable"); }
			else if (!on) Disable(c);
			if (!IsLive(c.m_go) && c is MonoBehaviour mb) mb.StopAllCoroutines();
		}
		internal static void RefreshTree(GameObject go)
		{
			foreach (var c in go.m_components.ToArray()) RefreshComponent(c);
			foreach (var ch in go.m_transform.m_children.ToArray()) RefreshTree(ch.m_go);
		}
		internal static void SetInScene(GameObject go, bool inScene)
		{
			go.m_inScene = inScene;
			foreach (var ch in go.m_transform.m_children) SetInScene(ch.m_go, inScene);
		}

		// ---- destroy ----

		internal static void DestroyNow(Object obj)
		{
			if (!obj || obj.m_dying) return;
			switch (obj)
			{
				case Transform _: Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return;
				case Component c:
					c.m_dying = true;
					Finish(c);
					c.m_go.m_components.Remove(c);
					return;
				case GameObject go:
					var tree = new List<GameObject>();
					Collect(go, tree);
					foreach (var g in tree) g.m_dying = true;
					foreach (var g in tree) foreach (var c in g.m_components.ToArray()) Disable(c);
					foreach (var g in tree) foreach (var c in g.m_components.ToArray()) { c.m_dying = true; Finish(c); }
					foreach (var g in tree) g.m_destroyed = true;
					go.m_transform.m_parent?.m_children.Remove(go.m_transform);
					go.m_transform.m_parent = null;
					return;
				default: obj.m_destroyed = true; return;
			}
		}
		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var ch in go.m_transform.m_children) Collect(ch.m_go, into);
		}
		static void Disable(Component c) { if (c.m_on) { c.m_on = false; CallLifecycle(c, "OnDisable"); } }
		static void Finish(Component c)
		{
			Disable(c);
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (c.m_awoken) CallLifecycle(c, "OnDestroy");
			c.m_destroyed = true;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.m_go;
			if (srcGo == null)
			{
				var copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component, Component)>();
			var root = CloneTree(srcGo, map, pairs);
			root.name = srcGo.name + "(Clone)";
			foreach (var (a, b) in pairs)
			{
				CopyFields(a, b, map);
				if (a is Behaviour ba) ((Behaviour)b).m_enabled = ba.m_enabled;
			}
			root.m_transform.position = pos; root.m_transform.rotation = rot;
			SetInScene(root, true);
			RefreshTree(root);
			return original is GameObject ? root : map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name) { m_inScene = false, m_activeSelf = src.m_activeSelf, tag = src.tag, layer = src.layer };
			map[src] = go; map[src.m_transform] = go.m_transform;
			var st = src.m_transform; var t = go.m_transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (var c in src.m_components)
			{
				if (c is Transform || !c) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n; pairs.Add((c, n));
			}
			foreach (var ch in st.m_children)
			{
				var cg = CloneTree(ch.m_go, map, pairs);
				cg.m_transform.m_parent = t; t.m_children.Add(cg.m_transform);
			}
			return go;
		}

		static readonly HashSet<Type> s_engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] CopyableFields(Type type)
		{
			if (s_fields.TryGetValue(type, out var fs)) return fs;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && !s_engineBases.Contains(t); t = t.BaseType)
				l.AddRange(t.GetFields(Declared).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
			return s_fields[type] = l.ToArray();
		}
		// Copies serializable state as Unity does: Objects inside the copied tree remapped, arrays/lists and
		// [Serializable] classes copied deeply, other references (dictionaries, delegates...) left as constructed.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			// Every instance field that is not [NonSerialized], readonly or a delegate is copied,
			// private ones included, while Unity's Instantiate copies only public or
			// [SerializeField] fields and leaves the rest at their constructed values.
			foreach (var f in CopyableFields(from.GetType()))
			{
				var v = f.GetValue(from);
				if (TryCopyValue(v, f.FieldType, map, depth, out var nv)) f.SetValue(to, nv);
			}
		}
		static bool TryCopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || type.IsValueType && !(v is IList)) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			if (depth > 7) return false;
			if (v is Array a)
			{
				var et = a.GetType().GetElementType();
				var na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) if (TryCopyValue(a.GetValue(i), et, map, depth + 1, out var e)) na.SetValue(e, i);
				result = na; return true;
			}
			var vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = vt.GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (var x in (IList)v) nl.Add(TryCopyValue(x, et, map, depth + 1, out var e) ? e : null);
				result = nl; return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(vt) && !typeof(Delegate).IsAssignableFrom(vt))
			{
				var n = Activator.CreateInstance(vt, true);
				CopyFields(v, n, map, depth + 1);
				result = n; return true;
			}
			return false;
		}

		// ---- type lookup by simple or full name across loaded assemblies ----
		static readonly Dictionary<(string, Type), Type> s_types = new Dictionary<(string, Type), Type>();
		internal static Type FindType(string name, Type baseType = null)
		{
			baseType = baseType ?? typeof(object);
			if (s_types.TryGetValue((name, baseType), out var t) && t != null) return t;
			var all = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
				.Where(baseType.IsAssignableFrom).ToList();
			t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && x.Namespace == "UnityEngine") ?? all.FirstOrDefault(x => x.Name == name);
			return s_types[(name, baseType)] = t;
		}
	}
}
