using System;
using System.IO;
using System.Linq;
using Xunit;
using static PlayerScript;

// The gacha as Gacha.cs plays it, run through the player from the main menu, checked against the data sheet and the save file.
public class GachaTests
{
	const string ToMenu = "frames 300\ntouch 320 568\nframes 150\n";
	const string ToGacha = ToMenu + "tap button_gacha_large\nframes 60\n";
	const string Draw = "tap button_start\nframes 120\n";		// the machine turns (2.5 s) and the card view opens
	const string Close = "tap button_back\nframes 5\n";

	// a card's cells in the data sheet (Neta sheet: No, Picture, Title, Description, -, Rarity, Num)
	static string Card(int id, int col) => Cell((id + 1) * 7 + col);

	// A first boot through the tutorial and the bonus popups, leaving its save in a new folder.
	static string FirstBoot()
	{
		string data = Data();
		PlayerScript.Run(ToMenu + "tap button_help_close\nframes 30\ntap button_ok\nframes 30\ntap button_ok\nframes 30\n", data);
		return data;
	}

	static void AssertCardShown(string screen, int id, bool isNew)
	{
		// The number is padded to three digits, so card 7 reads "No.007".
		Assert.Contains("window_title/text_number: label \"[FFFFFF]No." + Card(id, 0).PadLeft(3, '0') + "[-]\"", screen);
		Assert.Contains("window_title/text_title: label \"[FFFFFF]" + Card(id, 2) + "[-]\"", screen);
		Assert.Contains("window_text/text_contents: label \"[FFFFFF]" + Card(id, 3) + "[-]\"", screen);
		Assert.Contains("icon_grade/grade_" + Card(id, 5) + ": sprite icon_grade_" + Card(id, 5), screen);
		Assert.Contains("colection_contents/image_001: texture " + Card(id, 1), screen);
		Assert.Equal(isNew, screen.Contains("collection_card/collection_new"));
	}

	[Fact]
	public void DrawsANewCardThenItsDuplicateRunsOutOfCoinsAndTakesTheVideo()
	{
		int need = Value("GachaNeedPt"), dup = Value("DuplicationPt"), movie = Value("MoviePt");
		string data = FirstBoot();
		var save = new SaveFile(data);
		// First throws when no card appears twice in the box, so this test needs a box holding at
		// least one duplicate.
		int card = Enumerable.Range(0, save.BoxLength).Select(save.Box).GroupBy(c => c).First(g => g.Count() > 1).Key;
		// Find searches from its second argument, so the second search starts past slot 0 and
		// finds the other copy, not the one just swapped in.
		save.SwapBox(0, save.Find(card, 0));	// the box's next two are the same card
		save.SwapBox(1, save.Find(card, 1));
		// Two draws leave dup, and the duplicate pays another dup. The third start fails for lack
		// of coins only while 2 * dup is below need.
		save.Coins = 2 * need + dup;
		save.Write();

		// the video is offered once it has loaded, a wait the game measures on the wall clock
		string log = PlayerScript.Run(ToGacha + "tap button_start\nframes 30\nshow\nframes 90\nshow\n" + Close + Draw + "show\n" + Close + "show\ntap button_start\nframes 30\nshow\ntap button_ok\nframes 10\nshow\ntap button_back\nframes 30\n",
			data, until: "[ad] rewarded video loaded",
			after: "tap button_gacha_large\nframes 60\ntap button_start\nframes 30\ntap button_ok\nframes 10\nshow\ntap button_yes\nframes 30\nshow\n");

		string turning = After(log, "show");
		Assert.Contains("gacha_machine/capsule_" + Card(card, 5), Screen(turning));	// the machine plays the card's rarity
		string first = After(turning, "show", 1);
		AssertCardShown(Screen(first), card, true);
		Assert.Equal(need + dup, Coins(Screen(first)));
		string second = After(first, "show", 1);
		AssertCardShown(Screen(second), card, false);
		Assert.Equal(dup, Coins(Screen(second)));
		Assert.Equal(2 * dup, Coins(Screen(After(second, "show", 1))));	// the duplicate paid when the view closed
		string broke = After(second, "tap button_start");
		Assert.Contains("popup1_text/not_enough", Screen(broke));
		Assert.Contains("gacha_button/button_start", Screen(After(broke, "tap button_ok")));	// no video yet: back to the gacha
		string offer = After(broke, "tap button_gacha_large");
		Assert.Contains("popup0_button/button_yes", Screen(offer));
		Assert.Contains("[ad] rewarded video shown", offer);
		Assert.Equal(2 * dup + movie, Coins(Screen(After(offer, "tap button_yes"))));

		save = new SaveFile(data);
		Assert.Equal(2 * dup + movie, save.Coins);
		// The two draws moved the box index from 0 to 2.
		Assert.Equal(2, save.Index);
		Assert.Equal(2, save.State(card));	// owned and seen again (READ)
		Assert.Equal(2, save.Count(card));
	}

