// The game's scene as the Unity editor saved it: the home camera, the splash and banner objects, and the root object
// carrying SystemConfig and Main with Main's scene fields set as the inspector does.
using UnityEngine;

public static class Scene
{
	public static Evlelia.Main Load()
	{
		var camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<UnityEngine.Camera>();
		var splash = new GameObject("splash");
		var banner = new GameObject("banner");
		banner.SetActive(false);
		var root = new GameObject("Main");
		root.SetActive(false);
		root.AddComponent<Evlelia.SystemConfig>();
		var main = root.AddComponent<Evlelia.Main>();
		main.m_splashGO = splash;
		main.m_BannerGo = banner;
		root.SetActive(true);
		return main;
	}
}
