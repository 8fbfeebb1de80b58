// The game's scene as the Unity editor saved it: the home camera, the splash and banner objects, and the root object
// carrying SystemConfig and Main with Main's scene fields set as the inspector does. Another root script (the sample
// scene's AdSample) takes Main's place on the root object, beside SystemConfig.
using UnityEngine;

public static class Scene
{
	public static void Load(string rootScript = "Main")
	{
		// Script Execution Order: the game's tasks run before the screen objects they drive (which reset their button states)
		EngineHost.executionOrder = t => typeof(Evlelia.Task).IsAssignableFrom(t) ? -100 : 0;
		var camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<UnityEngine.Camera>();
		camera.AddComponent<UICamera>();	// NGUI's event camera on the menu camera, as the scene has it
		var splash = new GameObject("splash");
		var banner = new GameObject("banner");
		banner.SetActive(false);
		var root = new GameObject(rootScript);
		root.SetActive(false);
		root.AddComponent<Evlelia.SystemConfig>();
		var script = root.AddComponent(typeof(Evlelia.Main).Assembly.GetType(rootScript) ?? typeof(Evlelia.Main).Assembly.GetType("Evlelia." + rootScript));
		if (script is Evlelia.Main main)
		{
			main.m_splashGO = splash;
			main.m_BannerGo = banner;
		}
		root.SetActive(true);
	}
}
