// Stands in for Unity's rendering objects: renderers, meshes, materials (properties kept by name), shaders, render textures, and texture pixels with a real PNG codec.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public partial class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();
		static readonly List<string> s_ids = new List<string>();
		public Shader() { }
		/// <summary>
		/// Any name gives a shader here, made on first request and reused after that; Unity's Find
		/// returns null for a shader it does not have.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!s_found.TryGetValue(name, out Shader s)) s_found[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name)
		{
			int i = s_ids.IndexOf(name);
			if (i < 0) { s_ids.Add(name); i = s_ids.Count - 1; }
			return i;
		}
		internal static string NameOf(int id) => id >= 0 && id < s_ids.Count ? s_ids[id] : "";
		public static void WarmupAllShaders() { }
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, object> f_props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; f_props["_Color"] = Color.white; f_props["_MainTex"] = null; }
		public Material(Material source) { shader = source.shader; name = source.name; CopyPropertiesFromMaterial(source); }
		public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.f_props) f_props[kv.Key] = kv.Value; }
		public bool HasProperty(string n) => f_props.ContainsKey(n);
		object Get(string n) => f_props.TryGetValue(n, out object v) ? v : null;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string n, Color c) => f_props[n] = c;
		public Color GetColor(string n) { object v = Get(n); return v is Color c ? c : v is Vector4 w ? new Color(w.x, w.y, w.z, w.w) : default(Color); }
		public void SetVector(string n, Vector4 v) => f_props[n] = v;
		public void SetFloat(string n, float v) => f_props[n] = v;
		public void SetFloat(int id, float v) => SetFloat(Shader.NameOf(id), v);
		public float GetFloat(string n) => Get(n) is float f ? f : 0f;
		public void SetInt(string n, int v) => SetFloat(n, v);
		public void SetTexture(string n, Texture t) => f_props[n] = t;
		public Texture GetTexture(string n) => Get(n) as Texture;
		public void SetTextureOffset(string n, Vector2 o) { Vector4 st = TexST(n); f_props[n + "_ST"] = new Vector4(st.x, st.y, o.x, o.y); }
		Vector4 TexST(string n) => Get(n + "_ST") is Vector4 v ? v : new Vector4(1, 1, 0, 0);
	}

	public partial class Renderer : Component
	{
		Material[] f_materials = new Material[0];
		int f_owner;    // the id of the renderer whose own copies f_materials are (a clone made by Instantiate is not)
		public bool enabled { get; set; } = true;
		// like Unity, the first use of .material/.materials gives this renderer its own copies (a default one if it has none)
		public Material[] materials
		{
			get
			{
				if (f_owner != GetInstanceID())
				{
					f_materials = f_materials.Length == 0 ? new[] { new Material((Shader)null) } : Array.ConvertAll(f_materials, m => m != null ? new Material(m) : null);
					f_owner = GetInstanceID();
				}
				return f_materials;
			}
			set { f_materials = (Material[])value.Clone(); f_owner = GetInstanceID(); }
		}
		public Material material { get { return materials[0]; } set { materials = new[] { value }; } }
		/// <summary>
		/// This is a box of zero size at the transform's position, whatever the mesh; Unity's
		/// bounds enclose the renderer's geometry in world space.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}
	public partial class MeshRenderer : Renderer { }

	// keeps the geometry it is given; nothing is drawn, so the recalculations have nothing to do
	public partial class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Optimize() { }
	}
	public partial class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Reading mesh gives the shared mesh itself, so edits reach every filter that shares it;
		/// Unity's mesh getter first gives this filter its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public partial class GUILayer : Behaviour { }

	public partial class RenderTexture : Texture
	{
		static RenderTexture s_screen;
		public static RenderTexture active { get; set; }
		/// <summary>
		/// The depth argument is ignored; in Unity it sets the bit count of the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { Resize(width, height); }
		// the screen's back buffer, where cameras without a targetTexture land
		internal static RenderTexture screen
		{
			get
			{
				if (s_screen == null || s_screen.width != Screen.width || s_screen.height != Screen.height) s_screen = new RenderTexture(Screen.width, Screen.height, 0);
				return s_screen;
			}
		}
	}

	public static partial class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);
		// the material's shader is not run: the pixels are copied (scaled to the destination)
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
			if (source != null) (dest ?? RenderTexture.screen).CopyFrom(source);
			RenderTexture.active = dest;
		}
	}

	public partial class Texture
	{
		Color[] f_px;    // row 0 at the bottom, as Unity's; null while the texture is one colour (f_fill)
		internal Color f_fill;
		public int width { get; private set; }
		public int height { get; private set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		internal void Resize(int w, int h) { width = w; height = h; f_px = null; }
		internal void Fill(Color c) { Drop(); f_px = null; f_fill = c; }
		void Drop() { if (this is Texture2D t) t.m_png = null; }
		// a texture loaded from Resources keeps its PNG's bytes until its pixels are first used
		void Decode() { if (this is Texture2D t && t.m_png != null) { byte[] png = t.m_png; t.m_png = null; t.LoadImage(png); } }
		internal bool Uniform { get { Decode(); return f_px == null; } }
		internal Color[] Pixels
		{
			get
			{
				Decode();
				if (f_px == null) { f_px = new Color[width * height]; Array.Fill(f_px, f_fill); }
				return f_px;
			}
			set { Drop(); f_px = value; }
		}
		internal Color Px(int x, int y) => Uniform ? f_fill : f_px[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		internal void CopyFrom(Texture s)
		{
			if (s.Uniform) { Fill(s.f_fill); return; }
			var p = new Color[width * height];
			for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) p[y * width + x] = s.f_px[y * s.height / height * s.width + x * s.width / width];
			Pixels = p;
		}
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			var r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = Px(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { if (colors.Length != width * height) throw new ArgumentException("SetPixels: wrong array size"); Pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// This does nothing, since pixels set here are read straight back; Unity uses Apply to
		/// upload them to the GPU.
		/// </summary>
		public void Apply() { }
		// copies from the active render texture (or the screen) into this texture at (destX, destY)
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Texture s = RenderTexture.active ?? RenderTexture.screen;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			if (s.Uniform && destX <= 0 && destY <= 0 && w >= width && h >= height) { Fill(s.f_fill); return; }
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(destX + i, destY + j, s.Px(sx + i, sy + j));
		}

		public byte[] EncodeToPNG()
		{
			int stride = width * 4 + 1;
			var raw = new byte[stride * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = Px(x, height - 1 - y);
					int o = y * stride + 1 + x * 4;
					raw[o] = B(c.r); raw[o + 1] = B(c.g); raw[o + 2] = B(c.b); raw[o + 3] = B(c.a);
				}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var ihdr = new byte[13];
			BE(ihdr, 0, width); BE(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// reads a PNG (any non-interlaced colour type and depth); the texture takes its size and pixels
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 8 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			int w = 0, h = 0, depth = 0, type = 0, interlace = 0, pos = 8;
			byte[] plte = null, trns = null;
			var idat = new MemoryStream();
			while (pos + 8 <= data.Length)
			{
				int len = BE(data, pos), d = pos + 8;
				string t = Encoding.ASCII.GetString(data, pos + 4, 4);
				if (t == "IHDR") { w = BE(data, d); h = BE(data, d + 4); depth = data[d + 8]; type = data[d + 9]; interlace = data[d + 12]; }
				else if (t == "PLTE") plte = data[d..(d + len)];
				else if (t == "tRNS") trns = data[d..(d + len)];
				else if (t == "IDAT") idat.Write(data, d, len);
				else if (t == "IEND") break;
				pos = d + len + 4;
			}
			int ch = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
			if (w <= 0 || h <= 0 || ch == 0 || interlace != 0 || (type == 3 && plte == null)) return false;
			byte[] raw;
			idat.Position = 0;
			using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) { var o = new MemoryStream(); zs.CopyTo(o); raw = o.ToArray(); }
			int stride = (w * ch * depth + 7) / 8, bpp = Math.Max(1, ch * depth / 8);
			float max = (1 << depth) - 1;
			if (raw.Length < (stride + 1) * h) return false;
			var px = new Color[w * h];
			byte[] prev = new byte[stride], cur = new byte[stride];
			for (int y = 0; y < h; y++)
			{
				int f = raw[y * (stride + 1)];
				Buffer.BlockCopy(raw, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					cur[i] += (byte)(f switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c, _ => 0 });
				}
				for (int x = 0; x < w; x++)
				{
					int S(int k)
					{
						int i = x * ch + k;
						if (depth == 16) return cur[i * 2] << 8 | cur[i * 2 + 1];
						if (depth == 8) return cur[i];
						int bit = i * depth;
						return (cur[bit >> 3] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1);
					}
					Color col;
					if (type == 3) { int n = S(0); col = new Color(plte[n * 3] / 255f, plte[n * 3 + 1] / 255f, plte[n * 3 + 2] / 255f, trns != null && n < trns.Length ? trns[n] / 255f : 1f); }
					else if (ch < 3) { float g = S(0) / max; col = new Color(g, g, g, ch == 2 ? S(1) / max : 1f); }
					else col = new Color(S(0) / max, S(1) / max, S(2) / max, ch == 4 ? S(3) / max : 1f);
					px[(h - 1 - y) * w + x] = col;
				}
				(prev, cur) = (cur, prev);
			}
			Resize(w, h);
			Pixels = px;
			return true;
		}

		static byte B(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
		static int BE(byte[] b, int o) => b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];
		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[data.Length + 12];
			BE(b, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			Buffer.BlockCopy(data, 0, b, 8, data.Length);
			BE(b, data.Length + 8, (int)Mathf.Crc32(b, 4, data.Length + 4));
			s.Write(b, 0, b.Length);
		}
	}
}
