// The collection book (issue 10) through the player: the book after drawing cards, and a complete book's seal.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Evlelia;
using Xunit;
using static PlayerScript;

[Collection("engine")]  // the complete book's save is written in-process (GameData, persistentDataPath)
public class CollectionTests
{
	// title → main menu, its first-boot help and bonus pop-ups closed
	const string ToMenu = "frames 150\ntouch 320 568\nframes 60\ntap button_help_close\nframes 20\ntap button_ok\nframes 20\ntap button_ok\nframes 20\ntap button_ok\nframes 20\n";
	// main menu (gacha in front) → the book
	const string ToBook = "tap button_send_left\nframes 40\ntap button_collection_large\nframes 60\n";

	// the screens `show` printed, each as its lines
	static List<string[]> Screens(string log) => PlayerScript.Screens(log).Select(s => s.Split('\n')).ToList();
	/// <summary>
	/// This gives the first white "No.n" number label on a screen, or null when the screen has
	/// none.
	/// </summary>
	static string CardNumber(string[] screen) => screen.Select(l => Regex.Match(l, @"text_number: label ""\[FFFFFF\](No\.\d+)").Groups[1].Value).FirstOrDefault(s => s != "");
	// the cards a page of the book shows: number label and thumbnail, per card number
	static Dictionary<int, string> Cards(string[] screen) => screen
		.Select(l => Regex.Match(l, @"/(page_\d+)_all/.*/button_id_(\d+)/button/sprite_normal: sprite id_ thumbnail_(\d+)")).Where(m => m.Success)
		.ToDictionary(m => int.Parse(m.Groups[3].Value), m => m.Groups[1].Value + "/" + m.Groups[2].Value);

	[Fact]
	public void AfterDrawingTheBookShowsTheOwnedCardsTurnsPagesAndStepsThroughThem()
	{
		string data = Data();
		// Each draw starts, shows the result, goes back, and closes the confirming pop-up.
		string draws = string.Concat(Enumerable.Repeat("tap button_start\nframes 100\nshow\ntap button_back\nframes 30\ntap button_ok\nframes 20\n", 3));
		string drawn = PlayerScript.Run(ToMenu + "tap button_gacha_large\nframes 40\n" + draws + "tap button_back\nframes 20\nquit\n", data);
		// Substring(3) strips "No."; Distinct is needed because a draw can repeat a card.
		var owned = Screens(drawn).Select(CardNumber).Where(n => n != null).Select(n => int.Parse(n.Substring(3))).Distinct().OrderBy(n => n).ToList();
		// At least two distinct cards are needed so stepping really moves between cards.
		Assert.True(owned.Count >= 2, drawn);

		// the page of the first owned card, its card opened, then the card view's right arrow through all owned ones and round
		int first = owned[0], page = (first - 1) / 9;
		// The book holds 9 cards a page, so card 14 is on page index 1, slot 5 (button_id_005).
		// Each right arrow turns one page.
		string turn = string.Concat(Enumerable.Repeat("tap button_arrow_r\nframes 45\n", page));
		// Stepping owned.Count times wraps round to the first card again.
		string step = string.Concat(Enumerable.Repeat("tap button_arrow_r\nframes 10\nshow\n", owned.Count));
		string log = PlayerScript.Run(ToMenu + ToBook + "show\n" + turn + "show\n" + $"tap button_id_{(first - 1) % 9 + 1:000}\nframes 10\nshow\n" + step
			+ "tap button_arrow_l\nframes 10\nshow\ntap button_back\nframes 10\ntap button_switch_03\nframes 60\nshow\ntap button_switch_00\nframes 60\nshow\nkey Escape\nframes 30\n", data);
		// Screen order: 0 is the book, 1 the turned page, 2 the opened card, then owned.Count
		// steps, the left arrow, tab 03 and tab 00.
		var screens = Screens(log);
		Assert.Contains("Collection Task Start.", log);
		Assert.Contains(screens[0], l => l.EndsWith("sound bgm_collection"));

		// owned cards show thumbnail and number on their page; the others stay blank
		var shown = Cards(screens[1]);
		Assert.Equal($"page_{page + 1:00}/{(first - 1) % 9 + 1:000}", shown[first]);
		Assert.Contains(screens[1], l => l.EndsWith($"button_id_{(first - 1) % 9 + 1:000}/label_number: label \"No.{first:000}\""));
		Assert.All(shown.Keys, n => Assert.Contains(n, owned));

		// the card view: the opened card, then each owned card in turn, back to the first; the left arrow goes back one
		Assert.Equal($"No.{first:000}", CardNumber(screens[2]));
		Assert.Contains(screens[2], l => l.EndsWith($"texture picture_{first:000}"));
		Assert.Equal(owned.Skip(1).Append(first).Select(n => $"No.{n:000}"), screens.Skip(3).Take(owned.Count).Select(CardNumber));
		// The left arrow from the first card goes back to the last owned one.
		Assert.Equal($"No.{owned[owned.Count - 1]:000}", CardNumber(screens[3 + owned.Count]));

		// the tabs jump to the last page and back to the first; the back key returns to the main menu
		Assert.Contains(screens[4 + owned.Count], l => l.EndsWith("grid/page_10: sprite collection_page"));
		Assert.DoesNotContain(screens[4 + owned.Count], l => l.Contains("collection_card"));
		Assert.Contains(screens[5 + owned.Count], l => l.EndsWith("grid/page_01: sprite collection_page"));
		// Only the part after the last Escape is searched, so an earlier menu start does not
		// count.
		Assert.Contains("MainMenu Task Start.", log.Substring(log.LastIndexOf("> key Escape")));
	}

