// Framework parts the game does not reach, called in-process: HttpConnector and AssetBundleDownloader against a local HTTP
// server, the loader reading a downloaded bundle, Keyboard, Gyro, Device, FacebookLinkage, and Sound's voice and other channels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Evlelia;
using UnityEngine;
using Xunit;
using Task = Evlelia.Task;

// An HTTP server on a free 127.0.0.1 port answering with `handle`; it stops on Dispose, or by itself after a minute.
sealed class LocalServer : IDisposable
{
	readonly HttpListener f_listener = new HttpListener();
	/// <summary>
	/// Fires once after 60 s (no period) and disposes the server, so a test that never disposes it
	/// leaves no listener behind.
	/// </summary>
	readonly Timer f_stop;
	public readonly string url;
	public LocalServer(Action<HttpListenerContext> handle)
	{
		// Port 0 makes the system pick an unused loopback port, read back from LocalEndpoint; the
		// TcpListener is stopped so HttpListener can register that port.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		f_listener.Prefixes.Add(url);
		f_listener.Start();
		f_stop = new Timer(_ => Dispose(), null, 60000, Timeout.Infinite);
		// A background thread, so it never keeps the test process alive; GetContext throws once
		// the listener is closed, which ends the loop.
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = f_listener.GetContext(); } catch { return; }
				// Each request runs on the thread pool so a slow path such as /hang or /half does
				// not hold up later requests; the response is closed after the handler, and any
				// exception is dropped.
				ThreadPool.QueueUserWorkItem(_ => { try { handle(c); c.Response.Close(); } catch { } });
			}
		}) { IsBackground = true }.Start();
	}
	/// <summary>
	/// Runs from the timer and from a using block alike; an exception from Close does not leave
	/// Dispose.
	/// </summary>
	public void Dispose() { f_stop.Dispose(); try { f_listener.Close(); } catch { } }
}

public class NetworkInputTests : EngineTest
{
	public NetworkInputTests(Engine e) : base(e) { }

	static void Write(HttpListenerContext c, byte[] body) => c.Response.OutputStream.Write(body, 0, body.Length);
	// the downloader's header scrambling, reversed
	static byte Scramble(byte b) => (byte)(((b << 3) | (b >> 5)) ^ 0xaa);

	// A "DOPACK" pack: code, header size, scrambled header of (name, start, size), then the files one after another.
	static byte[] Pack(params (string name, byte[] data)[] files)
	{
		var names = files.Select(f => Encoding.UTF8.GetBytes(f.name)).ToArray();
		// An entry is a 4-byte name length, the name, a 4-byte start and a 4-byte size, hence +12;
		// files start after the 14-byte prefix (length, six code bytes, header size) and the
		// header. Names of 16 and 14 bytes give headSize 54, so the first file starts at 68.
		int headSize = names.Sum(n => n.Length + 12), at = 14 + headSize;
		var o = new MemoryStream();
		var w = new BinaryWriter(o);
		w.Write(6); w.Write(Encoding.UTF8.GetBytes("DOPACK")); w.Write(headSize);
		// The increment moves at past the file just written, so each start is the previous start
		// plus that file's size.
		for (int i = 0; i < files.Length; at += files[i++].data.Length) { w.Write(names[i].Length); w.Write(names[i]); w.Write(at); w.Write(files[i].data.Length); }
		var bytes = o.ToArray();
		// Only the header past the prefix is scrambled; the file bodies are appended unchanged.
		for (int i = 14; i < bytes.Length; ++i) bytes[i] = Scramble(bytes[i]);
		return bytes.Concat(files.SelectMany(f => f.data)).ToArray();
	}

