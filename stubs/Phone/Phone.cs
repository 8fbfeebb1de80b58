// Stands in for the phone's Android side of sharing: the package manager (installed apps), runtime permissions, the
// system's alert dialogs (their buttons are tapped like GUI buttons: tap Allow, tap Deny, tap OK) and the share intent
// that hands a picture and a text to another app. Each step is logged as "[phone] ...".
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Phone
{
	public class ApplicationInfo
	{
		public string packageName;
	}

	// The installed apps: DIR/packages.list beside the app's files folder (DIR = the player's data folder), one package
	// a line; a phone without that list has the five social apps installed.
	public static class PackageManager
	{
		static readonly string[] s_preinstalled = { "com.facebook.katana", "com.twitter.android", "jp.naver.line.android", "com.sina.weibo", "com.tencent.mm" };

		public static List<ApplicationInfo> GetInstalledApplications()
		{
			string list = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Application.persistentDataPath).TrimEnd('/', '\\')), "packages.list");
			var apps = new List<ApplicationInfo>();
			foreach (string line in File.Exists(list) ? File.ReadAllLines(list) : s_preinstalled)
				if (line.Trim().Length > 0) apps.Add(new ApplicationInfo { packageName = line.Trim() });
			return apps;
		}
	}

	// Runtime permissions: the request is a dialog with the app's reason; a grant lasts while the app runs.
	public static class Permission
	{
		static readonly HashSet<string> s_granted = new HashSet<string>();

		public static bool IsGranted(string permission) => s_granted.Contains(permission);

		public static void Request(string permission, string reason, Action granted, Action denied)
		{
			AlertDialog.Open(permission + ": " + reason, ("Allow", () => { s_granted.Add(permission); granted?.Invoke(); }), ("Deny", denied));
		}
	}

	// The system's alert dialog, open until one of its buttons is tapped.
	public class AlertDialog : MonoBehaviour
	{
		(string label, Action click)[] f_buttons;

		public static void Show(string message, Action ok) { Open(message, ("OK", ok)); }

		internal static void Open(string message, params (string label, Action click)[] buttons)
		{
			Debug.Log("[phone] dialog \"" + message + "\" [" + string.Join("] [", Array.ConvertAll(buttons, b => b.label)) + "]");
			new GameObject("AlertDialog").AddComponent<AlertDialog>().f_buttons = buttons;
		}

		void OnGUI()
		{
			foreach (var b in f_buttons)
				if (GUI.Button(new Rect(0, 0, 0, 0), b.label))
				{
					Debug.Log("[phone] dialog answered " + b.label);
					Destroy(gameObject);
					f_buttons = Array.Empty<(string, Action)>();
					b.click?.Invoke();
					return;
				}
		}
	}

	// The share intent (ACTION_SEND with a picture and a text) to one app; false when that app is not installed.
	public static class Intent
	{
		public static bool Send(string packageName, string picturePath, string text)
		{
			if (!PackageManager.GetInstalledApplications().Exists(a => a.packageName == packageName))
			{
				Debug.Log("[phone] no app " + packageName + " for the share");
				return false;
			}
			long size = File.Exists(picturePath) ? new FileInfo(picturePath).Length : -1;
			Debug.Log("[phone] share to " + packageName + ": picture " + picturePath + " (" + (size < 0 ? "missing" : size + " bytes") + "), text \"" + text + "\"");
			return size >= 0;
		}
	}
}
