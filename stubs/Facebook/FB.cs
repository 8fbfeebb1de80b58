// Stands in for the Facebook SDK for Unity (no sign-in service here): FB.Init starts up and, on the next frame, reports it is ready and that the game is shown.
using System;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
}

public static class FB
{
	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Action ready = null;
		ready = () => { EngineHost.FrameStarting -= ready; onInitComplete?.Invoke(); onHideUnity?.Invoke(true); };
		EngineHost.FrameStarting += ready;
	}
}