	[Fact]
	public void HttpConnectorGetsAndPostsWithStatusProgressDataAndTimeOut()
	{
		// Unset until the test calls Set, so /half stops after its first 500 bytes for at most 5
		// s.
		var rest = new ManualResetEventSlim();
		using var server = new LocalServer(c =>
		{
			switch (c.Request.Url.AbsolutePath)
			{
				case "/hello": Write(c, Encoding.UTF8.GetBytes("hello " + c.Request.Headers["X-Name"])); break;
				case "/echo": Write(c, Encoding.UTF8.GetBytes(c.Request.HttpMethod + " " + new StreamReader(c.Request.InputStream).ReadToEnd())); break;
				// Announces 1000 bytes but flushes 500, so progress reads 50 while the connection
				// is still open.
				case "/half": c.Response.ContentLength64 = 1000; Write(c, new byte[500]); c.Response.OutputStream.Flush(); rest.Wait(5000); Write(c, new byte[500]); break;
				case "/hang": Thread.Sleep(3000); break;
				default: c.Response.StatusCode = 404; break;
			}
		});
		var http = Add<HttpConnector>(NewTask());
		http.GET(server.url + "hello", new Dictionary<string, string> { { "X-Name", "alnair" } });
		Assert.True(http.IsConnecting());
		Until(() => !http.IsConnecting());
		Assert.True(http.IsSuccess());
		Assert.Equal("hello alnair", http.GetDataToText());
		Assert.Equal(100, http.GetDownloadProgress());

		http.POST(server.url + "echo", Encoding.UTF8.GetBytes("coins=5"));
		Until(() => !http.IsConnecting());
		Assert.Equal("POST coins=5", http.GetDataToText());

		// An unknown path gets a 404, reported as an error whose message starts with the status.
		http.GET(server.url + "nothing");
		Until(() => !http.IsConnecting());
		Assert.True(http.IsError());
		Assert.StartsWith("404", http.GetErrorMessage());

		http.GET(server.url + "half");           // half the body is in: half the progress
		Until(() => http.GetDownloadProgress() == 50);
		Assert.True(http.IsConnecting());
		rest.Set();
		Until(() => !http.IsConnecting());
		Assert.Equal(1000, http.GetData().Length);

		// Config is static, so the time-out is restored in finally for the other tests.
		int timeOut = Config.networkTimeOut;
		Config.networkTimeOut = 5;                // frames
		try
		{
			http.GET(server.url + "hang");         // goes out within 2 frames, then waits 5
			// Still connecting 6 frames after the call; on the 7th the status is TimeOut and no
			// data is kept.
			Frames(6);
			Assert.True(http.IsConnecting());
			Frames(1);
			Assert.Equal(HttpConnector.Status.TimeOut, http.GetStatus());
			Assert.Null(http.GetData());
		}
		finally { Config.networkTimeOut = timeOut; }
	}

