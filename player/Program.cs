// The player: does Unity's part for the game. It lays out the scene (the "Camera" object and the root object with
// SystemConfig and Main, its scene fields set as the inspector would), runs frames and feeds the phone's input
// from commands, one a line (see README): frames N, touch X Y, tap NAME, swipe NAME DX DY, key Escape, pause, resume,
// show, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Player
{
	public static int Main(string[] args)
	{
		string script = null, data = "save", root = "Main";
		for (int i = 0; i < args.Length; ++i)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--root" && i + 1 < args.Length) root = args[++i];
			else script = args[i];
		}
		// the game keeps its files beside persistentDataPath (File.GetCurrentDirectory), as on the phone: all under DIR
		Application.persistentDataPath = Path.Combine(Path.GetFullPath(data), "files");
		Directory.CreateDirectory(Application.persistentDataPath);
		Scene.Load(root);
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!EngineHost.quitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) break;
		}
		EngineHost.Quit();	// as Unity, OnApplicationQuit also after Application.Quit()
		return 0;
	}

	// One command; false ends the input.
	static bool Run(string[] c)
	{
		switch (c[0])
		{
		case "frames": Frames(int.Parse(c[1])); break;
		case "touch": Input.InjectTouch(float.Parse(c[1]), float.Parse(c[2])); Frames(2); break;
		case "tap":
			string name = string.Join(" ", c.Skip(1));
			GameObject target = UICamera.FindTarget(name);
			if ((target == null || !UICamera.Tap(target)) && !GUI.Tap(name)) Console.WriteLine("player: no button " + name + " on screen");
			else Frames(1);
			break;
		case "swipe":
			GameObject dragged = UICamera.FindTarget(c[1]);
			if (dragged == null || !UICamera.Swipe(dragged, new Vector2(float.Parse(c[2]), float.Parse(c[3])))) Console.WriteLine("player: nothing to swipe at " + c[1]);
			else Frames(6);
			break;
		case "key": Input.InjectKey((KeyCode)Enum.Parse(typeof(KeyCode), c[1])); Frames(1); break;
		case "pause": EngineHost.Pause(true); break;
		case "resume": EngineHost.Pause(false); break;
		case "show": Show(); break;
		case "quit": EngineHost.Quit(); return false;
		default: Console.WriteLine("player: unknown command " + c[0]); break;
		}
		return true;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineHost.quitRequested; ++i) EngineHost.RunFrame();
	}

	// The renderer's stand-in: what the screen shows, one active object a line, and the sounds playing.
	static void Show()
	{
		Console.WriteLine("--- screen (frame " + Time.frameCount + ")");
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			var shown = new List<string>();
			foreach (UILabel l in go.GetComponents<UILabel>()) if (l.enabled) shown.Add("label \"" + l.text + "\"");
			foreach (UISprite s in go.GetComponents<UISprite>()) if (s.enabled && !string.IsNullOrEmpty(s.spriteName)) shown.Add("sprite " + s.spriteName);
			foreach (UITexture t in go.GetComponents<UITexture>()) if (t.enabled && t.mainTexture != null) shown.Add("texture " + t.mainTexture.name);
			foreach (TextMesh t in go.GetComponents<TextMesh>()) shown.Add("text \"" + t.text + "\"");
			foreach (SysFontText t in go.GetComponents<SysFontText>()) shown.Add("text \"" + t.Text + "\"");
			foreach (tk2dSprite t in go.GetComponents<tk2dSprite>()) if (t.CurrentSprite != null) shown.Add("sprite " + t.CurrentSprite.name);
			foreach (AudioSource a in go.GetComponents<AudioSource>()) foreach (string clip in a.playingClipNames) shown.Add("sound " + clip + (a.volume == 0f ? " (muted)" : ""));
			string number = Number(go);
			if (number != "") shown.Add("number " + number);
			if (shown.Count > 0) Console.WriteLine(PathOf(go.transform) + ": " + string.Join(", ", shown));
		}
		Console.WriteLine("---");
	}

	// A number drawn as digit sprites (number_N_D, number_N_plus) under one object, read left to right as the screen shows it.
	static string Number(GameObject go)
	{
		var digits = go.transform.Cast<Transform>().Where(c => c.gameObject.activeInHierarchy).SelectMany(c => c.gameObject.GetComponents<UISprite>())
			.Where(s => s.enabled && System.Text.RegularExpressions.Regex.IsMatch(s.spriteName ?? "", @"^number_\d+_(\d|plus)$"));
		return string.Concat(digits.OrderBy(s => s.transform.position.x).Select(s => s.spriteName.EndsWith("plus") ? "+" : s.spriteName.Substring(s.spriteName.Length - 1)));
	}

	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
