// Stands in for Unity's physics: colliders with world bounds, ray casts against them, contacts of overlapping bounds, and rigidbodies that keep their settings (no motion is simulated).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial struct Ray
	{
		public Vector3 origin;
		Vector3 f_dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; f_dir = direction.normalized; }
		public Vector3 direction { get { return f_dir; } set { f_dir = value.normalized; } }
	}

	public partial struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		// slab test; distance is 0 when the ray starts inside
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 l = min, h = max, ro = ray.origin, rd = ray.direction;
			float[] lo = { l.x, l.y, l.z }, hi = { h.x, h.y, h.z }, os = { ro.x, ro.y, ro.z }, ds = { rd.x, rd.y, rd.z };
			for (int a = 0; a < 3; a++)
			{
				float o = os[a], d = ds[a];
				if (Math.Abs(d) < 1e-8f) { if (o < lo[a] || o > hi[a]) { distance = 0; return false; } continue; }
				float t1 = (lo[a] - o) / d, t2 = (hi[a] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside the box hits it at distance 0, while Unity's ray casts
			// never report a collider that contains the ray's origin; spheres are tested as their
			// bounding boxes too.
			distance = Math.Max(0f, near);
			return near <= far && far >= 0f;
		}
	}

	public partial struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public partial class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// CapsuleCollider and MeshCollider inherit this zero-size box at the object's position, so
		/// ray casts and contacts treat them as a point, while Unity uses their real shapes.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 lo = Vector3.one * float.PositiveInfinity, hi = Vector3.one * float.NegativeInfinity;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
					lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public partial class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
	}

	public partial class MeshCollider : Collider { }

	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public partial class Rigidbody : Component
	{
		public bool isKinematic, detectCollisions = true, freezeRotation;
		public RigidbodyConstraints constraints;
		public float drag, mass = 1f;
		public Vector3 velocity;
		/// <summary>
		/// The velocity changes at once and is scaled by Time.deltaTime, while Unity applies the
		/// force at the next physics step using the fixed timestep.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
	}

	public static partial class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.IntersectRay(ray, out float d) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = d });
			// Hits come back sorted nearest first, while Unity gives RaycastAll results in no
			// guaranteed order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		// Once a frame after FixedUpdate (host): enabled colliders whose bounds overlap, one of them on a Rigidbody that detects collisions,
		// are told OnTriggerEnter/Stay/Exit (the other collider) if either is a trigger, else OnCollisionEnter/Stay/Exit (a Collision).
		static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();
		internal static void Contacts()
		{
			var all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in all.Where(OnBody))
				foreach (var b in all)
					if (a != b && Overlap(a.bounds, b.bounds)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
			foreach (var p in now) Tell(p, s_contacts.Contains(p) ? "Stay" : "Enter");
			foreach (var p in s_contacts) if (!now.Contains(p) && p.Item1 && p.Item2) Tell(p, "Exit");
			s_contacts = now;
		}
		static bool OnBody(Collider c)
		{
			for (var t = c.transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() is Rigidbody r) return r.detectCollisions;
			return false;
		}
		static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		static void Tell((Collider a, Collider b) p, string phase)
		{
			bool trigger = p.a.isTrigger || p.b.isTrigger;
			p.a.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)p.b : new Collision { collider = p.b }, SendMessageOptions.DontRequireReceiver);
			p.b.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)p.a : new Collision { collider = p.a }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
