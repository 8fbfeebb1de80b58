// Stand-in for UnityEngine.Debug: logs go to standard output.
using System;

namespace UnityEngine
{
	public partial class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
		/// <summary>
		/// Unlike Unity's log types, severity is a prefix.
		/// </summary>
		public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
		public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
		public static void LogException(Exception e) => Console.Out.WriteLine("[Exception] " + e);
	}
}
