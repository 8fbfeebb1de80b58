// The main menu played through the player: bonuses on entry, the carousel and screen buttons, options and help, ads.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerScript;

public class MainMenuTests
{
	/// <summary>
	/// Waits for the title, touches the middle of the 640 x 1136 screen, then waits for the menu.
	/// </summary>
	const string ToMenu = "frames 300\ntouch 320 568\nframes 120\n";
	// first boot: the tutorial help, then the first-boot and day-one login bonus popups, each closed
	const string PastFirstBoot = ToMenu + "tap button_help_close\nframes 5\ntap button_ok\nframes 5\ntap button_ok\nframes 5\n";
	const string Menu = "MenuPrefabs/MainMenu/";

	[Fact]
	public void FirstBootOpensTheHelpThenPaysTheBootAndLoginBonuses()
	{
		string[] s = Screens(PlayerScript.Run(ToMenu + "show\ntap button_arrow_r\nframes 40\nshow\ntap button_help_close\nframes 5\nshow\n"
			+ "tap button_ok\nframes 5\nshow\ntap button_ok\nframes 5\nshow\n"));
		Assert.Contains("help/scroll view/page_01", s[0]);
		Assert.DoesNotContain("button_arrow_l/", s[0]);
		// The left arrow appears only after the help moves past its first page.
		Assert.Contains("button_arrow_l/", s[1]);
		Assert.Contains("popup1_button/button_ok", s[2]);
		Assert.DoesNotContain(Menu + "help/", s[2]);
		// Coins read 500 after the first-boot popup and 550 after the login bonus, and closing the
		// last popup adds nothing.
		Assert.Equal(new[] { 500, 550, 550 }, new[] { Coins(s[2]), Coins(s[3]), Coins(s[4]) });
		Assert.DoesNotContain("popup1", s[4]);
	}

	[Fact]
	public void ALaterEntryPaysTheCappedRecoveryAndTheNextDaysLoginBonusOnce()
	{
		string data = Data();
		PlayerScript.Run(PastFirstBoot, data, tz: "Etc/GMT+12");
		// 26 hours later by the phone's clock: 26 recoveries, capped at 200, and day two's login bonus (60)
		string log = PlayerScript.Run(ToMenu + "show\ntap button_ok\nframes 5\nshow\ntap button_ok\nframes 5\nshow\n", data, tz: "Etc/GMT-14");
		Assert.Contains("Check Bonus : Time Recover", log);
		Assert.Contains("Check Bonus : Login Bonus", log);
		string[] s = Screens(log);
		// Adding the 200 recovery to 550 gives 750, and adding day two's 60 gives 810.
		Assert.Equal(new[] { 750, 810, 810 }, new[] { Coins(s[0]), Coins(s[1]), Coins(s[2]) });
		Assert.DoesNotContain("popup1", s[2]);
		// Booting again in the same zone pays nothing more, since no bonus check is logged.
		string again = PlayerScript.Run(ToMenu, data, tz: "Etc/GMT-14");
		Assert.DoesNotContain("Check Bonus", again);
	}

	[Fact]
	public void TheCarouselBringsEachScreenToTheFrontAndItsButtonStartsIt()
	{
		string log = PlayerScript.Run(PastFirstBoot + "show\ntap button_send_right\nframes 30\nshow\ntap button_send_left\nframes 30\n"
			+ "tap button_send_left\nframes 30\nshow\ntap button_collection_large\nframes 60\n");
		string[] s = Screens(log);
		string[] large = { "button_gacha_large", "button_minigame_large", "button_collection_large" };
		// Single requires exactly one large button on each shown screen. The sequence checks the
		// order of the screens: gacha, then minigame, then collection.
		Assert.Equal(large, s.Select(x => large.Single(x.Contains)).ToArray());
		Assert.Contains("Collection Task Start.", log);
	}

	[Fact]
	public void TheSmallGachaButtonStartsTheGacha()
	{
		Assert.Contains("Gacha Task Start.", PlayerScript.Run(PastFirstBoot + "tap button_gacha\nframes 60\n"));
	}

