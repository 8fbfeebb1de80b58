// Stands in for Unity's WWW (file:// read at once, http(s) fetched in the background), AssetBundle (a bundle is one asset in the Resources JSON format) and Caching.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public partial class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();
		readonly CancellationTokenSource f_cancel = new CancellationTokenSource();
		volatile bool f_done;
		volatile float f_progress;	// share of the body received, while its length is known
		byte[] f_bytes;
		string f_error;
		public string url { get; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string path = url == null ? null : url.StartsWith("file://") ? url.Substring(7) : url.Contains("://") ? null : url;
			if (path != null)
			{
				try { f_bytes = System.IO.File.ReadAllBytes(path); } catch (Exception e) { f_error = "Couldn't open file " + path + ": " + e.Message; }
				f_done = true;
			}
			else if (url != null && (url.StartsWith("http://") || url.StartsWith("https://")))
				System.Threading.Tasks.Task.Run(() => Fetch(postData, headers));
			else { f_error = "<url> malformed"; f_done = true; }
		}

		async System.Threading.Tasks.Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
				using var res = await s_http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, f_cancel.Token);
				long size = res.Content.Headers.ContentLength ?? 0;
				var body = new System.IO.MemoryStream(); var chunk = new byte[8192];
				using (var s = await res.Content.ReadAsStreamAsync(f_cancel.Token))
					for (int n; (n = await s.ReadAsync(chunk, f_cancel.Token)) > 0;) { body.Write(chunk, 0, n); if (size > 0) f_progress = (float)body.Length / size; }
				f_bytes = body.ToArray();
				if (!res.IsSuccessStatusCode) f_error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { f_error = e.Message; }
			f_done = true;
		}

		public bool isDone => f_done;
		public string error => f_done ? f_error : null;
		public float progress => f_done ? 1f : f_progress;
		/// <summary>
		/// This stub reports 0 until the request finishes and then 1, while Unity reports the real
		/// share of the upload sent.
		/// </summary>
		public float uploadProgress => f_done ? 1f : 0f;
		public byte[] bytes => f_done ? f_bytes ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AssetBundle assetBundle => AssetBundle.Load(bytes);
		public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
		public void Dispose() { f_cancel.Cancel(); f_bytes = null; }
	}

	public partial class AssetBundle : Object
	{
		Object f_main;
		public Object mainAsset => f_main;
		internal static AssetBundle Load(byte[] bytes)
		{
			Object main = bytes == null || bytes.Length == 0 ? null : Resources.ParseAsset(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
			return main == null ? null : new AssetBundle { f_main = main, name = main.name };
		}
		/// <summary>
		/// The bundle is parsed during this call itself, while Unity's LoadFromMemoryAsync parses
		/// it over later frames.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest(Load(binary));
		// unloadAllLoadedObjects destroys what was loaded from the bundle too
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && f_main != null) DestroyImmediate(f_main);
			f_main = null;
		}
	}

	public partial class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; }
		internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; }
	}

	// There is no download cache here: cleaning it always succeeds.
	public static partial class Caching
	{
		public static bool enabled { get; set; } = true;
		public static bool CleanCache() => true;
	}
}
