// Stands in for Unity's Screen: the phone's screen size in pixels (640x1136 unless the host sets it).
namespace UnityEngine
{
	public static partial class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}
}
