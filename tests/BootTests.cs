using System.IO;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootsThroughTheSplashToTheTitleAndKeepsTheSave()
	{
		string data = Path.Combine(Path.GetTempPath(), "alnair-boot-" + System.Guid.NewGuid().ToString("N"));
		string log = PlayerScript.Run("frames 300\nshow\n", data);
		Assert.Contains("Title Task Start.", log);
		Assert.Contains("Save file is not found.", log);
		Assert.Single(Directory.GetFiles(Path.Combine(data, "Documents")));
		string again = PlayerScript.Run("frames 300\n", data);
		Assert.DoesNotContain("Save file is not found.", again);
		Assert.Contains("Title Task Start.", again);
	}
}