	[Fact]
	public void TheDownloaderFetchesChecksUnpacksAndRetriesAndTheLoaderLoadsTheDownloadedBundle()
	{
		byte[] bundle = Encoding.UTF8.GetBytes("{\"name\":\"cube\",\"children\":[{\"name\":\"face\"}]}");
		byte[] readme = Encoding.UTF8.GetBytes("read me");
		byte[] pack = Pack(("Net/cube.unity3d", bundle), ("Net/readme.txt", readme));
		byte[] plain = Encoding.UTF8.GetBytes("{\"name\":\"plain\"}");
		// Counts the asks for plain.unity3d: the first gets 503, every later one gets the file.
		int plainAsked = 0;
		using var server = new LocalServer(c =>
		{
			string path = c.Request.Url.AbsolutePath;
			if (path == "/files/pack.gdp") Write(c, pack);
			else if (path == "/files/plain.unity3d" && ++plainAsked > 1) Write(c, plain);
			else c.Response.StatusCode = 503;
		});
		var owner = NewTask();
		var d = Add<AssetBundleDownloader>(owner);
		d.connectURL = server.url + "files/";
		var events = new List<string>();
		// Sets the three callbacks afresh; it is called again before each request or retry whose
		// events are recorded.
		void Listen() => d.SetEvent(n => events.Add("start " + n), n => events.Add("finish " + n), n => events.Add("error " + n));
		string dir = Evlelia.File.GetAssetInstallDirectory();

		Listen();
		// The hash is that of the exact bytes served, so the check passes.
		d.RequestToServer("pack.gdp", -1, AssetBundleDownloader.MakeHashSHA1(pack));
		Until(() => !d.IsConnecting());
		Assert.Equal(new[] { "start pack.gdp", "finish pack.gdp" }, events);
		Assert.Equal(100, d.GetDownloadProgress());
		Assert.Equal(bundle, System.IO.File.ReadAllBytes(dir + "Net/cube.unity3d"));
		Assert.Equal(readme, System.IO.File.ReadAllBytes(dir + "Net/readme.txt"));

		// the server fails the first time: the failed request leaves the queue, a retry fetches the next one queued,
		// and asking for the file again fetches it
		events.Clear(); Listen();
		// Both are queued; the 503 on the first ends in an error before pack.gdp is fetched.
		d.RequestToServer("plain.unity3d", -1, AssetBundleDownloader.MakeHashSHA1(plain));
		d.RequestToServer("pack.gdp", -1, AssetBundleDownloader.MakeHashSHA1(pack));
		Until(() => events.Count == 2);
		Assert.Equal(new[] { "start plain.unity3d", "error plain.unity3d" }, events);
		Assert.Equal(AssetBundleDownloader.ErrorCode.FileNotFound, d.GetErrorCode());
		Listen();
		d.RetryToServer();
		Until(() => !d.IsConnecting());
		Listen();
		// This ask is the server's second for the file, which carries it; it is saved under the
		// install directory by its bare name.
		d.RequestToServer("plain.unity3d", -1, AssetBundleDownloader.MakeHashSHA1(plain));
		Until(() => !d.IsConnecting());
		Assert.Equal(new[] { "start plain.unity3d", "error plain.unity3d", "start pack.gdp", "finish pack.gdp", "start plain.unity3d", "finish plain.unity3d" }, events);
		Assert.Equal(plain, System.IO.File.ReadAllBytes(dir + "plain.unity3d"));

		events.Clear(); Listen();                   // a file whose SHA1 is not the one asked for is refused
		// An intact pack.gdp, checked against plain's hash.
		d.RequestToServer("pack.gdp", -1, AssetBundleDownloader.MakeHashSHA1(plain));
		Until(() => events.Count == 2);
		Assert.Equal("error pack.gdp", events[1]);
		Assert.Equal(AssetBundleDownloader.ErrorCode.FileBroken, d.GetErrorCode());
		Assert.False(d.IsConnecting());

		// the loader takes an asset from a downloaded bundle; an encrypted .gdef needs a Unity Pro licence and is refused
		System.IO.File.WriteAllBytes(dir + "Net/secret.gdef", bundle.Select(Scramble).ToArray());
		// Net/cube comes from the .unity3d unpacked above, whose JSON gives the object's name and
		// its child.
		ResourceLoader.GetInstance().LoadRsPrefab(new[] { "Net/cube", "Net/secret" }, owner);
		LoadAll();
		var cube = Resource.GetInstance().GetRsPrefab("Net/cube").GetGameObject();
		Assert.Equal("cube", cube.name);
		Assert.NotNull(cube.transform.Find("face"));
		Assert.Null(Resource.GetInstance().GetRsPrefab("Net/secret"));
	}

	[Fact]
	public void TheKeyboardReportsItsTextWhenDoneAndWhenCanceled()
	{
		// The keyboard belongs to the shared Input singleton, hence the callbacks are removed in
		// finally.
		var keyboard = Evlelia.Input.GetInstance().keyboard;
		var changed = new List<string>();
		var done = new List<string>();
		Keyboard.InputEvent onChange = changed.Add, onDone = done.Add;
		keyboard.AddEventCallback(onChange, onDone);
		try
		{
			keyboard.Open("ab", 5);
			Frames(1);
			// Typing adds to the opening "ab", giving seven characters against a limit of 5.
			TouchScreenKeyboard.Type("cdefg");
			Frames(1);
			Assert.True(keyboard.IsOpen() && TouchScreenKeyboard.visible);
			Assert.Empty(done);
			TouchScreenKeyboard.PressDone();
			Frames(1);
			Assert.Equal(new[] { "abcde" }, done);    // cut to the 5 characters allowed
			// Done alone calls only the done callback.
			Assert.Empty(changed);
			Assert.False(keyboard.IsOpen());

			keyboard.Open("", 8);
			TouchScreenKeyboard.Type("xy");
			// Cancel hands the typed text to both callbacks and closes the keyboard.
			TouchScreenKeyboard.Cancel();
			Frames(2);
			Assert.Equal(new[] { "xy" }, changed);
			Assert.Equal(new[] { "abcde", "xy" }, done);
			Assert.False(keyboard.IsOpen());
		}
		finally { keyboard.RemoveEventCallback(onChange, onDone); }
	}

