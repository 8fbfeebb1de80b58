// Stands in for the rest of Unity the framework touches: immediate-mode GUI (nothing drawn, never clicked) and the scene manager (one scene).
namespace UnityEngine
{
	public static partial class GUI
	{
		public static bool Button(Rect position, string text) => false;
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