	// the message sheet's push text (the cell after its label), and the times of day of the local notifications the game
	// schedules with it ("[phone] ..." from the phone's notification service)
	static readonly string PushText = Excel("Alnair_Message").GetProperty("cellDatas").EnumerateArray().Select(c => c.GetString())
		.SkipWhile(c => c != Evlelia.GlobalData.PUSH_MESSAGE_LABEL).ElementAt(1);
	static string[] Scheduled(string log) =>
		Regex.Matches(log, @"\[phone\] notification scheduled at \S+ (\S+), every day: ""(.*)""").Select(m => m.Groups[2].Value == PushText ? m.Groups[1].Value : "?").ToArray();

	[Fact]
	public void TheSoundSwitchMutesAndIsSavedThePushSwitchTogglesTheNotificationsAndHelpReturnsToOptions()
	{
		string data = Data();
		string[] daily = { "08:00:00", "12:00:00", "18:00:00", "21:00:00" };
		string log = PlayerScript.Run(PastFirstBoot + "tap button_option\nframes 5\ntap button_sound\nframes 5\ntap button_push\nframes 5\n"
			+ "tap button_help\nframes 5\nshow\ntap button_help_close\nframes 5\nshow\n", data);
		Assert.Equal(daily, Scheduled(log));             // at boot
		Assert.Contains("[phone] notifications cancelled", After(log, "tap button_push"));
		Assert.Empty(Scheduled(After(log, "tap button_push")));   // push off: none, not even on quit
		string[] s = Screens(log);
		Assert.Contains("sound bgm_common (muted)", s[0]);
		Assert.Contains("button_sound/image_off", s[0]);
		Assert.Contains("button_push/image_off", s[0]);
		Assert.Contains("help/scroll view/page_01", s[0]);
		Assert.DoesNotContain(Menu + "help/", s[1]);
		Assert.Contains(Menu + "option/button_close", s[1]);
		// The second boot reuses the data, so the muted sound and push-off choices saved by the
		// first run still hold. Nothing is scheduled until push is tapped back on, and then the
		// four daily times are scheduled again.
		log = PlayerScript.Run("frames 300\nshow\ntouch 320 568\nframes 120\ntap button_option\nframes 5\ntap button_sound\nframes 5\ntap button_push\nframes 5\nshow\n", data);
		Assert.Empty(Scheduled(log.Substring(0, log.IndexOf("> tap button_push"))));
		Assert.Equal(daily, Scheduled(After(log, "tap button_push").Split("> show")[0]));
		s = Screens(log);
		Assert.Contains("sound bgm_common (muted)", s[0]);
		Assert.Contains("sound bgm_common", s[1]);
		Assert.DoesNotContain("(muted)", s[1]);
		Assert.Contains("button_sound/image_on", s[1]);
		Assert.Contains("button_push/image_on", s[1]);
	}

	[Fact]
	public void TheBackKeyReturnsToTheTitleAndTheThirdReturnsInterstitialPaysWhenItCloses()
	{
		string back = "key Escape\nframes 60\ntouch 320 568\nframes 60\n";
		string log = PlayerScript.Run(PastFirstBoot + back + back + back + "show\n");
		// Four title starts: one at boot and one for each of the three backs.
		Assert.Equal(4, Regex.Matches(log, "Title Task Start.").Count);
		Assert.Contains("[ad] interstitial closed", log);
		// The ad's payout is whatever was added to the 550 held after the first-boot bonuses.
		int paid = Coins(Screens(log)[0]) - 550;
		Assert.InRange(paid, 10, 30);
		Assert.Contains("Common/coin_get/number_00_0/", Screens(log)[0]);
	}

	// The video button comes 30 to 60 seconds (the phone's clock) after boot: the finger waits for it on screen.
	[Fact]
	public void TheMovieButtonWhenDueAsksYesOrNo()
	{
		string log = PlayerScript.Run(PastFirstBoot, until: Menu + "mainmenu_movie/button_movie/button", step: "frames 30\nshow", pause: 1000,
			after: "tap button_movie\nframes 5\nshow\ntap button_yes\nframes 5\nshow\nquit\n");
		// The screens before the movie button appeared are dropped. That makes s[1] the yes/no
		// popup and s[2] the screen after tapping yes.
		string[] s = Screens(log).SkipWhile(x => !x.Contains("mainmenu_movie/button_movie")).ToArray();
		Assert.Contains("popup0_button/button_yes", s[1]);
		Assert.Contains("popup0_button/button_no", s[1]);
		Assert.DoesNotContain("popup0", s[2]);
		Assert.DoesNotContain("button_movie/button", s[2]);
		Assert.Contains("DoCallAD_Jili", log);
	}
}
