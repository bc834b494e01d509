/*
 * Builds a bare GameManager with a hand-made player and level and checks the bet and XP rules
 * directly, without the level scene.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void BetsGrowWithTheLevelAndXPNeedsFollowTheTable()
	{
		Play.Start();
		var gm = new GameObject("_GameManager").AddComponent<GameManager>();
		gm.player = new Player { level = 3 };
		gm.level = new Level();
		// Level 3 yields bets of 25 and 30; level 5 adds a 40 bet and sets the flag, level 4
		// doesn't.
		gm.GetLevelStats(false);
		Assert.Equal(new float[] { 25, 30 }, gm.level.bets);
		Assert.Equal(2, gm.player.XPMultiplier);
		gm.player.level = 4;
		gm.GetLevelStats(true);
		Assert.False(gm.willAddNewBet);
		gm.player.level = 5;
		gm.GetLevelStats(true);
		Assert.True(gm.willAddNewBet);
		Assert.Equal(new float[] { 25, 30, 40 }, gm.level.bets);
		Assert.Equal(150, gm.CalculateNextLevelExperience(1));
		Assert.Equal(4800, gm.CalculateNextLevelExperience(5));
		Assert.Equal(972000000, gm.CalculateNextLevelExperience(60));
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");	// a comma decimal separator
		try
		{
			// Level 14's 10.5 multiplier must come out the same under a comma-decimal culture.
			gm.player.level = 14;
			gm.GetLevelStats(true);
			Assert.Equal(10.5f, gm.player.XPMultiplier);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}
}
