// Stand-in for UnityEngine.Object: identity, null-when-destroyed, Destroy, Instantiate, FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		internal bool m_destroyed, m_dying;
		string m_name = "";

		public virtual string name { get => m_name; set => m_name = value ?? ""; }
		public int GetInstanceID() => m_id;
		public override string ToString() => (this ? name : "null") + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object x ? this == x : (o == null && !this);
		public override int GetHashCode() => m_id;

		static bool IsNull(Object o) => (object)o == null || o.m_destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		// takes effect at the end of the frame
		public static void Destroy(Object obj) { if (obj) EngineHost.s_destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
		/// <summary>
		/// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
		/// is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineHost.DestroyNow(obj);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineHost.Clone(original, position, rotation);

		internal Object CloneShallow()
		{
			var c = (Object)MemberwiseClone();
			c.m_id = ++s_nextId; c.m_destroyed = c.m_dying = false;
			return c;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var go in EngineHost.s_objects)
			{
				if (!go.ActiveInScene) continue;
				if (go is T g) r.Add(g);
				r.AddRange(go.m_components.OfType<T>().Where(c => c));
			}
			return r.ToArray();
		}
	}
}