	[Fact]
	public void ACompleteBookPlaysTheSealTheSwitchesAndASwipeTurnPagesAndBackReturnsToTheMenu()
	{
		// persistentDataPath is process-wide, so it is pointed at the run's data only while
		// saving, then restored.
		string data = Data(), kept = UnityEngine.Application.persistentDataPath;
		UnityEngine.Application.persistentDataPath = Path.Combine(data, "files");
		Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
		var g = GameData.CreateInstance();
		g.Setup();
		g.Init();
		g.BootCount = 1;
		g.CardCompleted = true;
		// Every card is marked owned, so the book is complete.
		for (int i = 0; i < GlobalData.COLLECTION_MAX; ++i) g.CardStateArray[i] = (byte)GameData.ObtainStatus.got_notSeen;
		g.Save();
		// The singleton is dropped and its object destroyed so this GameData does not outlive the
		// test.
		GameData.DestroyInstance();
		UnityEngine.Object.DestroyImmediate(g.gameObject);
		UnityEngine.Application.persistentDataPath = kept;

		string log = PlayerScript.Run(ToMenu + ToBook + "show\ntap button_switch_02\nframes 60\nshow\nswipe page_07 -400 0\nframes 60\nshow\ntap button_back\nframes 30\n", data);
		var screens = Screens(log);
		Assert.DoesNotContain("[phone] notification scheduled", log);	// no push alerts once the book is complete
		Assert.Contains(screens[0], l => l.EndsWith("collection_seal/image_seal: sprite image_seal"));
		// 18 cards is pages 1 and 2, at 9 a page.
		Assert.Equal(Enumerable.Range(1, 18), Cards(screens[0]).Keys.OrderBy(n => n));
		// Page 6 starts at 5 × 9 + 1 = 46, so 46..72 covers pages 6 to 8.
		Assert.Equal(Enumerable.Range(46, 27), Cards(screens[1]).Keys.OrderBy(n => n));  // tab 2: page 7 in the middle
		Assert.Equal(Enumerable.Range(55, 27), Cards(screens[2]).Keys.OrderBy(n => n));  // a swipe to the left: page 8
		Assert.Contains("MainMenu Task Start.", log.Substring(log.LastIndexOf("> tap button_back")));
	}
}