	[Fact]
	public void TheLastCardOfTheBoxPlaysTheCompletionAndTheBoxIsReshuffled()
	{
		int need = Value("GachaNeedPt");
		string data = FirstBoot();
		var save = new SaveFile(data);
		int[] box = Enumerable.Range(0, save.BoxLength).Select(save.Box).ToArray();
		// Two draws from here end the box, and the third is the first of the next shuffle.
		save.Index = save.BoxLength - 2;
		// Three draws at need each leave exactly 0 coins, as the save check below expects.
		save.Coins = 3 * need;
		save.Write();

		string log = PlayerScript.Run(ToGacha + Draw + Close + "tap button_start\nframes 30\nshow\nframes 150\nshow\n" + Close + Draw + "key Escape\nframes 5\nkey Escape\nframes 30\n", data);
		// The first "frames 30" of the script follows the second start, which is the draw of the
		// box's last card.
		string last = After(log, "frames 30\n");
		Assert.Contains("gacha_effect_last: sprite gacha_effect_last", Screen(last));
		Assert.Contains("gacha_machine/capsule_6", Screen(last));
		Assert.Contains("sound Jingle_complete", Screen(last));
		Assert.DoesNotContain("sound bgm_common", Screen(last));
		Assert.DoesNotContain("[phone] notification scheduled", last);	// the book is complete: no push alerts, not even on quit
		AssertCardShown(Screen(After(last, "frames 150")), box[box.Length - 1], true);
		Assert.Contains("CardBoxCurrentIndex/CardBoxArray::1/" + box.Length, log);	// the next draw is the first of a new shuffle
		string back = After(log, "key Escape");		// the back key closes the card, then the gacha
		// Between the first and second back key the main menu must not start yet.
		Assert.DoesNotContain("MainMenu Task Start.", back.Substring(0, back.IndexOf("> key Escape", 1)));
		Assert.Contains("MainMenu Task Start.", After(back, "key Escape", 1));

		save = new SaveFile(data);
		Assert.True(save.Completed);
		Assert.Equal(1, save.Index);
		Assert.Equal(0, save.Coins);
		Assert.Equal(1, save.State(box[box.Length - 1]));
		Assert.Equal(box.OrderBy(x => x), Enumerable.Range(0, save.BoxLength).Select(save.Box).OrderBy(x => x));
		Assert.Equal(box[box.Length - 1], save.Box(save.BoxLength - 1));	// the shuffle keeps the last card last
	}

	[Fact]
	public void ASaveWithALongerBoxThanTheGamesLoadsAndTheBoxIsDealtAfresh()
	{
		string data = FirstBoot();
		var save = new SaveFile(data);
		int length = save.BoxLength;
		save.GrowBox(3);
		save.Index = 5;
		save.Coins = 1234;
		save.Write();

		string log = PlayerScript.Run(ToMenu + "show\n", data);
		Assert.Contains("CardBoxSize conflict", log);
		save = new SaveFile(data);
		Assert.Equal((length, 0, 1234), (save.BoxLength, save.Index, save.Coins));
	}

	// The save file as GameData.Save lays it out (coins at 48, CardCompleted at 56, the box index at 66, then the box,
	// the card states and the get counts, each after its length), decoded, patched and written back with its checksum.
	sealed class SaveFile
	{
		readonly string f_path;
		readonly byte[] f_b;
		public SaveFile(string data)
		{
			f_path = Directory.GetFiles(Path.Combine(data, "Documents")).Single();
			// Reading undoes Write: XOR with 0xAA, then an 8-bit rotate left by 5, which reverses
			// Write's rotate left by 3 before its XOR.
			f_b = File.ReadAllBytes(f_path).Select(x => (byte)((x ^ 0xAA) << 5 | (x ^ 0xAA) >> 3)).ToArray();
		}
		int I(int at) => BitConverter.ToInt32(f_b, at);
		void W(int at, int v) => BitConverter.TryWriteBytes(f_b.AsSpan(at, 4), v);
		public int Coins { get => I(48); set => W(48, value); }
		public bool Completed => f_b[56] != 0;
		public int Index { get => I(66); set => W(66, value); }
		public int BoxLength => I(70);
		public int Box(int i) => I(74 + 4 * i);
		/// <summary>
		/// The box length sits at 70 and the box starts at 74, so the state array's length follows
		/// the box's last int. With a box of 10 that length is at 114 and the states start at 118.
		/// </summary>
		int States => 74 + 4 * BoxLength + 4;
		public int State(int card) => f_b[States + card];
		/// <summary>
		/// The states are one byte each. After them come the count array's length and then its
		/// ints, found from the state length stored at States - 4.
		/// </summary>
		public int Count(int card) => I(States + I(States - 4) + 4 + 4 * card);
		public int Find(int card, int from) => Enumerable.Range(from, BoxLength - from).First(i => Box(i) == card);
		public void SwapBox(int i, int j) { int t = Box(i); W(74 + 4 * i, Box(j)); W(74 + 4 * j, t); }
		// n more cards at the end of the box, the rest moved up behind them
		public void GrowBox(int n) { int at = States - 4; Array.Copy(f_b, at, f_b, at + 4 * n, f_b.Length - 4 - at - 4 * n); W(70, BoxLength + n); }
		public void Write()
		{
			// Every byte except the checksum's own four counts, each as its value mod 100, so
			// Write must come after all patches.
			int sum = f_b.Take(f_b.Length - 4).Sum(x => x % 100);
			W(f_b.Length - 4, Evlelia.CryptSimple.EncryptInt(sum, sum, 5));
			File.WriteAllBytes(f_path, f_b.Select(x => (byte)((x << 3 | x >> 5) ^ 0xAA)).ToArray());
		}
	}
}
