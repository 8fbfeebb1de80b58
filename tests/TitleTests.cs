using Xunit;
using static PlayerScript;

// The title screen as Title.cs plays it, run through the player: touch to start, the back key's quit popup (the screen
// itself: BootTests, whose first boot shows it).
public class TitleTests
{
	/// <summary>
	/// Enough frames for boot to reach the title.
	/// </summary>
	const string Boot = "frames 300\n";

	[Fact]
	public void ATouchAnywherePlaysTheDecisionSoundAndOpensTheMainMenu()
	{
		string log = PlayerScript.Run(Boot + "touch 320 568\nframes 1\nshow\nframes 30\nshow\n");
		string touched = After(log, "touch");
		// The sound plays within the one frame after the touch, before the menu opens.
		Assert.Contains("sound se_decision", touched.Substring(0, touched.IndexOf("> frames 30")));
		Assert.Contains("MainMenu Task Start.", touched);
		Assert.DoesNotContain("Title/title_logo", After(touched, "frames 30"));
	}

	[Fact]
	public void TheBackKeyAsksToQuitAndEndQuits()
	{
		string log = PlayerScript.Run(Boot + "key Escape\nframes 5\nshow\ntap button_end\nframes 5\nshow\n");
		Assert.Contains("popup3/popup3_button/button_end/button: sprite button_end", After(log, "key Escape"));
		// Once the app quits, no later `show` prints anything.
		Assert.DoesNotContain("--- screen", After(log, "tap button_end"));	// the app has quit: the rest of the script is not run
		Assert.DoesNotContain("MainMenu Task Start.", log);
	}

	[Fact]
	public void GameClosesTheQuitPopupAndTheTitleGoesOn()
	{
		// The touch after the popup closes checks that the title still starts the menu.
		string log = PlayerScript.Run(Boot + "key Escape\nframes 5\ntap button_game\nframes 5\nshow\ntouch 320 568\nframes 30\n");
		string back = After(log, "tap button_game");
		Assert.Contains("sound se_cancel", back);
		Assert.DoesNotContain("popup3/", back.Substring(0, back.IndexOf("> touch")));
		Assert.Contains("Title/title_logo", back);
		Assert.Contains("MainMenu Task Start.", back);
	}

	[Fact]
	public void WhileTheQuitPopupIsUpATouchDoesNotStartAndTheBackKeyClosesIt()
	{
		// The touch lands while the popup is up and must not start anything; the second Escape
		// closes the popup.
		string log = PlayerScript.Run(Boot + "key Escape\nframes 5\ntouch 320 568\nframes 30\nshow\nkey Escape\nframes 5\nshow\n");
		Assert.DoesNotContain("MainMenu Task Start.", log);
		string open = After(log, "touch");
		Assert.Contains("popup3/", open.Substring(0, open.IndexOf("> key")));
		Assert.DoesNotContain("popup3/", After(open, "key Escape"));
		Assert.Contains("Title/title_logo", After(open, "key Escape"));
	}
}
