// Stands in for the rest of Unity the framework touches: immediate-mode GUI (buttons known by label, tapped by the host) and the scene manager (one scene).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		static List<string> s_drawn = new List<string>(), s_shown = new List<string>();
		static string s_tap, s_clicked;

		public static bool Button(Rect position, string text)
		{
			s_drawn.Add(text);
			return text == s_clicked;
		}

		// Host entry (not Unity API): the finger taps the button with that label in the next frame; false if none is on screen.
		public static bool Tap(string text)
		{
			if (!s_shown.Contains(text)) return false;
			s_tap = text;
			return true;
		}

		internal static void BeginFrame() { s_clicked = s_tap; s_tap = null; s_drawn.Clear(); }
		internal static void EndFrame() { s_clicked = null; (s_shown, s_drawn) = (s_drawn, s_shown); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static partial class SceneManager
	{
		public static int sceneCount => 1;
		public static bool UnloadScene(string sceneName) => false;
	}
}

// ButtonAnimationTester.cs only imports this namespace; one of its types makes it exist.
namespace UnityEngine.UI
{
	public partial class Selectable : Behaviour { }
}
