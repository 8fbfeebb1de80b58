// Stand-in for UnityEngine.Application: paths, frame rate, licence check, quit.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Unknown = 42 }

	public partial class Application
	{
		public static int targetFrameRate { get; set; } = 30;
		/// <summary>Unity's licence check: always refused here.</summary>
		public static bool HasProLicense() => false;
		static string s_persistent;
		/// <summary>The save folder (created on first use). The setter is the host's (not Unity API); default "save" in the current folder.</summary>
		public static string persistentDataPath
		{
			get { var p = s_persistent ?? Path.Combine(Directory.GetCurrentDirectory(), "save"); Directory.CreateDirectory(p); return p; }
			set => s_persistent = value;
		}
		public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage => SystemLanguage.Japanese;
		public static void Quit() => EngineHost.quitRequested = true;
	}
}