	[Fact]
	public void GyroTurnsTheDeviceAxesAQuarterAndSmoothsTheAcceleration()
	{
		var gyro = UnityEngine.Input.gyro;
		try
		{
			Gyro.Enable();
			Assert.True(gyro.enabled);
			// Turned a quarter, (x, y, z) becomes (-y, x, z): (0.5, -1, 0.25) gives (1, 0.5,
			// 0.25).
			UnityEngine.Input.acceleration = new Vector3(0.5f, -1f, 0.25f);
			Gyro.GetAcceleration(0.5f);
			// The numbers fit a start at zero and a halfway step per call: x 0 → 0.5 → 0.75, y 0 →
			// 0.25 → 0.375, z 0 → 0.125 → 0.1875.
			var a = Gyro.GetAcceleration(0.5f);       // (1, 0.5, 0.25) filtered twice by half
			Assert.Equal(new Vector3(0.75f, 0.375f, 0.1875f), a);
			gyro.userAcceleration = new Vector3(1f, 2f, 3f);
			gyro.rotationRate = new Vector3(0.1f, 0.2f, 0.3f);
			var u = Gyro.GetUserAcceleration();
			var r = Gyro.GetRotation();
			// The same turn applies here: (1, 2, 3) gives (-2, 1, 3); rounding to 4 places absorbs
			// float error.
			Assert.Equal(new[] { -2f, 1f, 3f }, new[] { u.x, u.y, u.z }.Select(v => MathF.Round(v, 4)));
			Assert.Equal(new[] { -0.2f, 0.1f, 0.3f }, new[] { r.x, r.y, r.z }.Select(v => MathF.Round(v, 4)));
		}
		finally
		{
			// Input is static, so the resting acceleration and zero gyro values are put back.
			Gyro.Disable();
			UnityEngine.Input.acceleration = new Vector3(0f, -1f, 0f);
			gyro.userAcceleration = gyro.rotationRate = Vector3.zero;
		}
	}

	[Fact]
	public void TheModelNameIsThePhonesModel()
	{
		SystemInfo.deviceModel = "Pixel 7";
		Assert.Equal("Pixel 7", Device.GetModelName());
	}

	[Fact]
	public void FacebookLinkageIsBusyUntilTheSdkHasStarted()
	{
		var facebook = Add<FacebookLinkage>(NewTask());
		// Busy on the frame it is added, free one frame later.
		Assert.True(facebook.IsBusy());
		Frames(1);
		Assert.False(facebook.IsBusy());
	}

	[Fact]
	public void VoiceAndEffectChannelsPlayStopPauseAndTakeTheirVolumes()
	{
		Assert.True(Resource.GetInstance().LoadRsSound("Net/voice", NewTask()));    // 0.5 s: 15 frames
		var sound = Sound.GetInstance();
		Frames(1);
		var voice = sound.voice;
		var a = voice.Play("Net/voice");
		var b = voice.Play("Net/voice", 0f, true, volume: 0.5f);
		Assert.Equal(new[] { Sound.Effect.Channel.A, Sound.Effect.Channel.B }, new[] { a, b });
		// Channel values index the voice's AudioSource children, which sources[(int)b] relies on.
		var sources = voice.GetComponentsInChildren<AudioSource>(true);
		voice.SetMasterVolume(0.5f);
		// Source volume is the master volume times the play's own: 0.5 × 0.5 = 0.25.
		Assert.Equal(0.25f, sources[(int)b].volume);
		voice.Pause(b, true);
		// 20 frames outlast the 15-frame clip, so A has ended while paused B waits.
		Frames(20);
		Assert.False(voice.IsPlaying(a));                 // played through
		Assert.True(voice.IsPausing(b));
		Assert.False(sources[(int)b].isPlaying);
		voice.Pause(b, false);
		Frames(20);
		Assert.True(voice.IsPlaying(b));                  // loops
		voice.Stop(b, 0.2f);                               // fades out over 6 frames, then stops
		Frames(3);
		// From 0.25, three of the six fade frames leave about 0.125.
		Assert.InRange(sources[(int)b].volume, 0.05f, 0.2f);
		Frames(4);
		Assert.False(voice.IsPlaying(b));
		// Sound is a singleton, so the master volume goes back to 1.
		voice.SetMasterVolume(1f);

		var effect = sound.effect;                          // a channel past the six Play picks from, played twice
		// Two plays of 15 frames each: still playing at frame 20 and stopped by frame 32.
		Assert.Equal(Sound.Effect.Channel.G, effect.PlayRepeat("Net/voice", 0f, 1, channel: Sound.Effect.Channel.G));
		Frames(20);
		Assert.True(effect.IsPlaying(Sound.Effect.Channel.G));
		Frames(12);
		Assert.False(effect.IsPlaying(Sound.Effect.Channel.G));
	}
}
