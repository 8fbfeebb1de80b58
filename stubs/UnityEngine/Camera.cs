// Stands in for Unity's Camera: its settings, screen/world maths, and a blank "render" that runs image effects (OnRenderImage).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public partial class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		RenderTexture f_frame;
		static readonly Dictionary<System.Type, MethodInfo> s_effect = new Dictionary<System.Type, MethodInfo>();

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

		float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
		float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;
		public Rect pixelRect
		{
			get	// the viewport rect is clamped to the screen, as Unity does
			{
				float x = Mathf.Clamp01(rect.x), y = Mathf.Clamp01(rect.y);
				return new Rect(x * TargetWidth, y * TargetHeight, (Mathf.Clamp01(rect.x + rect.width) - x) * TargetWidth, (Mathf.Clamp01(rect.y + rect.height) - y) * TargetHeight);
			}
			set { rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
		}
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

		// half extents of the view at distance z (camera space)
		Vector2 HalfView(float z)
		{
			if (orthographic) return new Vector2(orthographicSize * aspect, orthographicSize);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(t * aspect, t);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 h = HalfView(p.z); Rect r = pixelRect;
			if (h.x == 0 || h.y == 0) return new Vector3(r.x, r.y, p.z);
			return new Vector3(r.x + (p.x / h.x + 1f) * 0.5f * r.width, r.y + (p.y / h.y + 1f) * 0.5f * r.height, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 h = HalfView(position.z); Rect r = pixelRect;
			float nx = r.width > 0 ? (position.x - r.x) / r.width * 2f - 1f : 0f, ny = r.height > 0 ? (position.y - r.y) / r.height * 2f - 1f : 0f;
			return transform.position + transform.rotation * new Vector3(nx * h.x, ny * h.y, position.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) { Rect r = pixelRect; return ScreenToWorldPoint(new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z)); }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.rotation * Vector3.forward : (origin - transform.position);
			return new Ray(origin, dir);
		}

		// The frame's blank render: clear to the background, pass through the image effects, land in targetTexture or the screen.
		void LateUpdate()
		{
			// This stub renders inside the camera's own LateUpdate, so image effects run wherever
			// this component falls in the frame's LateUpdate order, before OnGUI, and cameras are
			// not sorted by depth; Unity renders every camera in depth order after all LateUpdate
			// calls.
			Rect r = pixelRect;
			int w = Mathf.Max(1, (int)r.width), h = Mathf.Max(1, (int)r.height);
			if (f_frame == null || f_frame.width != w || f_frame.height != h) f_frame = new RenderTexture(w, h, 24);
			RenderTexture src = f_frame;
			src.Fill(clearFlags == CameraClearFlags.Skybox || clearFlags == CameraClearFlags.SolidColor ? backgroundColor : Color.clear);
			var effects = new List<KeyValuePair<Component, MethodInfo>>();
			foreach (Component c in gameObject.GetComponents<Component>())
			{
				if (!s_effect.TryGetValue(c.GetType(), out MethodInfo m))
					s_effect[c.GetType()] = m = c.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
				if (m != null && c.m_on && c.m_started) effects.Add(new KeyValuePair<Component, MethodInfo>(c, m));
			}
			for (int i = 0; i < effects.Count; i++)
			{
				RenderTexture dst = i == effects.Count - 1 ? targetTexture : new RenderTexture(src.width, src.height, 0);
				RenderTexture.active = dst;
				try { effects[i].Value.Invoke(effects[i].Key, new object[] { src, dst }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				src = dst;
			}
			if (effects.Count == 0) Graphics.Blit(src, targetTexture);
			RenderTexture.active = null;
		}
	}
}
