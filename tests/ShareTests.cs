// Sharing a card (issue 11) from the gacha's card view through the player: the phone stand-in logs each dialog and what
// goes to which app ("[phone] ...").
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerScript;

public class ShareTests
{
	// first boot → main menu (help and bonus pop-ups closed) → gacha → one draw: the card view is open
	const string ToCard = "frames 150\ntouch 320 568\nframes 60\ntap button_help_close\nframes 20\ntap button_ok\nframes 20\ntap button_ok\nframes 20\n"
		+ "tap button_gacha_large\nframes 40\ntap button_start\nframes 100\nshow\n";
	/// <summary>
	/// Three of the buttons post this text after the picture, and button_twitter posts it after the
	/// card's title.
	/// </summary>
	const string Text = "#扭扭童年收集册# https://share.example/app";

	/// <summary>
	/// The start of the phone's share line for an app, up to the "(" before the byte count; the
	/// picture is image.png under the save folder's files.
	/// </summary>
	static string Shared(string app, string data) => "[phone] share to " + app + ": picture " + Path.Combine(data, "files", "image.png") + " (";
	/// <summary>
	/// The first log line beginning with start; First throws if there is none.
	/// </summary>
	static string Line(string log, string start) => log.Split('\n').First(l => l.StartsWith(start));

	[Fact]
	public void EachButtonPostsThePictureAndTextToItsAppAndTheCardViewWorksAfter()
	{
		string data = Data();
		string log = PlayerScript.Run(ToCard + "tap button_twitter\nframes 5\ntap Allow\nframes 70\nshow\n"
			+ "tap button_facebook\nframes 15\ntap button_line\nframes 15\ntap button_weibo\nframes 15\ntap button_wechat\nframes 15\n"
			+ "tap button_twitter\nframes 15\nshow\ntap button_back\nframes 10\nshow\n", data);
		// The card's title, read from its label between the colour tags.
		string card = Regex.Match(log, @"text_title: label ""\[FFFFFF\](.*?)\[-\]""").Groups[1].Value;
		Assert.EndsWith(" bytes), text \"" + card + " " + Text + "\"", Line(log, Shared("com.twitter.android", data)));
		// button_facebook posts a store link instead of the shared text.
		Assert.EndsWith(" bytes), text \"https://play.google.com/store/apps/details?id=com.example.collectionbook\"", Line(log, Shared("com.facebook.katana", data)));
		foreach (string app in new[] { "jp.naver.line.android", "com.sina.weibo", "com.tencent.mm" })
			Assert.EndsWith(" bytes), text \"" + Text + "\"", Line(log, Shared(app, data)));
		Assert.True(new FileInfo(Path.Combine(data, "files", "image.png")).Length > 0);
		// the post pays its coins once a day
		string open = Screen(log), shared = Screen(After(log, "tap Allow")), again = Screen(After(log, "tap button_wechat"));
		Assert.Equal(Coins(open) + Value("TwitterPostPt"), Coins(shared));
		// The second button_twitter post pays nothing more, yet the count below shows it was still
		// sent.
		Assert.Equal(Coins(shared), Coins(again));
		Assert.Equal(2, Regex.Matches(log, Regex.Escape(Shared("com.twitter.android", data))).Count);
		// button_back closes the card view and leaves the gacha's start screen.
		Assert.Contains("Gacha/gacha_button/button_start", Screen(After(log, "tap button_back")));
		Assert.DoesNotContain("collection_card", Screen(After(log, "tap button_back")));
	}

	[Fact]
	public void WithoutTheAppTheNoAppDialogEndsTheShare()
	{
		string data = Data();
		Directory.CreateDirectory(data);
		// The player takes packages.list in the save folder as the installed apps, so only
		// button_line's app is there.
		File.WriteAllLines(Path.Combine(data, "packages.list"), new[] { "jp.naver.line.android" });
		string log = PlayerScript.Run(ToCard + "tap button_twitter\nframes 5\ntap OK\nframes 5\ntap button_line\nframes 5\ntap Allow\nframes 15\n", data);
		string twitter = After(log, "tap button_twitter");
		Assert.Contains("[phone] dialog \"没有安装相应的软件，无法投稿分享。\" [OK]", twitter.Substring(0, twitter.IndexOf("> tap OK")));
		// The missing app is found before any storage permission is asked for.
		Assert.DoesNotContain("WRITE_EXTERNAL_STORAGE", twitter.Substring(0, twitter.IndexOf("> tap button_line")));
		Assert.DoesNotContain("com.twitter.android", log);
		Assert.Contains(Shared("jp.naver.line.android", data), After(log, "tap Allow"));
	}

	[Fact]
	public void ARefusedPermissionShowsItsDialogAndPostsNothing()
	{
		string data = Data();
		string log = PlayerScript.Run(ToCard + "tap button_twitter\nframes 5\ntap Deny\nframes 5\ntap OK\nframes 5\nshow\ntap button_back\nframes 10\nshow\n", data);
		// Deny brings the permission dialog, and no share, no picture and no coins follow.
		Assert.Contains("[phone] dialog \"将游戏画面分享至SNS的功能需要您开启相应的权限。您没有开启此项权限，暂时无法使用此功能。\" [OK]", After(log, "tap Deny"));
		Assert.DoesNotContain("[phone] share to", log);
		Assert.False(File.Exists(Path.Combine(data, "files", "image.png")));
		Assert.Equal(Coins(Screen(log)), Coins(Screen(After(log, "tap OK"))));
		Assert.Contains("Gacha/gacha_button/button_start", Screen(After(log, "tap button_back")));
	}
}
