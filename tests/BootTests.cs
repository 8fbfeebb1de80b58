/*
 * Boots a fresh data folder twice through the player. The first run must reach the title with its
 * music and art, report no save and leave exactly one file in Documents. The second run, on the
 * same folder, must find that save.
 */
using System.IO;
using Xunit;
using static PlayerScript;

public class BootTests
{
	[Fact]
	public void BootsThroughTheSplashToTheTitleAndKeepsTheSave()
	{
		string data = Data();
		string log = PlayerScript.Run("frames 300\nshow\n", data);
		Assert.Contains("Title Task Start.", log);
		Assert.Contains("Save file is not found.", log);
		// The single file is the save the first boot wrote; the second run below reads it back.
		Assert.Single(Directory.GetFiles(Path.Combine(data, "Documents")));
		// the title screen with its music (Title.cs)
		Assert.Contains("sound bgm_common", log);
		Assert.Contains("Title/title_logo: sprite title_logo", log);
		Assert.Contains("Title/title_text: label \"TOUCH TO START\"", log);
		Assert.DoesNotContain("popup3/", log);
		string again = PlayerScript.Run("frames 300\n", data);
		Assert.DoesNotContain("Save file is not found.", again);
		Assert.Contains("Title Task Start.", again);
	}
}
