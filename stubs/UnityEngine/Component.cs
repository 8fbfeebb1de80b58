// Stand-in for UnityEngine.Component: the gameObject link and forwarding to it.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_go;
		internal bool m_awoken, m_on, m_started;
		internal virtual bool LifecycleEnabled => true;

		public GameObject gameObject => m_go;
		/// <summary>
		/// Gives null when no GameObject is linked; in Unity every component has a transform.
		/// </summary>
		public Transform transform => m_go?.m_transform;
		public override string name { get => m_go != null ? m_go.name : base.name; set { if (m_go != null) m_go.name = value; else base.name = value; } }

		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(Type type) => m_go.GetComponent(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
	}
}
