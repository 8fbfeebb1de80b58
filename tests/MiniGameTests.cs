using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerScript;

// The rock-paper-scissors mini-game as MiniGame.cs plays it, run through the player. The computer's hand is seeded with
// the frame of the tap in the play phase: 16 frames after start/continue it shows paper, 17 frames after it shows rock.
public class MiniGameTests
{
	// boot, first-boot help and bonus popups (500 + login 50 = 550 coins), then the mini-game from the main menu
	const string ToMiniGame = "frames 300\ntouch 320 568\nframes 150\ntap button_help_close\nframes 60\ntap button_ok\nframes 60\ntap button_ok\nframes 60\ntap button_minigame\nframes 90\n";
	/// <summary>
	/// The frames before the tap fix the computer's hand: after 16 it shows paper, so scissors wins
	/// and paper draws; after 17 it shows rock, so scissors loses. The 35 frames after the tap let
	/// the result settle before `show`.
	/// </summary>
	const string Win = "frames 16\ntap button_scissors\nframes 35\n", Draw = "frames 16\ntap button_paper\nframes 35\n", Lose = "frames 17\ntap button_scissors\nframes 35\n";
	const string Continue = "frames 15\ntap button_continue\n";

	[Fact]
	public void PlaysAWinADrawAndALossContinuesAndQuitsPayingTheSheetsWinnings()
	{
		string data = Data();
		// Rounds: win, draw, loss, then a win after continuing from the loss, then a second win
		// that is quit on. The quit pays that step's 40, and `tap button_ok` closes the payout
		// popup.
		string[] s = Screens(PlayerScript.Run(ToMiniGame + "tap button_start\n" + Win + "show\n" + Continue + Draw + "show\n" + Continue + Lose + "show\n"
			+ Continue + Win + "frames 15\nshow\n" + Continue + Win + "frames 15\ntap button_quit\nframes 5\nshow\ntap button_ok\nframes 30\nshow\n", data));
		Assert.Contains("result_win", s[0]);
		Assert.Contains("sound voice_jyanken_win", s[0]);
		Assert.Equal(540, Coins(s[0]));			// bet 10
		Assert.Equal(20, Number(s[0], "minigame_coin_get/number_00_1"));	// GameWinPt[0]
		Assert.Equal(40, Number(s[0], "continue_bonus/number_00_2"));		// the next step, GameWinPt[1]
		Assert.Contains("result_draw", s[1]);
		Assert.Equal(20, Number(s[1], "minigame_coin_get/number_00_1"));
		Assert.Equal(1, Number(s[1], "round_normal/number_00_2"));
		Assert.Equal(40, Number(s[1], "minigame_bonus/coin/number_00_3"));
		Assert.Contains("result_lose", s[2]);
		Assert.Equal(0, Number(s[2], "minigame_coin_get/number_00_1"));
		Assert.Equal(540, Coins(s[2]));
		Assert.Contains("result_win", s[3]);
		// The bet only comes off again after a loss; the win and the draw continued without
		// betting.
		Assert.Equal(530, Coins(s[3]));			// continuing after the loss bets again
		Assert.Contains("popup1_text/get_coin", s[4]);
		Assert.Equal(40, Number(s[4], "popup1_text/number_00_1"));
		Assert.Equal(530, Coins(s[4]));
		Assert.DoesNotContain("MiniGame/", s[5]);
		Assert.Equal(570, Coins(s[5]));
		// A fresh boot on the same save folder still shows 570, so the payout was saved.
		string again = Screens(PlayerScript.Run("frames 300\ntouch 320 568\nframes 150\nshow\n", data))[0];
		Assert.Equal(570, Coins(again));
	}

	[Fact]
	public void FiveWinsInARowEndTheStreakAndPayTheLastStep()
	{
		// Join puts Continue only between the wins: five rounds and four continues.
		string[] s = Screens(PlayerScript.Run(ToMiniGame + "tap button_start\n" + string.Join(Continue, Enumerable.Repeat(Win, 5)) + "frames 15\nshow\ntap button_ok\nframes 30\nshow\n"));
		Assert.Contains("popup1_text/get_coin", s[0]);
		Assert.Equal(320, Number(s[0], "popup1_text/number_00_1"));	// GameWinPt[4]
		Assert.DoesNotContain("button_continue", s[0]);
		// Only the first round's bet of 10 comes off 550; the streak rounds bet nothing more.
		Assert.Equal(540 + 320, Coins(s[1]));
	}

	[Fact]
	public void TheBackButtonAndTheBackKeyReturnToTheMainMenuWithoutABet()
	{
		string log = PlayerScript.Run(ToMiniGame + "tap button_rock\ntap button_back\nframes 30\nshow\ntap button_minigame\nframes 90\nkey Escape\nframes 30\nshow\n");
		Assert.Contains("player: no button button_rock", log);	// no hand before the bet
		// The menu starts once after boot, then again after the back button and after Escape.
		Assert.Equal(3, Regex.Matches(log, "MainMenu Task Start").Count);
		Assert.All(Screens(log), s => { Assert.DoesNotContain("MiniGame/", s); Assert.Equal(550, Coins(s)); });
	}
}
