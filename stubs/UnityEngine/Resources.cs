// Stand-in for UnityEngine.Resources (loading the JSON/PNG/WAV/text files under Assets/Resources),
// ScriptableObject, TextAsset, and the loadable parts of Texture, Texture2D and AudioClip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public partial class Texture : Object { }
	public partial class Texture2D : Texture
	{
		internal byte[] m_png;	// the file's bytes, for textures loaded from Resources
	}
	public partial class AudioClip : Object
	{
		public float length { get; internal set; }
	}
	public partial class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}
	public partial class ScriptableObject : Object { }

	public partial class Resources
	{
		/// <summary>Host (not Unity API): the folders searched, in order.</summary>
		public static List<string> searchPaths = new List<string> { Path.Combine(AppContext.BaseDirectory, "Assets", "Resources") };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_suffixes = { ".prefab.json", ".asset.json", ".png", ".wav", ".txt", ".bytes" };

		internal static void Reset() => s_cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			type = type ?? typeof(Object);
			foreach (var root in searchPaths)
				foreach (var suffix in s_suffixes)
				{
					var file = Path.Combine(root, path + suffix);
					if (!File.Exists(file)) continue;
					var o = LoadFile(file, suffix);
					if (type.IsInstanceOfType(o)) return o;
					if (o is GameObject go && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) is Component c) return c;
				}
			return null;
		}
		/// <summary>
		/// The asset is loaded at once, so it is ready when the request is returned; Unity's loads
		/// in the background and finishes on a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { m_asset = Load(path) };
		/// <summary>
		/// This only forgets the cache entries holding this object, so the next Load of its path
		/// builds a new one; the object itself is left as it is, whereas Unity frees its loaded
		/// data.
		/// </summary>
		public static void UnloadAsset(Object asset)
		{
			foreach (var k in s_cache.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToList()) s_cache.Remove(k);
		}
		/// <summary>
		/// Nothing is freed here; Unity unloads the assets that nothing references anymore.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
		/// <summary>
		/// This gives a new, empty object of the type, named after the file part of the path, or
		/// null if the type has no parameterless constructor; it is not Unity's built-in asset.
		/// </summary>
		public static T GetBuiltinResource<T>(string path) where T : Object
		{
			if (typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			var o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = Path.GetFileNameWithoutExtension(path);
			return o;
		}

		// JSON text of a prefab ({"name",...}) or of an asset ({"type",...}), as a file under Resources holds.
		internal static Object ParseAsset(string json)
		{
			var j = JObject.Parse(json);
			return j["type"] != null ? AssetJson.BuildAsset(j, "(bundle)") : AssetJson.BuildPrefab(j, "(bundle)");
		}

		static Object LoadFile(string file, string suffix)
		{
			if (s_cache.TryGetValue(file, out var cached) && cached) return cached;
			var name = Path.GetFileName(file); name = name.Substring(0, name.Length - suffix.Length);
			Object o;
			switch (suffix)
			{
				case ".prefab.json":
				case ".asset.json":
					try { var j = JObject.Parse(File.ReadAllText(file)); o = suffix == ".asset.json" ? AssetJson.BuildAsset(j, file) : AssetJson.BuildPrefab(j, file); }
					catch (Exception e) when (!(e is TargetInvocationException)) { Debug.LogError(file + ": " + e.Message); o = null; }
					break;
				case ".png":
					var png = File.ReadAllBytes(file);
					int W(int at) => png.Length >= at + 4 ? png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3] : 0;
					o = new Texture2D(W(16), W(20)) { m_png = png };
					break;
				case ".wav":
					// The clip holds only its length, worked out from the fmt byte rate and the
					// data size, and no samples, unlike a Unity clip.
					o = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
					((AudioClip)o).length = WavLength(File.ReadAllBytes(file));
					break;
				default:
					var bytes = File.ReadAllBytes(file);
					o = new TextAsset { bytes = bytes, text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF') };
					break;
			}
			if (o == null) return null;
			o.name = name;
			return s_cache[file] = o;
		}
		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, i, 4); int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
				if (id == "data") return byteRate > 0 ? Math.Min(size, b.Length - i - 8) / (float)byteRate : 0;
				i += 8 + size + (size & 1);
			}
			return 0;
		}
	}

	// Builds prefabs and assets from their JSON: types by name, members by name, "@path[:Type]" and "res:Path" references.
	static partial class AssetJson
	{
		class Ctx { public GameObject root; public string file; }

		internal static GameObject BuildPrefab(JObject j, string file)
		{
			var pending = new List<(object, JObject)>();
			var ctx = new Ctx { file = file };
			ctx.root = BuildGo(j, null, pending, ctx);
			foreach (var (target, entry) in pending) SetMembers(target, entry, ctx);
			return ctx.root;
		}
		internal static Object BuildAsset(JObject j, string file)
		{
			var ctx = new Ctx { file = file };
			var type = EngineHost.FindType((string)j["type"] ?? "", typeof(Object));
			if (type == null) { Debug.LogError(file + ": unknown asset type " + j["type"]); return null; }
			var o = (Object)Activator.CreateInstance(type, true);
			SetMembers(o, j, ctx);
			if (o is ScriptableObject) EngineHost.CallLifecycle(o, "OnEnable");
			return o;
		}

		static GameObject BuildGo(JObject j, Transform parent, List<(object, JObject)> pending, Ctx ctx)
		{
			var go = new GameObject((string)j["name"] ?? "GameObject") { m_inScene = false };
			if (parent != null) go.m_transform.SetParentQuiet(parent, false);
			if (j["active"] != null) go.m_activeSelf = (bool)j["active"];
			if (j["tag"] != null) go.tag = (string)j["tag"];
			if (j["layer"] != null) go.layer = (int)j["layer"];
			var claimed = new HashSet<Component>();
			foreach (var c in (j["components"] as JArray ?? new JArray()).OfType<JObject>())
			{
				var type = EngineHost.FindType((string)c["type"] ?? "", typeof(Component));
				if (type == null) { Debug.LogError(ctx.file + ": unknown component type " + c["type"]); continue; }
				var comp = go.m_components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? go.AddComponent(type);
				if (comp == null) continue;
				claimed.Add(comp);
				pending.Add((comp, c));
			}
			foreach (var ch in (j["children"] as JArray ?? new JArray()).OfType<JObject>()) BuildGo(ch, go.m_transform, pending, ctx);
			return go;
		}

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static void SetMembers(object target, JObject j, Ctx ctx)
		{
			foreach (var p in j.Properties())
			{
				if (p.Name == "type" && target is Object) continue;
				bool found = false;
				for (var t = target.GetType(); t != null && !found; t = t.BaseType)
				{
					var f = t.GetField(p.Name, All);
					var pr = f == null ? t.GetProperty(p.Name, All) : null;
					if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType, ctx));
					else if (pr != null && pr.CanWrite) pr.SetValue(target, Convert(p.Value, pr.PropertyType, ctx));
					else continue;
					found = true;
				}
				if (!found) Debug.LogWarning(ctx.file + ": " + target.GetType().Name + " has no member " + p.Name);
			}
		}

		static object Convert(JToken tok, Type t, Ctx ctx)
		{
			if (tok.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (typeof(Object).IsAssignableFrom(t) && tok.Type == JTokenType.String) return Ref((string)tok, t, ctx);
			if (tok is JArray arr)
			{
				float F(int i) => i < arr.Count ? (float)arr[i] : 0;
				if (t == typeof(Vector2)) return new Vector2(F(0), F(1));
				if (t == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
				if (t == typeof(Vector4)) return new Vector4(F(0), F(1), F(2), F(3));
				if (t == typeof(Quaternion)) return new Quaternion(F(0), F(1), F(2), F(3));
				if (t == typeof(Color)) return new Color(F(0), F(1), F(2), arr.Count > 3 ? F(3) : 1);
				if (t == typeof(Rect)) return new Rect(F(0), F(1), F(2), F(3));
				if (t.IsArray)
				{
					var a = Array.CreateInstance(t.GetElementType(), arr.Count);
					for (int i = 0; i < arr.Count; i++) a.SetValue(Convert(arr[i], t.GetElementType(), ctx), i);
					return a;
				}
				if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
				{
					var l = (IList)Activator.CreateInstance(t);
					foreach (var x in arr) l.Add(Convert(x, t.GetGenericArguments()[0], ctx));
					return l;
				}
			}
			if (t.IsEnum) return tok.Type == JTokenType.String ? Enum.Parse(t, (string)tok, true) : Enum.ToObject(t, (long)tok);
			if (tok is JObject o && t != typeof(object) && !t.IsPrimitive && t != typeof(string))
			{
				var n = Activator.CreateInstance(t, true);
				SetMembers(n, o, ctx);
				return n;
			}
			return tok.ToObject(t);
		}

		static Object Ref(string s, Type t, Ctx ctx)
		{
			if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), t);
			if (!s.StartsWith("@") || ctx.root == null) { Debug.LogWarning(ctx.file + ": cannot resolve reference " + s); return null; }
			var path = s.Substring(1); string typeName = null;
			int colon = path.LastIndexOf(':');
			if (colon >= 0) { typeName = path.Substring(colon + 1); path = path.Substring(0, colon); }
			var tr = path == "" ? ctx.root.m_transform : ctx.root.m_transform.Find(path);
			if (tr == null) { Debug.LogWarning(ctx.file + ": no object at " + s); return null; }
			Object r;
			if (typeName != null) r = tr.m_go.GetComponent(typeName) ?? (EngineHost.FindType(typeName, typeof(Component)) is Type ct ? tr.m_go.GetComponent(ct) : null);
			else if (t.IsAssignableFrom(typeof(GameObject))) r = tr.m_go;
			else r = tr.m_go.GetComponent(t);
			if (r == null || !t.IsInstanceOfType(r)) { Debug.LogWarning(ctx.file + ": " + s + " is not a " + t.Name); return null; }
			return r;
		}
	}
}
