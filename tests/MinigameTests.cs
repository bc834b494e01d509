/*
 * Starts a level with a seed that lands a bonus on the first spin, lets the bonus round load, then
 * plays it by clicks. Each payout is checked against the round's own chosen reward: gem rewards
 * add their value to gems, and other rewards pay the current bet times the value in cash. The card
 * gamble test instead plays Level1 twice with one seed and a different guess each time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// Bonus rounds and the card gambler, through the level scenes and the player's clicks.
/// Seed 54: the first spin of each level stops with three bonus symbols on a payline (BonusWin -> StartMinigame).
/// Seed 4: the first spin of Level1 pays three alike, so the gamble button appears.
public class MinigameTests
{
	/// <summary>
	/// Looked up after each start, since every start builds a new scene.
	/// </summary>
	static GameManager Game => GameObject.Find("_GameManager").GetComponent<GameManager>();

	static GameManager EnterAndSpin(int level, int seed)
	{
		// Unlocks the level by the key one below its number, so level 3 sets UnlockedLevel2;
		// Level1 needs no key.
		Play.StartWith(new[] { "--seed", seed.ToString() }, level > 1 ? new[] { "int UnlockedLevel" + (level - 1) + " 1" } : new string[0]);
		// Four seconds for the level to load, then eight for the spin to stop and the bonus round
		// to appear.
		Play.Do("click Level" + level + "/PlayButton(Clone)", "wait 4", "click SpinButton", "wait 8");
		return Game;
	}

	[Fact]
	public void BonusOpensTheChestsWhichPayBetTimesRewardThenTheReelsSpinAgain()
	{
		var gm = EnterAndSpin(1, 54);
		Assert.True(Play.Printed("audio: bonus_win") && gm.onMinigame);
		var chests = Play.Find("ChestMinigame(Clone)").GetComponent<Minigame>();
		float cash = gm.player.currentCash;
		Play.Do("wait 1");
		Assert.NotEqual(-100f, Play.Find("Chest1").transform.localPosition.y);	// AnimateFloat bobs the chests
		Play.Do("click Chest2", "wait 0.5");
		Assert.Equal("chest_selected", Play.Sprite("Chest2"));
		Assert.Equal(chests.randomReward.spriteName, Play.Sprite("ChestMinigame(Clone)/Reward(Clone)"));
		Play.Do("wait 3");
		// The chest pays the current bet times the reward's value; a bet of 25 and a value of 4
		// give 100.
		Assert.Equal(cash + gm.currentBet * chests.randomReward.value, gm.player.currentCash);
		Assert.Equal("You have won " + gm.currentBet * chests.randomReward.value + " coins!", Play.Text("Message(Clone)/Text"));
		Assert.True(!gm.onMinigame && Play.Find("ChestMinigame(Clone)") == null);
		Play.Do("click Message(Clone)", "wait 2", "click SpinButton");
		// Two spin sounds, the first spin and the one after the bonus, show that the reels run
		// again.
		Assert.Equal(2, Debug.Lines.Count(l => l == "audio: spin_button"));
		Play.NoExceptions();
	}

	[Fact]
	public void TheWheelPaysThePrizeUnderItsFinalAngle()
	{
		var gm = EnterAndSpin(2, 54);
		var wheel = Play.Find("WheelMinigame(Clone)").GetComponent<Roulette>();
		float cash = gm.player.currentCash;
		int gems = PlayerPrefs.GetInt("Player_Gems");
		Play.Do("click Spin", "wait 15");
		float angle = wheel.roulette.localEulerAngles.z;
		// The prize is the one whose angle range holds the wheel's final z angle, with the lower
		// bound included and the upper excluded.
		var prize = wheel.prizes.Single(p => angle >= p.angles.x && angle < p.angles.y);
		bool inGems = prize.category == RewardCategory.Gems;
		// A gems prize adds its value to gems and leaves cash alone; any other prize pays bet
		// times value in cash.
		Assert.Equal(gems + (inGems ? prize.value : 0), PlayerPrefs.GetInt("Player_Gems"));
		Assert.Equal(cash + (inGems ? 0 : gm.currentBet * prize.value), gm.player.currentCash);
		Assert.Equal("CONGRATULATIONS!", Play.Text("Message(Clone)/Title"));
		Play.NoExceptions();
	}

	[Fact]
	public void MatchTwoPaysTheFirstPairAndClosesTheOtherCards()
	{
		var gm = EnterAndSpin(3, 54);
		var game = Play.Find("MatchTwoMinigame(Clone)").GetComponent<MatchTwo>();
		float cash = gm.player.currentCash;
		int gems = PlayerPrefs.GetInt("Player_Gems");
		for (int i = 1; i <= 6; i++) Play.Do("click Card(Clone)#" + i, "wait 1");	// six cards of five faces hold a pair
		Play.Do("wait 4");
		var pair = game.cardsPicked.GroupBy(c => c.sprite).Single(g => g.Count() == 2).First();
		Assert.Equal(5, game.cardsPicked.Count);	// no card turns after the pair
		// Every card whose face differs from the pair's ends at x scale 0, turned away.
		Assert.All(game.deck.Where(c => c.sprite != pair.sprite), c => Assert.Equal(0, c.transform.localScale.x));
		bool inGems = pair.category == RewardCategory.Gems;
		Assert.Equal(gems + (inGems ? pair.value : 0), PlayerPrefs.GetInt("Player_Gems"));
		Assert.Equal(cash + (inGems ? 0 : gm.currentBet * pair.value), gm.player.currentCash);
		Play.NoExceptions();
	}

	[Fact]
	public void TheChosenStateSetsTheMultiplierAndTenFreeSpinsWhichTheSpinButtonRuns()
	{
		var gm = EnterAndSpin(4, 54);
		var game = Play.Find("StatesMinigame(Clone)").GetComponent<StatesMinigame>();
		Play.Do("click State2", "wait 15");
		// State2 is index 1 in the states list.
		var reward = game.states[1].reward;
		Assert.Equal(reward.value, gm.level.freeSpinsMultiplier);
		Assert.Equal(10, gm.player.freeSpins);
		Assert.Equal(reward.spriteName, Play.Sprite("_GameManager/StateReward(Clone)"));
		Play.Do("click SpinButton", "wait 120");
		// Eleven games: the bonus spin plus the ten free spins this click runs.
		Assert.Equal(11, PlayerPrefs.GetInt("Level4Games_Played"));
		Assert.StartsWith("Your prizes were boosted by x" + reward.value + "!", Play.Text("Message(Clone)/Text"));
		Play.NoExceptions();
	}

	[Fact]
	public void TakeItOrLeaveItRetriesWithinTheChancesAndPaysTheAmountTaken()
	{
		var gm = EnterAndSpin(5, 54);
		var game = Play.Find("TakeItOrLeaveIt(Clone)").GetComponent<TakeItOrLeaveIt>();
		Assert.Equal("WIN BETWEEN\n0 AND " + gm.currentBet * game.maxMultiplier, Play.Text("Instructions"));
		float cash = gm.player.currentCash, first = game.randomAmt;
		Play.Do("click Retry", "wait 2");
		// One retry leaves three chances and draws a new amount within the stated range.
		Assert.Equal("3 CHANCES LEFT", Play.Text("Chances"));
		Assert.NotEqual(first, game.randomAmt);
		Assert.InRange(game.randomAmt, 0, gm.currentBet * game.maxMultiplier);
		Assert.Equal("$" + game.randomAmt.ToString("n2"), Play.Text("Amount"));
		Play.Do("click Leave", "wait 3");
		// Leaving pays the amount on show at that moment, not the first one drawn.
		Assert.Equal(cash + game.randomAmt, gm.player.currentCash);
		Assert.Equal("You have gained " + game.randomAmt.ToString("n2") + " coins!", Play.Text("Message(Clone)/Text"));
		Play.NoExceptions();
	}

	[Fact]
	public void TheGambleTakesTheLastWinAndARightGuessPaysTwiceAWrongOneNothing()
	{
		foreach (var (pick, times) in new[] { ("Black", 2), ("Red", 0) })	// seed 4: the card turns black
		{
			Play.StartWith(new[] { "--seed", "4" });
			Play.Do("click Level1/PlayButton(Clone)", "wait 4");
			Assert.False(Play.Find("GambleButton").activeInHierarchy);
			Play.Do("click SpinButton", "wait 6");
			var gm = Game;
			// The win is taken back out of cash when the gamble opens; a right guess returns it
			// doubled, a wrong one nothing, so with a 10 win and 100 cash the balance goes to 90,
			// then 110 or 90.
			float win = gm.player.lastWin, cash = gm.player.currentCash;
			Assert.True(win > 0 && Play.Find("GambleButton").activeInHierarchy);
			Play.Do("click GambleButton", "wait 1");
			Assert.Equal(cash - win, gm.player.currentCash);
			Play.Do("click " + pick, "wait 1");
			Assert.Equal("card_black", Play.Sprite("CardGambler(Clone)/Card"));
			Assert.Equal(cash - win + times * win, gm.player.currentCash);
			Play.NoExceptions();
		}
	}
}
