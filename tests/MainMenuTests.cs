/*
 * Drives the main menu through the test Player: each test starts it with saved prefs or
 * command-line options, then clicks, holds, presses keys and waits. It checks the saved prefs,
 * sprite names, texts and positions that result. Debug's log lines record the sounds, scene loads,
 * opened links, billing requests and quits the menu asked for, so Printed can check them. One test
 * quits and starts again from the prefs file the quit wrote.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// The main menu as a player clicks it.
public class MainMenuTests
{
	/// <summary>
	/// The tests read local y 0 as a window shown on screen and 2000 as moved away.
	/// </summary>
	static float Y(string path) => Play.Find(path).transform.localPosition.y;

	[Fact]
	public void FirstRunSetsPrefsShowsLabelsPlacesYouAreHereAndPicksTheLayout()
	{
		Play.Start("int Player_XP 75");
		Play.Do("wait 0.1");
		// First-run defaults written when only an XP pref is given: level 1, 500 cash, 10 gems,
		// 150 XP to the next level, ratio 1, the first level unlocked and one session.
		Assert.Equal((1, 500f, 10, 150, 1f, 1, 1), (PlayerPrefs.GetInt("Player_Level"), PlayerPrefs.GetFloat("Player_Cash"), PlayerPrefs.GetInt("Player_Gems"),
			PlayerPrefs.GetInt("Player_XPToNextLevel"), PlayerPrefs.GetFloat("DifficultyRatio"), PlayerPrefs.GetInt("UnlockedLevel0"), PlayerPrefs.GetInt("Sessions")));
		Assert.True(PlayerPrefsX.GetBool("Music") && PlayerPrefsX.GetBool("Sound"));
		Assert.Equal(new[] { 500f.ToString("n2"), "1", "x10" }, new[] { Play.Text("Cash"), Play.Text("TopInterface/Level"), Play.Text("Gems") });
		// 75 XP of the 150 needed gives a half-full bar.
		Assert.Equal(0.5f, Play.Find("ExperienceBar").GetComponent<tk2dUIProgressBar>().Value);
		Assert.Equal("Spins: 0\nWins: 0\nRatio: 0.00%\nBigs: 0 0.00%\nBonus: 0 0.00%\nFree: 0 0.00%\n", Play.Text("Stats"));
		Assert.True(Play.Printed("audio: play menu_music"));
		// The marker sits at LevelPin1's x plus 45 minus 264, so 219 to the left of the pin.
		Assert.Equal(Play.Find("LevelPin1").transform.position.x + 45 - 264, Play.Find("YouAreHere").transform.position.x, 3);
		Assert.True(MainMenu.tablet);
		Assert.Equal(new Vector3(-450, 0, 0), Play.Find("Logo").transform.localPosition);
		Assert.Null(Play.Find("GameCenter"));
		Assert.NotNull(Play.Find("MapParticles"));
		var said = new System.Collections.Generic.List<string>();
		// Output goes to a list so the two usage lines can be compared in order, then is cleared
		// so later output isn't collected.
		Debug.Output = said.Add;
		Play.Do("wait", "hold Options");	// no seconds: a usage line, not a crash
		Debug.Output = null;
		Assert.Equal(new[] { "usage: wait SECONDS", "usage: hold PATH SECONDS" }, said);
		Play.NoExceptions();

		Play.StartWith(new[] { "--screen", "1280x720" });
		Assert.False(MainMenu.tablet);
		// MainMenu.tablet is static; it is set back to true right after the check, while the
		// layout below was already placed at start.
		MainMenu.tablet = true;
		Assert.Equal(1.3f, Play.Find("TopInterface").transform.localScale.x);
		Assert.Equal(1.2f, Play.Find("_MainMenu").GetComponent<MainMenu>().bg.localScale.x);
		Assert.Equal((new Vector3(-560, 0, 0), 0.8f), (Play.Find("Logo").transform.localPosition, Play.Find("Logo").transform.localScale.x));
		Play.NoExceptions();
	}

	[Fact]
	public void LevelMapShowsPlayCollectUnlockNowAndLockedLevelsAndLightsThePins()
	{
		// Level 22 with level 2 unlocked and level 1 collected: Level1 plays, Level2 still offers
		// its collect, Level3 can be unlocked now, and Level4 waits for level 30 with no gem price
		// and no clickable lock.
		Play.Start("int Player_Level 22", "int UnlockedLevel1 1", "int CollectedLevel0 1");
		Play.Do("wait 4");
		Assert.Equal("play_button", Play.Sprite("Level1/PlayButton(Clone)"));
		Assert.Equal("button_collect", Play.Sprite("Level2/PlayButton(Clone)"));
		Assert.Equal("now", Play.Sprite("Level3/Lock(Clone)/Level"));
		Assert.Null(Play.Find("Level3/Lock(Clone)/GemsCost"));
		Assert.Equal("level30", Play.Sprite("Level4/Lock(Clone)/Level"));
		Assert.False(Play.Find("Level4/Lock(Clone)/GemsCost").activeSelf);
		Assert.False(Play.Find("Level4/Lock(Clone)").collider.enabled);
		// Pins 1 to 4 carry 9, 9, 2 and 0 lights, and only the second pin's green arrow is
		// visible.
		Assert.Equal(new[] { 9, 9, 2, 0 }, new[] { 1, 2, 3, 4 }.Select(i => Play.Find("LevelPin" + i).GetComponent<LevelPin>().lights.Count));
		Assert.Equal(1, Play.Find("LevelPin2/GreenArrow").GetComponent<tk2dSprite>().color.a);
		Assert.Equal(0, Play.Find("LevelPin3/GreenArrow").GetComponent<tk2dSprite>().color.a);
		Play.NoExceptions();
	}

	[Fact]
	public void UnlockWithGemsOrNowElseTheStoreOpens()
	{
		// With 40 gems the Level2 lock asks 28, leaving 12 after the unlock; the opened lock then
		// drops below y -1000 and a play button takes its place.
		Play.Start("int Player_Level 5", "int Player_Gems 40");
		Assert.Equal("28", Play.Text("Level2/Lock(Clone)/GemsCost"));
		Play.Do("click Level2/Lock(Clone)", "wait 0.5");
		Assert.Equal(0, Y("UnlockWithGemsWindow"));
		Play.Do("click Unlock", "wait 4");
		Assert.Equal(12, PlayerPrefs.GetInt("Player_Gems"));
		Assert.True(PlayerPrefsX.GetBool("UnlockedLevel1"));
		Assert.Equal("open_lock", Play.Sprite("Level2/Lock(Clone)"));
		Assert.True(Y("Level2/Lock(Clone)") < -1000);
		Assert.Equal("play_button", Play.Sprite("Level2/PlayButton(Clone)"));
		Play.NoExceptions();

		// A fresh level-1 player with 27 gems is one short of the 28 price: nothing is spent and
		// the store opens on the gems tab.
		Play.Start("int Player_Gems 27");
		Play.Do("click Level2/Lock(Clone)", "click Unlock", "wait 0.5");
		Assert.Equal(27, PlayerPrefs.GetInt("Player_Gems"));
		Assert.Equal("NOT ENOUGH GEMS", Play.Text("Message(Clone)/Title"));
		Assert.Equal((0f, "tab_buyGems_on"), (Y("InAppsMenu"), Play.Sprite("GemsTab/Sprite")));
		Play.NoExceptions();

		// At level 12 the same lock opens with no gem cost, so all 40 gems stay.
		Play.Start("int Player_Level 12", "int Player_Gems 40");
		Play.Do("click Level2/Lock(Clone)", "wait 4");
		Assert.Equal(40, PlayerPrefs.GetInt("Player_Gems"));
		Assert.Equal("play_button", Play.Sprite("Level2/PlayButton(Clone)"));
		Play.NoExceptions();
	}

	[Fact]
	public void CollectCountsTheRewardUpAndTheButtonThenPlays()
	{
		Play.Start("int Player_Level 12");
		// Just after the collect click the cash is still counting up: above 500 but below the 1500
		// it ends on, which is 500 plus the 1000 reward.
		Play.Do("click Level1/PlayButton(Clone)", "wait 0.1", "click Level1/PlayButton(Clone)", "wait 0.4");
		Assert.InRange(PlayerPrefs.GetFloat("Player_Cash"), 501, 1499);
		Play.Do("wait 2.5");
		Assert.Equal((1500f, 1500f), (PlayerPrefs.GetFloat("Player_Cash"), PlayerPrefs.GetFloat("Player_AllTimeCash")));
		Assert.Equal(1500f.ToString("n0"), Play.Text("Cash"));
		Assert.Equal(("CONGRATULATIONS! YOU GOT YOUR REWARD!", "You've won 1000 coins."), (Play.Text("Message(Clone)/Title"), Play.Text("Message(Clone)/Text")));
		Assert.True(Play.Printed("audio: message_win") && PlayerPrefsX.GetBool("CollectedLevel0"));
		Assert.Equal("play_button", Play.Sprite("Level1/PlayButton(Clone)"));
		// Collecting turns the button into play, so this click starts loading the level.
		Play.Do("click Level1/PlayButton(Clone)");
		Assert.NotNull(Play.Find("Loading(Clone)"));
		Play.NoExceptions();
	}

	[Fact]
	public void PlayFadesShowsLoadingAndLoadsTheLevelAfterThreeSecondsButNotWhileTheBonusSpins()
	{
		Play.Start();
		Engine.AddScene("Level1", () => { });   // an empty stand-in: this test asks nothing of the level itself
		// The SpinButton click starts the hourly bonus; a play click while it spins loads nothing,
		// even after 3.5 seconds.
		Play.Do("click SpinButton", "click Level1/PlayButton(Clone)", "wait 3.5");
		Assert.Null(Play.Find("Loading(Clone)"));
		// Once the bonus message is closed, play works: at 2.9 seconds the loading sprite and a
		// fully black screen show, but the scene loads only 0.2 seconds later.
		Play.Do("wait 8", "click Message(Clone)", "click Level1/PlayButton(Clone)", "wait 2.9");
		Assert.Equal("loading", Play.Sprite("Loading(Clone)"));
		Assert.True(Play.Find("BlackScreen").GetComponent<tk2dSlicedSprite>().color.a >= 0.999f);
		Assert.True(Play.Printed("audio: enter_level") && Play.Printed("audio: stop menu_music"));
		Assert.False(Play.Printed("scene: loaded Level1"));
		Play.Do("wait 0.2");
		Assert.True(Play.Printed("scene: loaded Level1"));
		Play.NoExceptions();
	}

	[Fact]
	public void HourlyBonusPaysGemsOrCoinsThenCountsDownAndSkipCostsFourGemsOrOpensTheStore()
	{
		Play.StartWith(new[] { "--seed", "153" });
		Assert.Equal("READY!", Play.Text("TimeCounter"));
		// Seed 153 makes the first hourly bonus pay 28 gems, so 10 + 28 = 38, and the day's bonus
		// count goes to 1.
		Play.Do("click SpinButton", "wait 6");
		Assert.Equal("You have earned 28 gems.\nPlay again in an hour!", Play.Text("Message(Clone)/Text"));
		Assert.Equal((38, 1), (PlayerPrefs.GetInt("Player_Gems"), PlayerPrefs.GetInt("SpecialBonusInADay")));
		Assert.StartsWith("00:59:", Play.Text("TimeCounter"));
		// A spin click during the countdown opens the skip window instead of spinning.
		Play.Do("click Message(Clone)", "click SpinButton", "wait 0.5");
		Assert.Equal(0, Y("SkipBonusWindow"));
		Play.Do("click Skip", "wait 0.5");
		// Skipping costs 4 gems, 38 - 4 = 34, and makes the bonus ready again.
		Assert.Equal((34, "READY!"), (PlayerPrefs.GetInt("Player_Gems"), Play.Text("TimeCounter")));
		PlayerHost.Host.Quit();
		// The saved prefs file is read back line by line as the new start's prefs.
		Play.Start(File.ReadAllLines(PlayerPrefs.FilePath));	// the skipped wait stays skipped after a restart
		Assert.Equal("READY!", Play.Text("TimeCounter"));
		Play.NoExceptions();

		// This start has 3 gems and a bonus count of 3, and its spin pays coins rather than gems.
		Play.Start("int Player_Gems 3", "string SpecialBonusTimer " + DateTime.Now.ToBinary(), "int SpecialBonusInADay 3");
		Play.Do("click SpinButton", "wait 9");
		var ids = Play.Find("SlotMachine").GetComponent<SlotMachine>().globalResults.Select(s => s.slotId).ToArray();
		// The three stopped slot ids are read as decimal digits, so ids 2, 0 and 5 give 205 coins.
		float coins = ids[0] * 100 + ids[1] * 10 + ids[2];
		Assert.Equal($"You have earned {coins} coins.\nPlay again in an hour!", Play.Text("Message(Clone)/Text"));
		Assert.Equal((500 + coins, 4), (PlayerPrefs.GetFloat("Player_Cash"), PlayerPrefs.GetInt("SpecialBonusInADay")));
		// Skipping with 3 gems, one short of the 4 price, spends nothing and opens the store on
		// the gems tab.
		Play.Do("click Message(Clone)", "click SpinButton", "click Skip", "wait 0.5");
		Assert.Equal((3, 0f, "tab_buyGems_on"), (PlayerPrefs.GetInt("Player_Gems"), Y("InAppsMenu"), Play.Sprite("GemsTab/Sprite")));
		Play.NoExceptions();
	}

	[Fact]
	public void OptionsSocialLinksEscapeQuitClearPrefsAndSlidingBars()
	{
		Play.Start();
		// Turning music off logs a stop of the menu music; sound is off and notifications on.
		Play.Do("click Options", "click Sound", "click Music", "click Notifications");
		Assert.Equal(("Sound Off", "music_off", "Notifications On"), (Play.Sprite("Sound"), Play.Sprite("Music"), Play.Text("Notifications/Label")));
		Assert.True(Play.Printed("audio: stop menu_music"));
		Assert.False(PlayerPrefsX.GetBool("Sound") || PlayerPrefsX.GetBool("Music"));
		Play.Do("click Music", "click OptionsMenu/Facebook", "wait 1", "click Like", "wait 3", "click Twitter", "click Privacy", "click Rate", "click Contact");
		// Switching music back on plays the menu music a second time, after the play at start.
		Assert.Equal(2, Debug.Lines.Count(l => l == "audio: play menu_music"));
		// The Facebook and Like clicks leave 1500 cash, 1000 above the start; both buttons then
		// show done with their colliders off so they can't be clicked again.
		Assert.Equal(1500, PlayerPrefs.GetFloat("Player_Cash"));
		Assert.Equal(("done", "done"), (Play.Sprite("OptionsMenu/Facebook"), Play.Sprite("Like")));
		Assert.False(Play.Find("OptionsMenu/Facebook").collider.enabled || Play.Find("Like").collider.enabled);
		Assert.True(new[] { "facebook.com", "twitter.com", "privacy.html", "market://", "mailto:" }.All(u => Debug.Lines.Any(l => l.StartsWith("url: ") && l.Contains(u))));
		// The first Escape closes the open window and message without quitting; the second quits,
		// and the quit writes the prefs file with the 1500 cash.
		Play.Do("key Escape", "wait 0.5");
		Assert.Equal(2000, Y("NeedCoinsFacebook"));
		Assert.Null(Play.Find("Message(Clone)"));
		Assert.False(Play.Printed("quit: "));
		Play.Do("key Escape");
		Assert.True(Play.Printed("quit: "));
		Assert.Contains("float Player_Cash 1500", File.ReadAllLines(PlayerPrefs.FilePath));

		Play.Do("click TopBar", "wait 0.5");
		// Screen.height / 64 is integer division: on a 720-pixel screen the first click puts the
		// bar at 11 - 0.6 = 10.4, and the second at -11 + 0.3 = -10.7.
		Assert.Equal(Screen.height / 64 - 0.6f, Y("Top Bar Background"), 3);
		Play.Do("click TopBar", "wait 0.5");
		Assert.Equal(-Screen.height / 64 + 0.3f, Y("Top Bar Background"), 3);
		Assert.False(Play.Find("TopBar/Buttons/Options").collider.enabled);
		// Three bottom bar clicks, the last two with no wait between them, print that log line
		// only once.
		Play.Do("click BottomBar", "wait 0.5", "click BottomBar", "click BottomBar", "wait 0.5");
		Assert.Equal(1, Debug.Lines.Count(l => l.Contains("saiu agora")));
		// Clearing prefs loads the menu a second time and cash returns to the 500 default.
		Play.Do("click TopBar", "wait 0.5", "click Options", "click ClearPrefs", "wait 0.1");
		Assert.Equal(2, Debug.Lines.Count(l => l == "scene: loaded MainMenu"));
		Assert.Equal(500, PlayerPrefs.GetFloat("Player_Cash"));
		// No purchase success is reported here, so buying ends with the failure message.
		Play.Do("click BuyCoins", "click Buy", "wait 0.1");
		Assert.Equal("YOUR PURCHASE DID NOT COMPLETE", Play.Text("Message(Clone)/Title"));
		Play.NoExceptions();
	}

	[Fact]
	public void StoreTabsPickAndBuyFailsUnpaidAndAReportedPurchasePays()
	{
		Play.Start();
		Play.Do("click BuyGems", "wait 0.5", "click gems.9.99");
		Assert.Equal((0f, "tab_buyGems_on", "tab_buyCoins_off"), (Y("InAppsMenu"), Play.Sprite("GemsTab/Sprite"), Play.Sprite("CoinsTab/Sprite")));
		Assert.Equal(("checkbox_off", "checkbox_on"), (Play.Sprite("gems.1.99/Check"), Play.Sprite("gems.9.99/Check")));
		Play.Do("click Buy", "wait 0.1");
		// Buying logs the billing request with the full product id; with no success reported, the
		// failure message shows.
		Assert.True(Play.Printed("billing: purchase com.pelvelix.pirateschest.gems.9.99"));
		Assert.Equal("YOUR PURCHASE DID NOT COMPLETE", Play.Text("Message(Clone)/Title"));
		// A reported success for the gems pack adds 60 to the default 10 gems and sends the store
		// to y 2000.
		GoogleIABManager.purchaseSucceeded(new GooglePurchase("com.pelvelix.pirateschest.gems.9.99"));
		Play.Do("wait 0.5");
		Assert.Equal(70, PlayerPrefs.GetInt("Player_Gems"));
		Assert.Equal(("YOUR PURCHASE WAS SUCCESSFUL!", 2000f), (Play.Text("Message(Clone)/Title"), Y("InAppsMenu")));
		// Opening the coins tab selects the 1.99 pack by default.
		Play.Do("click BuyCoins", "click CoinsTab");
		Assert.Equal(("tab_buyCoins_on", "checkbox_on"), (Play.Sprite("CoinsTab/Sprite"), Play.Sprite("coins.1.99/Check")));
		// The reported coins pack raises cash from 500 to 12500.
		GoogleIABManager.purchaseSucceeded(new GooglePurchase("com.pelvelix.pirateschest.coins.4.99"));
		Play.Do("wait 3");
		Assert.Equal(12500, PlayerPrefs.GetFloat("Player_Cash"));
		Play.NoExceptions();
	}

	[Fact]
	public void MessageShowsTitleAndTextAndClosesOnAClickOrEscape()
	{
		// Offline, both the store and the Twitter link show an error message instead of opening.
		Play.StartWith(new[] { "--offline" });
		Play.Do("click BuyCoins", "wait 0.1");
		Assert.Equal(("ERROR", "Could not estabilish a connection."), (Play.Text("Message(Clone)/Title"), Play.Text("Message(Clone)/Text")));
		Assert.True(Play.Printed("audio: message_open"));
		Play.Do("click Message(Clone)");
		Assert.Null(Play.Find("Message(Clone)"));
		Assert.True(Play.Printed("audio: message_close"));
		Play.Do("click Options", "click Twitter", "wait 0.1");
		Assert.NotNull(Play.Find("Message(Clone)"));
		Play.Do("key Escape");
		Assert.Null(Play.Find("Message(Clone)"));
		Play.NoExceptions();

		Play.Start();
		// Reachability is changed after the start, and the BuyCoins click then opens the store
		// with no message.
		iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaCarrierDataNetwork;	// online on mobile data
		Play.Do("click BuyCoins", "wait 0.5");
		Assert.Null(Play.Find("Message(Clone)"));
		Assert.Equal(0, Y("InAppsMenu"));
		Play.NoExceptions();
	}
}
