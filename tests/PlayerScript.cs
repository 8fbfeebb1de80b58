using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

// Runs the player (player/) on a script in its own process, as a person would, and reads what it printed: the screens
// `show` drew and the numbers on them; and the game's data sheet, which the tests check them against.
public static class PlayerScript
{
	// a new save folder
	public static string Data() => Path.Combine(Path.GetTempPath(), "alnair-" + Guid.NewGuid().ToString("N"));

	// Feeds the player `script` and hands back what it printed. With `until` (for a wait the game measures on the wall
	// clock, Date.GetTime), it is then fed `step` every `pause` ms until its output shows `until`, and then `after`.
	public static string Run(string script, string dataDir = null, string options = "", string tz = null,
		string until = null, string step = "frames 30", int pause = 100, string after = "")
	{
		// Without dataDir each run gets a new save folder, that is, a first boot.
		var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Player.dll")}\" --data \"{dataDir ?? Data()}\" {options}")
		{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppContext.BaseDirectory };
		if (tz != null) info.Environment["TZ"] = tz;	// the phone's time zone: its local clock, which the game's dates follow
		var log = new StringBuilder();
		// Output and error lines arrive on other threads.
		string Log() { lock (log) return log.ToString(); }
		using Process p = Process.Start(info);
		// A null line marks the end of a stream.
		DataReceivedEventHandler keep = (_, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
		p.OutputDataReceived += keep;
		p.ErrorDataReceived += keep;
		p.BeginOutputReadLine();
		p.BeginErrorReadLine();
		p.StandardInput.Write(script);
		if (until != null)
		{
			// Bounded to two minutes, so a missing `until` cannot hang the test.
			for (var end = DateTime.Now.AddMinutes(2); DateTime.Now < end && !Log().Contains(until); Thread.Sleep(pause)) p.StandardInput.WriteLine(step);
			p.StandardInput.Write(after);
		}
		p.StandardInput.Close();
		// Without a time-out, this also waits until both redirected streams have been read to the
		// end. The log is then complete.
		p.WaitForExit();
		return Log();
	}

	// the screens `show` printed, in order: the lines between its "--- screen (frame N)" and "---"
	public static string[] Screens(string log) =>
		Regex.Matches(log, @"--- screen \(frame \d+\)\n(.*?)\n---\n", RegexOptions.Singleline).Select(m => m.Groups[1].Value).ToArray();
	public static string Screen(string log) => Screens(log)[0];
	// the log from the first `command` (at or after `from`) on
	public static string After(string log, string command, int from = 0) => log.Substring(log.IndexOf("> " + command, from));
	// the number a group of digit sprites spells on a screen ("Common/coin/number_00_0: number 550"), and the coin counter's
	public static int Number(string screen, string group) =>
		int.Parse(Regex.Match(screen, Regex.Escape(group) + @":.* number \+?(\d+)$", RegexOptions.Multiline).Groups[1].Value);
	public static int Coins(string screen) => Number(screen, "Common/coin/number_00_0");

	// One of the game's Excel sheets (Excels/NAME), as the build copies it.
	public static JsonElement Excel(string name) => JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Excels", name + ".asset.json"))).RootElement;
	// The game's data sheet (Excels/Alnair_neta): a cell, and the Data sheet's value of a label.
	static readonly JsonElement Sheet = Excel("Alnair_neta");
	public static string Cell(int at) => Sheet.GetProperty("cellDatas")[at].GetString();
	/// <summary>
	/// The Data sheet starts at startIndexes[1] and runs label, value, label, value, so the step is
	/// 2. A label not in it ends in an exception rather than a value.
	/// </summary>
	public static int Value(string label) { int d = Sheet.GetProperty("startIndexes")[1].GetInt32(); for (int i = d; ; i += 2) if (Cell(i) == label) return int.Parse(Cell(i + 1)); }
}
