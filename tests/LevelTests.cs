/*
 * Enters Level1 from the main menu with a fixed seed and optional saved prefs, then plays it by
 * clicks, holds and waits. Each test checks what the GameManager, the on-screen texts and the
 * saved prefs show afterwards. Each test starts its own Player, so which lines pay and when a big
 * win lands are pinned by the seed it passes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;
using Xunit;

/// A level opens, spins, pays its lines, takes bets, auto spins, shows big wins and its pay table.
public class LevelTests
{
	/// <summary>
	/// Looked up on each read because every Player start builds a new scene.
	/// </summary>
	static GameManager Game => GameObject.Find("_GameManager").GetComponent<GameManager>();
	/// <summary>
	/// A saved XP-to-next-level value set far above what the spins in these tests earn.
	/// </summary>
	const string Rich = "int Player_XPToNextLevel 100000000";

	static void EnterLevel1(int seed, params string[] prefs)
	{
		// The seed fixes the reel outcomes; four seconds covers the menu's fade and the scene load
		// after the play click.
		Play.StartWith(new[] { "--seed", seed.ToString() }, prefs);
		Play.Do("click Level1/PlayButton(Clone)", "wait 4");
	}

	[Fact]
	public void LevelOpensWithThePlayerFromTheMenusPrefs()
	{
		EnterLevel1(7);
		Assert.True(Play.Printed("scene: loaded Level1"));
		var gm = Game;
		Assert.Equal(5, gm.bettingLines);
		Assert.Equal(new[] { "anchor", "compass", "parrot", "rum", "ship", "chest" }, gm.slotsPerStrength.Select(s => s.sprite));
		Assert.All(gm.reels, r => Assert.Equal(15, r.slots.Select(s => s.trans).Distinct().Count()));
		Assert.Equal("500.00", Play.Text("TopBar/Cash"));
		Assert.Equal("1", Play.Text("TopBar/Level"));
		Assert.Equal("25", Play.Text("BottomBar/TotalBet"));
		Assert.Equal("PAYING FOR 5 LINES", Play.Text("BottomBar/Lines"));
		Assert.StartsWith("Spins: 0\nWins: 0\nRatio: 0.00%\nBigs: 0 0.00%", Play.Text("_GameGUI/Stats"));
		Assert.Contains(Play.Text("SplashText(Clone)"), gm.characterPopup.randomLines);
		Play.NoExceptions();
	}

	[Fact]
	public void SpinShowsTheReelsResultsAndPaysEveryWinningLine()
	{
		EnterLevel1(5);
		Play.Do("click SpinButton", "wait 2.5");
		var gm = Game;
		foreach (var reel in gm.reels)
			for (int row = 0; row < 3; row++)
				Assert.Equal(-row * 100f, reel.results[row].trans.localPosition.y, 0);
		var paid = gm.paylines.Where(p => p.finalResults.Count > 0 && p.finalResults[0].valid).ToList();
		Assert.NotEmpty(paid);
		foreach (var line in paid)
		{
			// Reads the symbol each reel shows at the row this line names for it, then counts the
			// run from the left of the winning symbol or wilds, which must equal the paid
			// quantity.
			var symbols = Enumerable.Range(0, 5).Select(r => gm.reels[r].results[line.positions[r]]).ToList();
			var run = symbols.TakeWhile(s => s.sprite == line.finalResults[0].slot.sprite || s.slotCategory == SlotCategory.Wild).Count();
			Assert.Equal(line.finalResults[0].quantity, run);
		}
		// All paid lines' multipliers summed, times bet per line and payout ratio; multipliers 2
		// and 3 with a bet per line of 5 and ratio 1 give 25.
		float pay = paid.Sum(p => p.finalResults[0].totalMultiplier) * gm.betPerLine * gm.payoutRatio;
		Assert.Equal(pay, gm.player.lastWin, 3);
		// Cash starts at 500, the 25 bet leaves 475, and the win is added on top.
		Assert.Equal(500 - 25 + pay, PlayerPrefs.GetFloat("Player_Cash"), 3);
		Assert.Equal(500 + pay, PlayerPrefs.GetFloat("Player_AllTimeCash"), 3);	// the win, not the new balance
		Assert.Equal("YOU'VE WON $" + pay.ToString("n2"), Play.Text("MessagePanel/Panel/Text"));
		Play.Do("wait 3");
		// After three seconds the message shows one line's payout, numbered from 1 by its place in
		// the paylines list.
		Assert.StartsWith("LINE " + (gm.paylines.IndexOf(paid[0]) + 1) + " PAID $", Play.Text("MessagePanel/Panel/Text"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level1Games_Won"));
		Assert.True(PlayerPrefs.GetInt("Player_XP") > 0);
		var anchor = gm.slotsConfig.Find(c => c.sprite == "anchor");	// a later result with a higher multiplier takes the line
		gm.paylines[0].finalResults = new List<FinalResult> { new FinalResult { slot = anchor, quantity = 3 }, new FinalResult { slot = anchor, quantity = 4, totalMultiplier = 1 } };
		// StartCoroutine runs the analysis up to its first yield at once, so the reordered results
		// can be read on the next line.
		gm.StartCoroutine(gm.AnalyzeResults());
		Assert.Equal(4, gm.paylines[0].finalResults[0].quantity);
		Play.NoExceptions();
	}

	[Fact]
	public void BetsRiseFallAndFallBackToWhatThePlayerCanAfford()
	{
		// Level 12 with CollectedLevel0 set makes the Level1 button play rather than collect.
		EnterLevel1(5, "int Player_Level 12", "int CollectedLevel0 1", "float Player_Cash 200", Rich);
		Play.Do("click RaiseBet", "click RaiseBet");
		Assert.Equal("40", Play.Text("BottomBar/TotalBet"));
		Play.Do("click LowerBet");
		Assert.Equal("30", Play.Text("BottomBar/TotalBet"));
		Play.Do("click BetMaximum");
		Assert.Equal("max_bet_button_on", Play.Sprite("BetMaximum/Sprite"));
		Play.Do("wait 3");
		Assert.Equal(1, PlayerPrefs.GetInt("Games_Played"));
		Assert.True(Game.player.currentCash < 150);
		Assert.Equal(50, Game.currentBet); // 200 - 150 left when the reels stopped, before the win was paid
		Assert.Equal("50", Play.Text("BottomBar/TotalBet"));
		Play.NoExceptions();
	}

	[Fact]
	public void TooFewCoinsOpenTheOutOfCoinsWindow()
	{
		// Ten cash can't cover the opening 25 bet, so no spin starts and no game is counted.
		EnterLevel1(7, "float Player_Cash 10");
		Play.Do("click SpinButton", "wait 1");
		Assert.True(Play.Find("OutOfCoinsWindow").GetComponent<TweenPosition>().hasPlayed);
		Assert.Equal(0, PlayerPrefs.GetInt("Games_Played"));
		Play.NoExceptions();
	}

	[Fact]
	public void HoldingSpinAutoSpinsUntilATap()
	{
		EnterLevel1(7, Rich, "float Player_Cash 5000");
		Play.Do("hold SpinButton 0.6");
		Assert.True(Game.autoSpin);
		Assert.Equal("autospin_stop", Play.Sprite("AutoSpinMessage"));
		Play.Do("wait 12");
		Assert.True(PlayerPrefs.GetInt("Games_Played") >= 3);
		Play.Do("click SpinButton", "wait 6");
		Assert.False(Game.autoSpin);
		Assert.Equal("autospin_hold", Play.Sprite("AutoSpinMessage"));
		int played = PlayerPrefs.GetInt("Games_Played");
		Play.Do("wait 5");
		Assert.Equal(played, PlayerPrefs.GetInt("Games_Played"));
		Play.NoExceptions();

		EnterLevel1(7, Rich, "float Player_Cash 5000");	// a tap while the reels still roll
		// The tap lands while the reels roll: auto spin ends, the running spin finishes, and the
		// button stays disabled until it stops.
		Play.Do("hold SpinButton 0.6", "wait 1.2", "click SpinButton");
		Assert.True(Game.spinning > 0);
		Assert.False(Play.Find("SpinButton").collider.enabled);
		Play.Do("wait 4");
		Assert.True(Play.Find("SpinButton").collider.enabled);
		Play.NoExceptions();

		EnterLevel1(87, Rich, "float Player_Cash 5000");	// five of a kind on a line before the last in the first auto spin
		Play.Do("hold SpinButton 0.6", "wait 8");
		Assert.Equal(1, PlayerPrefs.GetInt("Player_FiveOfAKind"));
		Assert.False(Game.autoSpin);
		Play.NoExceptions();
	}

	[Fact]
	public void AFixedEpicWinShowsItsBannerAndCounts()
	{
		EnterLevel1(1, "int Player_Level 12", "int CollectedLevel0 1", "float Player_Cash 100000", Rich);
		for (int i = 0; i < 7; i++) Play.Do("click SpinButton", "wait 8");
		Assert.True(Play.Printed("audio: epic_win"));
		Assert.True(Play.Printed("service: upsight ads epic_win"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player_BigWins"));
		Assert.Equal(-50, Game.fixChance);
		Play.NoExceptions();
	}

	[Fact]
	public void PayTableOpensAndClosesAndSeePaylinesDrawsEveryBettingLine()
	{
		EnterLevel1(7);
		Play.Do("click PayTableButton");
		Assert.True(Play.Find("_GameGUI/PayTable").GetComponent<TweenPosition>().hasPlayed);
		Play.Do("click _GameGUI/PayTable");
		Assert.False(Play.Find("_GameGUI/PayTable").GetComponent<TweenPosition>().hasPlayed);
		// One line is drawn per betting line, five here, and all are gone within the next five
		// seconds.
		Play.Do("click SeePaylines", "wait 3.5");
		Assert.Equal(5, VectorLine.Lines.Count);
		Play.Do("wait 5");
		Assert.Empty(VectorLine.Lines);
		Play.NoExceptions();
	}
}
