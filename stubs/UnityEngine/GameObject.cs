// Stand-in for UnityEngine.GameObject: components, activation, Find, tags, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public partial class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_inScene = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_go = this;
			m_components.Add(m_transform);
			EngineHost.s_objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string can be assigned here, while Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy);
		// what Find, FindGameObjectsWithTag and FindObjectsOfType see: active scene objects only
		internal bool ActiveInScene => !m_destroyed && m_inScene && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			EngineHost.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return null;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_type) == null) AddComponent(rc.m_type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.RefreshComponent(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.m_go = this;
			m_components.Add(c);
			EngineHost.s_components.Add(c);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => m_components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		public Component GetComponent(string type) => m_components.FirstOrDefault(c => c && (c.GetType().Name == type || c.GetType().FullName == type));
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
		public Component[] GetComponents(Type type) => m_components.Where(c => c && type.IsInstanceOfType(c)).ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)ComponentsInChildren(typeof(T), includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in GetComponents(type)) yield return c;
			foreach (var ch in m_transform.m_children.ToArray())
				foreach (var c in ch.m_go.ComponentsInChildren(type, includeInactive)) yield return c;
		}

		// Find sees active scene objects only; "a/b" matches by path from the end, "/a/b" from a root.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var go in EngineHost.s_objects.ToArray())
			{
				if (!go.ActiveInScene || go.name != parts[parts.Length - 1]) continue;
				var t = go.m_transform; int i = parts.Length - 1;
				while (i > 0 && t.m_parent != null && t.m_parent.m_go.name == parts[i - 1]) { t = t.m_parent; i--; }
				if (i == 0 && (!rooted || t.m_parent == null)) return go;
			}
			return null;
		}
		/// <summary>
		/// Any string matches here, and an unknown tag gives an empty array, while Unity throws for
		/// a tag that is not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			EngineHost.s_objects.Where(g => g.ActiveInScene && g.tag == tag).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
