// Stand-in for UnityEngine.Time: fixed steps of 1/Application.targetFrameRate per frame.
namespace UnityEngine
{
	public partial class Time
	{
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Fixed per frame; Unity measures real elapsed time.
		/// </summary>
		public static float deltaTime => timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance() { frameCount++; time += deltaTime; }
		internal static void Reset() { frameCount = 0; time = 0; timeScale = 1; }
	}
}
