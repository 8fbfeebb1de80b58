// Stands in for the phone's device APIs: system info, the on-screen keyboard, gyroscope/accelerometer, Android Java bridge and profiler; the host may set or drive them.
using System;

namespace UnityEngine
{
	public static partial class SystemInfo
	{
		/// <summary>
		/// Settable so the host can set them; in Unity these SystemInfo properties are read-only.
		/// </summary>
		public static string operatingSystem { get; set; } = "Android OS 7.0 / API-24";
		public static string deviceModel { get; set; } = "<unknown>";
		public static int systemMemorySize { get; set; } = 2048;
		public static bool supportsGyroscope { get; set; } = true;
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	// The keyboard the player opens; the host types into it and closes it through the non-Unity statics Type, PressDone and Cancel.
	public partial class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_open;
		bool f_active;
		public string text { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public bool active { get { return f_active; } set { f_active = value; if (!value && s_open == this) s_open = null; } }
		public static bool visible => s_open != null;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false)
		{
			if (s_open != null) s_open.active = false;
			return s_open = new TouchScreenKeyboard { text = text ?? "", f_active = true };
		}
		public static void Type(string s) { if (s_open != null) s_open.text += s; }
		public static void PressDone() { Close(false); }
		public static void Cancel() { Close(true); }
		static void Close(bool cancel)
		{
			if (s_open == null) return;
			s_open.done = !cancel; s_open.wasCanceled = cancel;
			s_open.active = false;
		}
	}

	// The gyroscope: what it reads is set by the host.
	public partial class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 userAcceleration { get; set; }
		public Vector3 rotationRate { get; set; }
		public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
		public Quaternion attitude { get; set; } = Quaternion.identity;
	}

	public static partial class Input
	{
		public static Gyroscope gyro { get; } = new Gyroscope();
		/// <summary>
		/// Settable here for the host; Unity's Input.acceleration is read-only.
		/// </summary>
		public static Vector3 acceleration { get; set; } = new Vector3(0f, -1f, 0f);
	}

	// The Java bridge: there is no Java here, so calls answer the type's default.
	public partial class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args) => default(T);
		public void Dispose() { }
	}
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// Memory figures come from the .NET runtime.
	public static partial class Profiler
	{
		public static uint GetMonoUsedSize() => (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
		public static uint GetMonoHeapSize() => (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes);
		public static uint GetTotalAllocatedMemory() => (uint)Math.Min(uint.MaxValue, GC.GetTotalAllocatedBytes());
		public static uint GetTotalReservedMemory() => (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().TotalCommittedBytes);
	}
}
