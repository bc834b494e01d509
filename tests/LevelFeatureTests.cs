/*
 * Plays the level scenes through the host's typed commands and checks the game's state after each
 * step. Each test starts a fresh player with a fixed seed, sometimes offline, plus prefs lines of
 * the form "int KEY VALUE", so the random outcomes repeat. Play.Do sends commands in order, and
 * its waits give the game simulated seconds. Assertions then read GameManager fields, prefs,
 * printed lines and on-screen text, and every test ends with Play.NoExceptions.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;
using Debug = UnityEngine.Debug;

/// Free spins, experience, fixed results, simulation, going home, the gizmo, iTween spins and the panels, through the level scenes and the player's clicks.
/// Seed 22 (offline): Level1's first spin stops with three scatters (10 free spins); three more come during them.
/// Seed 30: three losses, then ResultsManager fixes a big win. Seed 4: the first spin wins, the second loses.
/// Seeds 3 and 7: any; XP and levels come from the prefs the test starts with.
public class LevelFeatureTests
{
	/// <summary>
	/// The manager is looked up on each use, so it is the current scene's one and exists only once
	/// Level1 has loaded.
	/// </summary>
	static GameManager Game => GameObject.Find("_GameManager").GetComponent<GameManager>();

	/// <summary>
	/// The PlayButton clone sits on the Level1 card of the main menu; the 4 seconds let the level
	/// scene load and settle.
	/// </summary>
	static GameManager EnterLevel1(int seed, params string[] prefs)
	{
		Play.StartWith(new[] { "--seed", seed.ToString(), "--offline" }, prefs);
		Play.Do("click Level1/PlayButton(Clone)", "wait 4");
		return Game;
	}

	[Fact]
	public void ScattersGiveFreeSpinsWithWildBonusesPausedAndResumedByAMessageThenPaidAtTheEnd()
	{
		var gm = EnterLevel1(22);
		Play.Do("click SpinButton", "wait 8");
		Assert.Equal(10, gm.player.freeSpins);	// the scatter's (3, 10) pair
		Assert.Equal("FreeSpins", Play.Find("SpinButton").GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);
		float cash = gm.player.currentCash;
		// Pause is clicked half a second into the second free spin, so one of the 10 is used and
		// the counter shows 9.
		Play.Do("click SpinButton", "wait 0.5", "click Pause", "wait 5");
		// During free spins, every reel but the first carries exactly two wilds shown with the
		// wild sprite.
		Assert.All(gm.reels.Skip(1), r => Assert.Equal(2, r.slots.Count(s => s.slotCategory == SlotCategory.Wild && s.instance.spriteName == "wild")));
		var anchors = gm.reels[0].slots.Where(s => s.instance.spriteName == "anchor").ToList();	// reel 1's bonus became the first normal symbol
		Assert.Equal(4, anchors.Count);
		Assert.All(anchors, s => Assert.Equal(gm.slotsConfig.Find(c => c.sprite == "anchor").multipliers, s.multipliers));
		Assert.Equal("9", Play.Text("FreeSpinsCounter/Count"));
		Assert.True(gm.freeSpinsPaused);
		Assert.False(Play.Find("SpinButton").GetComponent<SpinButton>().gearsVisible);
		// The paid spin plus the first free spin.
		Assert.Equal(2, PlayerPrefs.GetInt("Games_Played"));
		// Closing the message resumes the free spins, and 100 seconds let every one of them play
		// out.
		Play.Do("click BuyCoins", "click Message(Clone)", "wait 100");
		// One paid spin, the 10 free ones, and the award added for each retrigger.
		Assert.Equal(1 + 10 + gm.level.freeSpinsAward, PlayerPrefs.GetInt("Games_Played"));
		Assert.Equal("YOUR FREE SPINS ARE OVER", Play.Text("Message(Clone)/Title"));
		float won = gm.player.currentCash - cash;
		Assert.True(won > 0);
		Assert.Equal(won, gm.player.lastWin, 2);
		// The format is n2 under 100, so 42.5 shows as 42.50; from 100 up it is n0.
		Assert.Equal("You got " + won.ToString(won < 100 ? "n2" : "n0") + " free coins!", Play.Text("Message(Clone)/Text"));
		Assert.All(gm.reels, r => Assert.Contains(r.slots, s => s.slotCategory == SlotCategory.Bonus && s.instance.spriteName == "bonus"));
		// After the free spins end, the spin button's up handler is back to auto spin.
		Assert.Equal("UpAutoSpin", Play.Find("SpinButton").GetComponent<tk2dUIItem>().SendMessageOnUpMethodName);
		Play.NoExceptions();
	}

	[Fact]
	public void ExperienceFillsTheBarAndALevelUpRaisesTheMaxBetAndWaitsForItsMessage()
	{
		var gm = EnterLevel1(3, "int Player_Level 4", "int Player_XP 2080", "int Player_XPToNextLevel 2100");
		Play.Do("click SpinButton", "wait 0.5");
		Assert.InRange(gm.gameGUI.experienceBar.Value, 2081 / 2100f, 1f);	// 25 x XPMultiplier 2 at level 4
		Play.Do("wait 6");
		Assert.True(Play.Printed("ad: interstitial"));
		// 2080 + 50 = 2130 passes 2100, leaving 30 XP toward level 5's 4800.
		Assert.Equal(("5", 4800, 30), (Play.Text("TopBar/Level"), gm.player.XPToNextLevel, gm.player.currentXP));
		// 30 / 4800 = 0.00625.
		Assert.Equal(30 / 4800f, gm.gameGUI.experienceBar.Value, 5);
		Assert.Equal("YOUR MAX BET HAS BEEN INCREASED", Play.Text("Message(Clone)/Title"));
		Assert.Equal("You can now bet up to 40 coins.", Play.Text("Message(Clone)/Text"));
		// The spin button stays off while the level-up message waits.
		Assert.False(Play.Find("SpinButton").collider.enabled);
		// Escape closes the message, and the spin button's collider comes back on.
		Play.Do("key Escape", "wait 1");
		Assert.Null(Play.Find("Message(Clone)"));
		Assert.True(Play.Find("SpinButton").collider.enabled);
		Play.NoExceptions();
	}

	[Fact]
	public void ALevelUpCountedAfterTheWinCheckIsNotLostAndLevelTenCapturesAnOutlaw()
	{
		var gm = EnterLevel1(3, "int Player_Level 9", "int Player_XP 70790", "int Player_XPToNextLevel 70800");
		Play.Do("click SpinButton", "wait 5", "click SpinButton", "wait 6");	// 75 XP a spin take longer to count than the reels to stop
		// 70790 + 75 = 70865 already passes 70800 on the first spin, so level 10 must be stored.
		Assert.Equal(10, PlayerPrefs.GetInt("Player_Level"));
		Assert.Equal("CONGRATULATIONS! You've captured John Reese.", Play.Text("Message(Clone)/Title"));
		Play.NoExceptions();
	}

	[Fact]
	public void LossesRaiseTheFixChanceUntilAFixPutsTheWishedBigWinOnAPayline()
	{
		var gm = EnterLevel1(30);
		for (int loss = 1; loss <= 3; loss++)
		{
			Play.Do("click SpinButton", "wait 8");
			// Each loss adds 2, giving 2, 4 and 6.
			Assert.Equal(2 * loss, gm.fixChance);
		}
		Play.Do("click SpinButton", "wait 8");
		Assert.True(Play.Printed("Fixando uma BigWin"));
		var wish = gm.GetComponent<ResultsManager>().wish;
		Assert.Equal(("rum", 4), (wish.slotSprite, wish.amount));	// the stronger of the middle-strength symbols, four reels
		// Some payline holds the wished sprite on each of the first wish.amount reels, here reels
		// 0 to 3.
		Assert.Contains(gm.paylines, p => Enumerable.Range(0, wish.amount).All(r => gm.reels[r].results[p.positions[r]].sprite == wish.slotSprite));
		Assert.True(gm.player.lastWin >= 60 * gm.betPerLine * gm.payoutRatio);
		Play.NoExceptions();
	}

	[Fact]
	public void SimulateRunsTenThousandSpinsIntoTheStatsInReasonableTime()
	{
		EnterLevel1(3);
		var clock = Stopwatch.StartNew();
		Play.Do("click Simulate");
		Assert.StartsWith("Spins: 1\nWins: ", Play.Text("_GameGUI/Stats"));	// the ratios of the spins simulated so far
		Assert.DoesNotContain("NaN", Play.Text("_GameGUI/Stats"));
		// 201 simulated seconds, while the stopwatch bounds the real time.
		Play.Do("wait 201");
		Assert.InRange(clock.Elapsed.TotalSeconds, 0, 60);
		var stats = Play.Text("_GameGUI/Stats").Split('\n');
		Assert.Equal("Spins: 10001", stats[0]);
		Assert.InRange(int.Parse(stats[4].Split(' ')[1]), 50, 500);	// every simulated spin counts its bonus lines, not only the first
		Play.NoExceptions();
	}

	[Fact]
	public void ACharacterLineShowsAndHomeGoesBackToTheMainMenu()
	{
		var gm = EnterLevel1(7);
		gm.StartCoroutine(gm.WinConditionTrigger(gm.characterPopup.epicLines));	// nothing in the game calls it
		Play.Do("wait 0.1");
		Assert.Equal(gm.characterPopup.epicLines[0], Play.Text("SplashText(Clone)"));
		Play.Do("click Home", "wait 0.1");
		// MainMenu is loaded once at start and once after Home.
		Assert.Equal(2, Debug.Lines.Count(l => l == "scene: loaded MainMenu"));
		Assert.NotNull(Play.Find("_MainMenu"));
		Play.NoExceptions();
	}

	[Fact]
	public void TheReelGizmoDrawsTheGridFromTheGraphicsConfig()
	{
		EnterLevel1(7);
		Play.Do("gizmos");
		// One top line plus three lines for each of three rows, giving 10.
		Assert.Equal(1 + 3 * 3, Gizmos.Lines.Count);
		Assert.Equal((new Vector3(-300, 150, 0), new Vector3(340, 150, 0)), (Gizmos.Lines[0].from, Gizmos.Lines[0].to));
		Assert.Equal(new float[] { 45, -60, -165 }, new[] { 1, 4, 7 }.Select(i => Gizmos.Lines[i].from.y));
		Play.NoExceptions();
	}

	[Fact]
	public void ITweenDrivenSpinsAndTheReelHelpersWhichNothingCalls()
	{
		Play.Start();
		var machine = Play.Find("SlotMachine").GetComponent<SlotMachine>();
		var menuReel = machine.reels[0];
		(menuReel.rolls, menuReel.startPositionY, machine.spinning) = (12, menuReel.transform.position.y, 1);
		machine.AnimateSpin(menuReel);
		Play.Do("wait 0.8");
		Assert.True(menuReel.transform.localPosition.y < -100);
		Play.Do("wait 1.5");	// iTween's oncomplete runs StopSpin
		// StopSpin sets spinning back to 0 and returns the reel to local y 0.
		Assert.Equal((0, 0f), (machine.spinning, menuReel.transform.localPosition.y));
		Play.Do("click Level1/PlayButton(Clone)", "wait 4");
		var gm = Game;
		var reel = gm.reels[0];
		(reel.rolls, reel.startPositionY, gm.spinning) = (20, reel.transform.position.y, 1);
		gm.AnimateSpin(reel);
		Play.Do("wait 2.5");	// SpinUpdate collects the slots that passed, StopSpin takes three of them
		Assert.NotEmpty(reel.results);
		Assert.Equal((0, 3, 0f), (gm.spinning, gm.globalResults.Count, reel.transform.localPosition.y));
		var reel2 = gm.reels[1];
		var anchor = gm.slotsConfig.Find(c => c.sprite == "anchor");
		// SearchFor with 3 in {1, 3} gives true, and with 2 it gives false.
		Assert.True(gm.SearchFor(3, new List<int> { 1, 3 }) && !gm.SearchFor(2, new List<int> { 1, 3 }));
		Assert.True(gm.IsTheSameSlot(anchor, anchor) && !gm.IsTheSameSlot(gm.slotsConfig.Find(c => c.sprite == "wild"), gm.slotsConfig.Find(c => c.sprite == "wild")));
		reel2.UpdateSlot(reel2.slots[0]);
		// The stub stores an int sprite id as its number text, so the name equals slotId.
		Assert.Equal(reel2.slots[0].slotId.ToString(), reel2.slots[0].instance.spriteName);
		var old = reel2.slots[0].trans.gameObject;
		// Two anchors replace the reel's setup before it is refilled and its slots are rebuilt.
		reel2.reelSetup = new List<SlotSetup> { new SlotSetup { slot = anchor, quantity = 2 } };
		reel2.FillReel();
		reel2.StartCoroutine(reel2.InstantiateSlots());
		Play.Do("wait 5.1");
		// Unity's bool test is false for the destroyed old slot.
		Assert.False(old);
		Assert.Equal(2, reel2.slots.Count(s => s.sprite == "anchor" && s.trans && s.trans.name == "Slot(Clone)"));
		Assert.NotSame(reel2.slots[0].trans, reel2.slots[1].trans);	// each copy keeps its own slot
		gm.ResetReel(reel2);
		Assert.Empty(reel2.slots);
		Play.NoExceptions();
	}

	[Fact]
	public void MessagePanelSlidesInForAWinAndOutAtTheNextSpinGearsTurnModalsOpenCardsTurn()
	{
		// The huge XP target keeps a level-up message from covering the panels.
		Play.StartWith(new[] { "--seed", "4" }, "int Player_XPToNextLevel 100000000");
		Play.Do("click Level2", "wait 0.4");
		Assert.True(Play.Find("Level2/Back").activeSelf);	// the card's click turns it around
		Play.Do("click Level1/PlayButton(Clone)", "wait 4");
		var gm = Game;
		var panel = gm.gameGUI.messagePanel;
		Play.Do("click SpinButton", "wait 0.5");
		// Half a second into the spin, the small gear has turned between 10 and 80 degrees.
		Assert.InRange(Play.Find("SmallGear").transform.localEulerAngles.z, 10, 80);
		Play.Do("wait 6.5");
		// After seed 4's winning spin, the panel is active and slid to y 93.
		Assert.Equal((true, 93f), (panel.gameObject.activeSelf, panel.panel.localPosition.y));
		Assert.StartsWith("LINE ", Play.Text("MessagePanel/Panel/Text"));
		Play.Do("click SpinButton", "wait 7");
		// The next spin loses, so the panel is hidden and back at 0.
		Assert.Equal((false, 0f), (panel.gameObject.activeSelf, panel.panel.localPosition.y));
		// Adding 1 modulo 360 accepts angles near 0 from either side: 359.5 gives 0.5 and 0.7
		// gives 1.7.
		Assert.InRange((Play.Find("SmallGear").transform.localEulerAngles.z + 1) % 360, 0, 2);
		var modal = ((GameObject)Object.Instantiate(gm.prefabs.modalPrefab)).GetComponent<Modal>();	// nothing in the game opens one
		Play.Do("wait 0.1");
		// Before SetupModal runs, the title and the start button are inactive.
		Assert.False(modal.titleLabel.gameObject.activeSelf || modal.startButton.gameObject.activeSelf);
		modal.SetupModal();
		modal.OpenModal();
		Assert.True(modal.modalActive && modal.titleLabel.gameObject.activeSelf && modal.backgroundFilter.gameObject.activeSelf);
		Play.NoExceptions();
	}
}
