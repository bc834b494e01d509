/*
 * Holds the slot game's shared state in public fields and runs several of its routines. The
 * simulation coroutine plays thousands of spins against the reels and paylines, and shows running
 * win statistics in a GUI text field. Other coroutines scale transforms with iTween and send
 * experience pins toward the filled end of the experience bar. GetLevelStats maps the player's
 * level to an XP multiplier and to the bets it unlocks. CalculateBetPerLine splits the current bet
 * across the lines being bet. Line drawing and start-up are handed to separate generator objects
 * that take this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = Boo.Lang.Hash;
using Math = System.Math;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

[Serializable]
public partial class GameManager : MonoBehaviour
{
    public float payoutRatio = 0.95f;
    public float fixChance;
    public bool @fixed;
    [HideInInspector]
    public bool willAddNewBet;
    public List<int> betsList;
    public List<float> XPMultiplierList;
    [HideInInspector]
    public Camera rewardsCamera;
    public bool freeSpinsPaused;
	public Camera backgroundCamera;
	public MinigameType minigameType;
    [HideInInspector]
    public int spinning;
    public bool leftToRight = true;
    public int gamesPlayed;
    public int gamesWon;
    public int reelAmount;
    public int linesAmount;
    public List<Reel> reels = new List<Reel>();
    public List<Payline> paylines = new List<Payline>();
    public Player player;
    public Level level;
    public GraphicsConfig graphics;
    public AudioConfig audioConfig;
    public Prefabs prefabs;
    public List<Slot> slotsConfig = new List<Slot>();
    public List<Slot> slotsPerStrength = new List<Slot>();
    public float betPerLine = 0.25f;
    public float currentBet = 0.25f;
    public int betIndex;
    public int bettingLines = 1;
    public int validResults = 0;
    public GameObject minigame;
    public GameObject minigameInstance;
    public bool cardGamblerRound;
    public GameObject cardGambler;
    public Transform cardGamblerButton;
    [HideInInspector]
    public float prevBet;
    private List<float> randomTimes = new List<float>();
    public GameGUI gameGUI;
    private float spinButtonTimer = -1;
    public bool levelingRound;
    public bool bonusRound;
    public Payline bonusRoundPayline;
    public bool onMinigame;
    [HideInInspector]
    public bool scatterRound;
    private bool hasAddedFreeSpins;
    private int currentReel;
    private GeneralGUI generalGUI;
    public Transform reelsParent;
    public Vector3 reelsParentStartingPosition;
    public bool autoSpin;
    public bool freeSpinning;
	public bool animatingWinningSlots;
    /// <summary>
    /// Per-spin results, like globalResults below; SimulateSpins rebuilds globalResults at the
    /// start of each simulated spin.
    /// </summary>
    public List<FinalResult> finalResults;
    public List<Slot> globalResults;
    public Transform reelBlackScreen;
    public Material lineMaterial;
    public List<LineToDraw> linesToDraw = new List<LineToDraw>();
    public List<LineToDraw> linesDrawn = new List<LineToDraw>();
    public Vectrosity.VectorLine line;
    public bool spinButtonPressed;
    public List<Transform> slotsMoved;
    public List<Slot> scatterSlots;
    public GameObject gridGlowPrefab;
    public Particles particles;
    public bool showingResults;
    public int scatterCount;
    [HideInInspector]
    public List<Transform> levelXPPins;
    [HideInInspector]
    public Transform expectationSFXInstance;
    public Transform backgroundSFXInstance;
    public CharacterPopup characterPopup;
    public virtual IEnumerator DrawLine(Payline payline)
    {
        return new DrawLineGenerator(payline, this).GetEnumerator();
    }
    /// <summary>
    /// Squeezes the transform to zero width over 0.3 s, then restores full width over 0.3 s. It
    /// only waits between the two tweens when run as a coroutine.
    /// </summary>
    public virtual IEnumerator Flip(Transform ins)
    {
        iTween.ScaleTo(ins.gameObject, new Hashtable { { "scale", new Vector3(0, 1, 1) }, { "time", 0.3f }, { "easeType", "easeInQuad" } });
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(ins.gameObject, new Hashtable { { "scale", new Vector3(1, 1, 1) }, { "time", 0.3f }, { "easeType", "easeOutQuad" } });
    }
    public virtual void Splash(Transform ins)
    {
        // Starting from 90% scale gives the elastic tween a visible bounce as it grows back to
        // full size over one second.
        ins.localScale = new Vector3(0.9f, 0.9f, 1);
        iTween.ScaleTo(ins.gameObject, new Hashtable { { "scale", new Vector3(1, 1, 1) }, { "time", 1 }, { "easeType", "easeOutElastic" } });
    }
    public virtual IEnumerator DrawLines()
    {
        return new DrawLinesGenerator(this).GetEnumerator();
    }
	/// <summary>
	/// Comparison delegate that orders slots by ascending strength when passed to a sort.
	/// </summary>
	public virtual int CompareSlotStrengths(Slot a, Slot b)
	{
		return a.strength.CompareTo (b.strength);
	}
	public virtual IEnumerator Start()
	{
		return new StartGenerator(this).GetEnumerator();
	}
    public virtual void GetLevelStats(bool justLeveledUp)
    {
        // Entry n of each table belongs to player level n, so player.level is read as 1-based. For
        // example, level 1 bets 25, level 2 bets 25 and level 3 bets 30.
        var betStrings = "25, 25, 30, 30, 40, 50, 50, 75, 100, 100, 150, 150, 250, 250, 500, 500, 500, 750, 750, 1000, 1500, 1500, 2000, 2000, 2500, 2500, 2500, 3000, 3000, 3500, 5000, 5000, 7500, 7500, 10000, 10000, 10000, 12500, 12500, 12500, 17500, 17500, 17500, 20000, 22500, 22500, 25000, 25000, 27500, 30000";
        var multiplierStrings = "1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 10, 7, 7, 10.5, 10.5, 18.75, 87, 27, 17.5, 31.25, 17.5, 17.5, 43, 45, 35, 35, 35, 35, 35, 35, 75, 100, 100, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125";
        var splitBets = betStrings.Split(new[] {", "}, StringSplitOptions.RemoveEmptyEntries);
        var betsByLevel = new List<float>();
        for (var i = 0; i < splitBets.Length; i++)
        {
            // Invariant culture parsing keeps decimals such as "10.5" in the multiplier table
            // readable whatever the device locale.
            betsByLevel.Add(float.Parse(splitBets[i], System.Globalization.CultureInfo.InvariantCulture));
        }

        var splitMult = multiplierStrings.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
        var mults = new List<float>();
        for (var i = 0; i < splitMult.Length; i++)
        {
            mults.Add(float.Parse(splitMult[i], System.Globalization.CultureInfo.InvariantCulture));
        }

        // The multiplier is only updated while the level is below the table length minus one. At
        // level 3 it becomes mults[2], which is 2.
        if (player.level < mults.Count - 1)
            player.XPMultiplier = mults[player.level-1];

        if (!justLeveledUp)
        {
            // Rebuilds the full unlocked set for levels 1 through the current level. Levels past
            // the end of the table add nothing, and repeated values such as the two 25s are stored
            // once.
            for (int i = 1; i <= player.level; i++)
            {
                if (betsByLevel.Count >= i)
                {
                    var bet = betsByLevel[i - 1];
                    if (!level.bets.Contains(bet))
                        level.bets.Add(bet);
                }
            }
        }
        else
        {
            // Right after a level-up, only the current level's bet is considered. willAddNewBet
            // reports whether it was new: reaching level 2 gives 25, which level 1 already added,
            // so the flag stays false.
            var bet = betsByLevel[player.level-1];
            willAddNewBet = false;
            if (!level.bets.Contains(bet))
            {
                level.bets.Add(bet);
                willAddNewBet = true;
            }
        }
    }
	public virtual IEnumerator SimulateSpins()
	{
		var winsCount = 0;
		var bigWinsCount = 0;
		var bonusCounter = 0;
		var scatterCounter = 0;
		// Runs 10001 simulated spins. Each pass resets the multiplier, the scatter count, the
		// bonus flag and every payline's state, so no result carries over between spins.
		for (int i = 0; i < 10001; i++) {
			var resultsCount = 0;
			globalResults = new List<Slot> ();
            player.multiplier = 0;
            scatterCount = 0;
            bonusRound = false;
			foreach (Payline payline in paylines) {
				payline.fiveOfAKind = false;
				payline.slots = new List<Slot> ();
				payline.possibility = new Possibility ();
				payline.possibility.slot = new Slot ();
				payline.possibility.slot.sprite = null;
				payline.finalResults = new List<FinalResult> ();
                payline.lastWasWild = false;
                payline.bonusCount = 0;
			}
			foreach (Reel reel in reels) {
				var reelResults = new List<Slot> ();
				for (int j = 0; j < linesAmount; j++) {
					// Each row gets up to 10 random draws to find a slot this reel has not already
					// produced. If all 10 repeat, that row adds nothing, and the reel yields fewer
					// than linesAmount slots.
					for (int k = 0; k < 10; k++) {
						var randomIndex = UnityEngine.Random.Range (0, reel.slots.Count);
						if (!reelResults.Contains (reel.slots [randomIndex])) {
                            reelResults.Add(reel.slots[randomIndex]);
							globalResults.Add (reel.slots [randomIndex]);
                            if(reel.slots[randomIndex].slotCategory == SlotCategory.Scatter) scatterCount++;
							break;
						}
					}
				}
				// Called once per reel, after that reel's slots have been added to globalResults.
				CalculatePossibilities ();
			}
			foreach (Payline payline in paylines) {
				if (payline.finalResults.Count > 0) {
					var validFinalResult = payline.finalResults [0];
					// Finds the result with the highest totalMultiplier and keeps it at index 0,
					// so the payout step below works on that best result.
					foreach (FinalResult finalResult in payline.finalResults.ToArray()) {
						if(finalResult.totalMultiplier > validFinalResult.totalMultiplier){
							validFinalResult = finalResult;
							payline.finalResults [0] = finalResult;
						}
					}
					// Pays only when the match quantity equals a multiplier's x value. The y value
					// becomes the line's total and is added to the spin's multiplier.
					foreach (Vector2 multiplier in validFinalResult.slot.multipliers) {
						if (validFinalResult.quantity == multiplier.x) {
							payline.finalResults [0].totalMultiplier = (int) multiplier.y;
							player.multiplier += (int)multiplier.y;
							validFinalResult.valid = true;
							resultsCount++;
						}
					}
				}
                if(payline.bonusCount >= 3) bonusCounter++;
			}
            if(resultsCount > 0) winsCount++;
            // A big win is a spin whose summed multiplier is more than ten per betting line. With
            // 10 lines it needs more than 100.
            if(player.multiplier > bettingLines * 10) bigWinsCount++;
            if(scatterCount >= 3) scatterCounter++;

			currentReel = 0;
            // Waiting briefly between spins hands control back to Unity, so the stats text redraws
            // while the simulation runs.
            yield return new WaitForSeconds(0.001f);
            // Each percentage is a count divided by the spins so far. For example, 5 wins after 20
            // spins shows "25.00%".
            gameGUI.statsCounter.text = "Spins: " + (i + 1) + "\nWins: " + winsCount + "\nRatio: " + (((float)winsCount/(float)(i + 1))*100).ToString("n2") + "%\nBigWins: " + bigWinsCount + " " + (((float)bigWinsCount/(float)(i + 1))*100).ToString("n2") + "%\nBonus: " + bonusCounter + " " + (((float)bonusCounter/(float)(i + 1))*100).ToString("n2") + "%\nFree: " + scatterCounter + " " + (((float)scatterCounter/(float)(i + 1))*100).ToString("n2") + "%";
            foreach (Reel reel in reels) {
                // Re-randomizes every reel so the next simulated spin draws from fresh strips.
                reel.RandomizeReel();
            }
		}
	}
	public virtual IEnumerator AnimateLevelXPPins()
    {
		var star = gameGUI.levelXPPinGenerator.transform.GetChild(0);
		if (gameGUI.levelXPPinGenerator && gameGUI.levelXPPinGeneratorParticle)
        {
			// Lifts the generator by (-30, 60) and turns the star 120 degrees. The opposite move
			// and turn after the pins spawn put both back where they started.
			iTween.MoveBy(gameGUI.levelXPPinGenerator, new Hashtable() { { "amount", new Vector3(-30, 60, 0) } });
			iTween.RotateAdd(star.gameObject, new Hashtable { { "amount", new Vector3(0, 0, 120) } });
        }
		var generatorParticle = ((GameObject) Instantiate (gameGUI.levelXPPinGeneratorParticle, gameGUI.levelXPPinGenerator.transform.position, Quaternion.identity)).transform;
		generatorParticle.parent = gameGUI.levelXPPinGenerator.transform;
		var particlePosition = generatorParticle.localPosition;
		// Sets the particle's local depth to 100 relative to its new parent.
		particlePosition.z = 100;
		generatorParticle.localPosition = particlePosition;
		for (var i = 0; i < 4; i++) {
			yield return new WaitForSeconds(0.1f);
			// Integer Random.Range excludes its upper bound, so each pin spawns at the spin
			// button's height, from 40 units left to 39 units right of it.
			var xppin = ((GameObject) Instantiate(prefabs.levelXPPin, new Vector3(gameGUI.spinButton.position.x + Random.Range(-40, 40), gameGUI.spinButton.position.y, gameGUI.spinButton.position.z), Quaternion.identity)).transform;
			levelXPPins.Add(xppin);
		}
		yield return new WaitForSeconds(0.9f);
		if (gameGUI.levelXPPinGenerator && gameGUI.levelXPPinGeneratorParticle)
        {
			iTween.MoveBy(gameGUI.levelXPPinGenerator, new Hashtable() { { "amount", new Vector3(30, -60, 0) } });
			iTween.RotateAdd(star.gameObject, new Hashtable { { "amount", new Vector3(0, 0, -120) } });
        }
		for (var i = 0; i < levelXPPins.Count; i++) {
			var pin = levelXPPins[i];
			var progressBounds = gameGUI.experienceBar.clippedSpriteBar.GetComponent<tk2dClippedSprite>().GetBounds();
			// Finds the bar's current fill point: its left edge (centre minus half the width) plus
			// the width times the clip rectangle's width fraction. A half-filled bar of width 200
			// puts the point 100 units from its left edge.
			var progressBarEnd = new Vector3(gameGUI.experienceBar.clippedSpriteBar.transform.position.x
					- progressBounds.size.x / 2 + (progressBounds.size.x * gameGUI.experienceBar.clippedSpriteBar.GetComponent<tk2dClippedSprite>().ClipRect.width), pin.transform.position.y - 5 + progressBounds.max.y, -50);
			Instantiate(prefabs.levelXPPinParticle, progressBarEnd, Quaternion.identity);
			Destroy(pin.gameObject);
			// The delay grows with the index (0, 0.1, 0.2, 0.3 s for four pins), so the bursts
			// fire at widening intervals.
			yield return new WaitForSeconds(i / 10f);
		}
		levelXPPins = new List<Transform>();
	}
	public virtual void CalculateBetPerLine()
	{
        // Betting lines beyond 30 are treated as 30. A bet of 30 over 50 lines gives 1 per line,
        // and over 10 lines gives 3. The division is in floating point, so zero betting lines does
        // not throw.
        if(bettingLines > 30) betPerLine = currentBet / 30;
        else betPerLine = currentBet / bettingLines;
	}
}
