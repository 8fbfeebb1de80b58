using System;
using System.Diagnostics;
using System.IO;

// Runs the player (player/) on a script in its own process, as a person would, and hands back what it printed.
public static class PlayerScript
{
	public static string Run(string script, string dataDir = null, string options = "", string tz = null)
	{
		dataDir ??= Path.Combine(Path.GetTempPath(), "alnair-" + Guid.NewGuid().ToString("N"));
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllText(file, script);
		var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Player.dll")}\" \"{file}\" --data \"{dataDir}\" {options}")
		{ RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppContext.BaseDirectory };
		if (tz != null) info.Environment["TZ"] = tz;	// the phone's time zone: its local clock, which the game's dates follow
		using Process p = Process.Start(info);
		var err = p.StandardError.ReadToEndAsync();
		string log = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		File.Delete(file);
		return log + err.Result;
	}
}
