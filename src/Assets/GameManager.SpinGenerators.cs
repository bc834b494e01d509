/*
 * Drives a slot-machine spin as a chain of Unity coroutines, each written as an explicit state
 * machine. Each generator's GetEnumerator builds a fresh enumerator holding the reel or
 * GameManager reference. Each MoveNext resumes at the case matching _state: Yield(n, x) hands x to
 * Unity and makes the next call enter case n, while returning false ends the coroutine. A reel
 * spin rises, steps down in fixed increments while recycling slots, collects the visible results,
 * then starts the stop coroutine, which records them in the GameManager's shared results, scatter
 * and spin counters before bouncing the reel. The win display walks level-up, big-win, bonus,
 * scatter, free-spin and payline steps, and auto-spin repeatedly awaits Spin while the autoSpin
 * flag stays set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Vectrosity;
public partial class GameManager : MonoBehaviour
{
    internal sealed partial class StartSpinningGenerator : GenericGenerator<WaitForSeconds>
    {
        internal sealed partial class StartSpinningEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// Advances one reel's spin. The first entry, which matches no case, clears a falling
            /// coin, sets up the travel target and starts a 10-unit upward tween. State 2 runs
            /// after that tween and enters the step loop, and state 3 resumes the loop after each
            /// 0.01 s wait. The loop's exit gathers results and starts StopSpin.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        // Undoes the 10-unit rise in one jump, so the stepping below starts from
                        // the reel's original height.
                        this.droppedY = this.reel.transform.position.y - 10f;
                        this.droppedPosition = this.reel.transform.position;
                        this.droppedPosition.y = this.droppedY;
                        this.reel.transform.position = this.droppedPosition;
                        this.lastStep = false;
                        break;
                    case 3:
                        break;
                    default:
                        // GameObject.Find returns only the first active match, so at most one
                        // CoinFalling clone is removed each time a spin starts.
                        if (GameObject.Find("CoinFalling(Clone)"))
                        {
                            UnityEngine.Object.Destroy(GameObject.Find("CoinFalling(Clone)"));
                        }
                        this.startingTime = 0.3f;
                        // Total travel in world units is rolls slot heights scaled by globalSize:
                        // for example, rolls 10, slot height 2 and globalSize 5 give 100.
                        this.reel.targetDistance = (this.reel.rolls * this.owner.graphics.slotDimensions.y) * this.owner.graphics.globalSize;
                        // distance counts travel done so far and speed is the per-step drop, so
                        // with the 100 target the reel moves 70, then the remaining 30.
                        this.distance = 0;
                        this.speed = 70;
                        this.reel.slotsMoved = 0;
                        // A new results list for each spin; it is filled only after the reel
                        // reaches targetDistance, and StopSpin reads its first linesAmount
                        // entries.
                        this.reel.results = new System.Collections.Generic.List<Slot>();
                        Hash moveArgs = new Hash();
                        moveArgs.Add("amount", new Vector3(0f, 10f, 0f));
                        moveArgs.Add("time", this.startingTime);
                        moveArgs.Add("easetype", "easeOutCirc");
                        // The tween's duration equals startingTime, and the WaitForSeconds of the
                        // same length lets the rise finish before state 2 runs.
                        iTween.MoveBy(this.reel.gameObject, moveArgs);
                        return Yield(2, new WaitForSeconds(this.startingTime));
                }
                // Each pass moves the reel down one step, then yields 0.01 s and re-enters here
                // through state 3 until distance reaches targetDistance.
                if (this.distance < this.reel.targetDistance)
                {
                    // When less than a full step remains, the step shrinks to the remainder so
                    // distance lands exactly on targetDistance; with a 100 target, after 70 the
                    // final step is 30.
                    if ((this.reel.targetDistance - this.distance) < this.speed)
                    {
                        this.speed = this.reel.targetDistance - this.distance;
                        this.lastStep = true;
                        this.lastStepY = this.reel.transform.position.y - this.speed;
                        this.lastStepPosition = this.reel.transform.position;
                        this.lastStepPosition.y = this.lastStepY;
                        this.reel.transform.position = this.lastStepPosition;
                        this.distance += this.speed;
                    }
                    else
                    {
                        this.stepY = this.reel.transform.position.y - this.speed;
                        this.stepPosition = this.reel.transform.position;
                        this.stepPosition.y = this.stepY;
                        this.reel.transform.position = this.stepPosition;
                        this.distance += this.speed;
                    }
                    // When the next slot to recycle has fallen more than linesAmount minus a
                    // quarter slot heights below the reel's start, it is lifted. Example: 3 lines,
                    // slot height 2 and globalSize 5 put the threshold 27.5 world units below
                    // startPositionY.
                    if ((this.reel.nextSlot.trans.position.y <= (this.reel.startPositionY - ((this.owner.linesAmount - 0.25f) * this.owner.graphics.slotDimensions.y * this.owner.graphics.globalSize))))
                    {
                        // The lift is in local units, so it uses slot height without globalSize
                        // and moves the slot up by the full strip length of slots.Count heights.
                        this.wrappedY = this.reel.nextSlot.trans.localPosition.y + (this.reel.slots.Count * this.owner.graphics.slotDimensions.y);
                        this.wrappedPosition = this.reel.nextSlot.trans.localPosition;
                        this.wrappedPosition.y = this.wrappedY;
                        this.reel.nextSlot.trans.localPosition = this.wrappedPosition;
                        // nextSlotIndex walks the list backwards and wraps from 0 to slots.Count -
                        // 1; with 10 slots the order runs 1, 0, 9, 8.
                        if (this.reel.nextSlotIndex > 0)
                        {
                            this.reel.nextSlotIndex--;
                        }
                        else
                        {
                            this.reel.nextSlotIndex = this.reel.slots.Count - 1;
                        }
                        this.reel.nextSlot = this.reel.slots[this.reel.nextSlotIndex];
                    }
                    return Yield(3, new WaitForSeconds(0.01f));
                }
                // Collects linesAmount slots ending at nextSlotIndex, starting linesAmount - 1
                // before it and wrapping negative indices. With 10 slots, nextSlotIndex 1 and 3
                // lines, index -1 becomes 9, then 0, then 1, so results hold slots 9, 0, 1 in that
                // order.
                this.lineIndex = this.owner.linesAmount - 1;
                while (this.lineIndex >= 0)
                {
                    if (((this.reel.nextSlotIndex - this.lineIndex) >= 0))
                    {
                        this.reel.results.Add(this.reel.slots[this.reel.nextSlotIndex - this.lineIndex]);
                    }
                    else
                    {
                        this.reel.results.Add(this.reel.slots[(this.reel.slots.Count + this.reel.nextSlotIndex) - this.lineIndex]);
                    }
                    this.lineIndex--;
                }
                // StopSpin is started but not awaited; this coroutine ends here, and state 1 makes
                // any further MoveNext return false.
                this.owner.StartCoroutine_Auto(this.owner.StopSpin(this.reel));
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Keeps the reel and GameManager so each GetEnumerator call creates an independent
    /// StopSpinEnumerator with its own state.
    /// </summary>
    [Serializable]
    internal sealed class StopSpinGenerator : GenericGenerator<WaitForSeconds>
    {
        internal Reel reel;
        internal GameManager owner;
        public StopSpinGenerator(Reel reel, GameManager self_)
        {
            this.reel = reel;
            this.owner = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new StopSpinEnumerator(this.reel, this.owner);
        }

        [Serializable]
        internal sealed class StopSpinEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// Loop variables and scratch vectors are fields because their values must survive
            /// between MoveNext calls.
            /// </summary>
            internal Slot scatterSlot;
            internal IEnumerator scatterEnumerator;
            internal int lineIndex;
            internal Slot resultSlot;
            internal float bounceTime;
            internal float reelOffsetY;
            internal Slot slot;
            internal IEnumerator slotEnumerator;
            internal float reelY;
            internal Vector3 reelPosition;
            internal float slotY;
            internal Vector3 slotPosition;
            internal int roundedY;
            internal Vector3 slotLocalPosition;
            internal int reelLocalY;
            internal Vector3 reelLocalPosition;
            internal Reel reel;
            internal GameManager owner;
            public StopSpinEnumerator(Reel reel, GameManager self_)
            {
                this.reel = reel;
                this.owner = self_;
            }

            /// <summary>
            /// The first entry stops any expectation sound, records this reel's results and bounces
            /// the reel. State 2, reached after the 0.3 s bounce, folds the reel's offset into its
            /// slots and releases one count of spinning.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        // After the bounce, the reel's local y is added to every slot's world y,
                        // and the reel is then set back to local y 0. The next spin therefore
                        // starts from the same reel origin, with the offset held in the slot
                        // positions.
                        this.reelOffsetY = this.reel.gameObject.transform.localPosition.y;
                        this.slotEnumerator = UnityRuntimeServices.GetEnumerator(this.reel.slots);
                        while (this.slotEnumerator.MoveNext())
                        {
                            object current = this.slotEnumerator.Current;
                            this.slot = (Slot) RuntimeServices.Coerce(current, typeof(Slot));
                            this.slotY = this.slot.trans.position.y + this.reelOffsetY;
                            this.slotPosition = this.slot.trans.position;
                            this.slotPosition.y = this.slotY;
                            this.slot.trans.position = this.slotPosition;
                            UnityRuntimeServices.Update(this.slotEnumerator, this.slot);
                            // Rounding each slot's local y to a whole number clears fractions left
                            // by the variable-size final step.
                            this.roundedY = Mathf.RoundToInt(this.slot.trans.localPosition.y);
                            this.slotLocalPosition = this.slot.trans.localPosition;
                            this.slotLocalPosition.y = this.roundedY;
                            this.slot.trans.localPosition = this.slotLocalPosition;
                            UnityRuntimeServices.Update(this.slotEnumerator, this.slot);
                        }
                        this.reelLocalY = 0;
                        this.reelLocalPosition = this.reel.transform.localPosition;
                        this.reelLocalPosition.y = this.reelLocalY;
                        this.reel.transform.localPosition = this.reelLocalPosition;
                        // spinning is shared across reels; each reel decrements it once here,
                        // after its bounce has finished.
                        this.owner.spinning--;
                        if (this.reel.gridGlow.gameObject.active)
                        {
                            this.reel.gridGlow.gameObject.SetActive(false);
                        }
                        // Setting state 1 ends the coroutine; later MoveNext calls return false.
                        YieldDefault(1);
                        return false;
                }
                // If an expectation sound object exists, its audio is stopped, the object
                // destroyed and the reference cleared. iTween is then stopped on the instance of
                // every slot already in scatterSlots.
                if (this.owner.expectationSFXInstance)
                {
                    this.owner.expectationSFXInstance.gameObject.audio.Stop();
                    UnityEngine.Object.Destroy(this.owner.expectationSFXInstance.gameObject);
                    this.owner.expectationSFXInstance = null;
                    this.scatterEnumerator = UnityRuntimeServices.GetEnumerator(this.owner.scatterSlots);
                    while (this.scatterEnumerator.MoveNext())
                    {
                        object current = this.scatterEnumerator.Current;
                        this.scatterSlot = (Slot) RuntimeServices.Coerce(current, typeof(Slot));
                        iTween.Stop(this.scatterSlot.instance.gameObject);
                        UnityRuntimeServices.Update(this.scatterEnumerator, this.scatterSlot);
                    }
                }
                // Reads reel.results[0] to reel.results[linesAmount - 1] in the order
                // StartSpinning collected them, so results must hold at least linesAmount entries.
                this.lineIndex = 0;
                while (this.lineIndex < this.owner.linesAmount)
                {
                    this.resultSlot = this.reel.results[this.lineIndex];
                    this.owner.globalResults.Add(this.reel.results[this.lineIndex]);
                    if (((this.resultSlot.slotCategory == SlotCategory.Bonus) || (this.resultSlot.slotCategory == SlotCategory.Wild)))
                    {
                        this.owner.StartCoroutine_Auto(this.owner.HighlightSlot(this.resultSlot));
                    }
                    // scatterCount and scatterSlots are shared across reels, so the count builds
                    // up as each reel stops. CreateExpectations runs only at the moment the second
                    // scatter lands, not for the third or later.
                    if ((this.resultSlot.slotCategory == SlotCategory.Scatter))
                    {
                        this.owner.scatterCount++;
                        this.owner.scatterSlots.Add(this.resultSlot);
                        if ((this.owner.scatterCount == 2))
                        {
                            this.owner.CreateExpectations(this.resultSlot);
                        }
                        this.owner.StartCoroutine_Auto(this.owner.HighlightSlot(this.resultSlot));
                    }
                    this.lineIndex++;
                }
                // Runs once per stopped reel, after this reel's results are appended to
                // globalResults.
                this.owner.CalculatePossibilities();
                this.bounceTime = 0.3f;
                // Same dip-and-rise as at the start: the reel jumps down 10 units and iTween eases
                // it back up over bounceTime, which the yielded WaitForSeconds matches.
                this.reelY = this.reel.transform.position.y - 10f;
                this.reelPosition = this.reel.transform.position;
                this.reelPosition.y = this.reelY;
                this.reel.transform.position = this.reelPosition;
                // The sound plays only when a clip is assigned and the Sound preference reads
                // true.
                if ((this.owner.audioConfig.slotStoppedSFX && PlayerPrefsX.GetBool("Sound")))
                {
                    AudioSource.PlayClipAtPoint(this.owner.audioConfig.slotStoppedSFX, Camera.main.transform.position);
                }
                Hash moveArgs = new Hash();
                moveArgs.Add("amount", new Vector3(0f, 10f, 0f));
                moveArgs.Add("time", this.bounceTime);
                moveArgs.Add("easetype", "easeOutCirc");
                iTween.MoveBy(this.reel.gameObject, moveArgs);
                return Yield(2, new WaitForSeconds(this.bounceTime));
            }
        }
    }
    /// <summary>
    /// Keeps the GameManager so each GetEnumerator call creates a fresh win-display state machine.
    /// </summary>
    [Serializable]
    internal sealed class AnimateWinningSlotsGenerator : GenericGenerator<YieldInstruction>
    {
        internal GameManager owner;
        public AnimateWinningSlotsGenerator(GameManager self_)
        {
            this.owner = self_;
        }

        public override IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new AnimateWinningSlotsEnumerator(this.owner);
        }

        [Serializable]
        internal sealed class AnimateWinningSlotsEnumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
        {
            /// <summary>
            /// winAmount and winText are per-display scratch. autoLineIndex, paylineIndex and
            /// scatterEnumerator persist across yields so a resumed state continues where it
            /// stopped.
            /// </summary>
            internal float winAmount;
            internal string winText;
            internal Reel reel;
            internal IEnumerator reelEnumerator;
            internal Payline payline;
            internal FinalResult result;
            internal LineToDraw lineToDraw;
            internal IEnumerator lineEnumerator;
            internal Slot scatterSlot;
            internal IEnumerator scatterEnumerator;
            internal Slot resetSlot;
            internal IEnumerator resetEnumerator;
            internal int autoLineIndex;
            internal int lineIndex;
            internal int movedIndex;
            internal int paylineIndex;
            internal Transform instance;
            internal IEnumerator instanceEnumerator;
            internal float scatterZ;
            internal Vector3 scatterPosition;
            internal int resetZ;
            internal Vector3 resetPosition;
            internal int movedZ;
            internal Vector3 movedPosition;
            internal int instanceZ;
            internal Vector3 instancePosition;
            internal GameManager owner;
            public AnimateWinningSlotsEnumerator(GameManager self_)
            {
                this.owner = self_;
            }

            /// <summary>
            /// Each numbered state names the step that runs when the coroutine resumes. The helper
            /// methods chain straight into one another and return through Yield when a step must
            /// wait. A helper returning false without a Yield ends the coroutine at once, and state
            /// 19 is the usual end after a final one-frame yield.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        // Leveling path with no valid results: fade-in, LevelUp and fade-out are
                        // each awaited in turn before buttons are restored.
                        return Yield(3, this.owner.StartCoroutine_Auto(this.owner.LevelUp()));
                    case 3:
                        return Yield(4, this.owner.StartCoroutine_Auto(this.owner.FadeOutReelScreen()));
                    case 4:
                        return this.RestoreButtons();
                    case 5:
                        return this.CheckBigWin();
                    case 6:
                        return this.CheckBonusRound();
                    case 7:
                        return Yield(8, this.owner.StartCoroutine_Auto(this.owner.BonusWin()));
                    case 8:
                        return this.ClearDrawnLines();
                    case 9:
                        return this.CheckAddedFreeSpins();
                    case 10:
                        return this.HighlightNextScatterSlot();
                    case 11:
                        return this.ResetScatterSlots();
                    case 12:
                        return this.ShowFiveOfAKinds();
                    case 13:
                        return this.FinishAutoSpinResults();
                    case 14:
                        return this.StartAnimatingWinningSlots();
                    case 15:
                        return this.ShowFreeSpinsMessage();
                    case 16:
                        return this.ShowPayline();
                    case 17:
                        return this.FinishPayline();
                    case 18:
                        return this.CheckAnimationEnd();
                    case 19:
                        YieldDefault(1);
                        return false;
                }
                return this.Begin();
            }

            /// <summary>
            /// slotsMoved is replaced with an empty list, so StartAnimatingWinningSlots resets only
            /// transforms added after this point. Each reel is then re-randomized.
            /// </summary>
            private bool Begin()
            {
                this.owner.slotsMoved = new System.Collections.Generic.List<Transform>();
                this.winAmount = 0f;
                this.winText = null;
                this.reelEnumerator = UnityRuntimeServices.GetEnumerator(this.owner.reels);
                while (this.reelEnumerator.MoveNext())
                {
                    object current = this.reelEnumerator.Current;
                    this.reel = (Reel) RuntimeServices.Coerce(current, typeof(Reel));
                    this.reel.RandomizeReel();
                    UnityRuntimeServices.Update(this.reelEnumerator, this.reel);
                }
                // With valid results, the fade-in is started without waiting and results are shown
                // at once. With none, a leveling round awaits the fade-in and level-up; otherwise
                // only buttons are restored.
                if ((this.owner.validResults > 0))
                {
                    this.owner.StartCoroutine_Auto(this.owner.FadeInReelScreen());
                    return this.ShowResults();
                }
                if (this.owner.levelingRound)
                {
                    return Yield(2, this.owner.StartCoroutine_Auto(this.owner.FadeInReelScreen()));
                }
                return this.RestoreButtons();
            }

            /// <summary>
            /// All buttons are enabled when neither free spins nor auto-spin is on. During
            /// auto-spin without free spins, only the spin button is enabled. Returning false ends
            /// the coroutine.
            /// </summary>
            private bool RestoreButtons()
            {
                if ((!this.owner.freeSpinning && !this.owner.autoSpin))
                {
                    this.owner.gameGUI.EnableGUIButtons();
                }
                if ((this.owner.autoSpin && !this.owner.freeSpinning))
                {
                    this.owner.gameGUI.EnableButton(this.owner.gameGUI.spinButton.gameObject);
                }
                return false;
            }

            private bool ShowResults()
            {
                this.owner.gameGUI.UpdateLabels();
                this.payline = null;
                this.result = null;
                this.owner.showingResults = true;
                if (this.owner.levelingRound)
                {
                    return Yield(5, this.owner.StartCoroutine_Auto(this.owner.LevelUp()));
                }
                return this.CheckBigWin();
            }

            private bool CheckBigWin()
            {
                // The round's total win is multiplier × betPerLine × payoutRatio, for example 40 ×
                // 0.5 × 1 = 20, checked against currentBet. A rating other than None is recomputed
                // with the same arguments and passed to BigWin, which is awaited before state 6
                // checks the bonus round.
                if ((this.owner.CheckForBigWin(((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio), this.owner.currentBet) != Win.None))
                {
                    return Yield(6, this.owner.StartCoroutine_Auto(this.owner.BigWin(this.owner.CheckForBigWin(((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio), this.owner.currentBet))));
                }
                return this.CheckBonusRound();
            }

            private bool CheckBonusRound()
            {
                // The bonus payline is drawn and awaited, then BonusWin is awaited in state 7, and
                // state 8 destroys every drawn line before the special-round checks.
                if ((this.owner.bonusRound && (this.owner.bonusRoundPayline != null)))
                {
                    return Yield(7, this.owner.StartCoroutine_Auto(this.owner.DrawLine(this.owner.bonusRoundPayline)));
                }
                return this.CheckSpecialRounds();
            }

            private bool ClearDrawnLines()
            {
                this.lineEnumerator = UnityRuntimeServices.GetEnumerator(this.owner.linesDrawn);
                while (this.lineEnumerator.MoveNext())
                {
                    object current = this.lineEnumerator.Current;
                    this.lineToDraw = (LineToDraw) RuntimeServices.Coerce(current, typeof(LineToDraw));
                    VectorLine.Destroy(ref this.lineToDraw.line);
                    UnityRuntimeServices.Update(this.lineEnumerator, this.lineToDraw);
                }
                // Each VectorLine is destroyed through its reference before linesDrawn itself is
                // replaced with an empty list.
                this.owner.linesDrawn = new System.Collections.Generic.List<LineToDraw>();
                return this.CheckSpecialRounds();
            }

            private bool CheckSpecialRounds()
            {
                // The card-gamble reward is set up without waiting, so a scatter round in the same
                // spin still runs right after.
                if ((!this.owner.freeSpinning && this.owner.cardGamblerRound))
                {
                    Debug.Log("Jeet gya bhai ");
                    UnityEngine.Object.Instantiate(this.owner.prefabs.CoinShower);
                    this.owner.cardGamblerButton.gameObject.SetActive(true);
                }
                // ScatterWin is awaited only outside free spins; state 9 then goes to the
                // added-free-spins check.
                if ((this.owner.scatterRound && !this.owner.freeSpinning))
                {
                    return Yield(9, this.owner.StartCoroutine_Auto(this.owner.ScatterWin()));
                }
                return this.CheckAddedFreeSpins();
            }

            /// <summary>
            /// When free spins were added, scatterEnumerator is created here, and
            /// HighlightNextScatterSlot consumes it one slot every 0.1 s via state 10.
            /// </summary>
            private bool CheckAddedFreeSpins()
            {
                if (!this.owner.hasAddedFreeSpins)
                {
                    return this.ShowPaylines();
                }
                this.owner.gameGUI.messagePanel.ShowText(this.owner.level.freeSpinsAward + " MORE FREE SPINS!");
                this.scatterEnumerator = UnityRuntimeServices.GetEnumerator(this.owner.scatterSlots);
                return this.HighlightNextScatterSlot();
            }

            private bool HighlightNextScatterSlot()
            {
                // Each scatter slot is moved to layer 9 and local z -2.1 and highlighted;
                // ResetScatterSlots later returns them to layer 8 and z 0.
                if (this.scatterEnumerator.MoveNext())
                {
                    object current = this.scatterEnumerator.Current;
                    this.scatterSlot = (Slot) RuntimeServices.Coerce(current, typeof(Slot));
                    this.scatterSlot.trans.gameObject.layer = 9;
                    UnityRuntimeServices.Update(this.scatterEnumerator, this.scatterSlot);
                    this.scatterZ = -2.1f;
                    this.scatterPosition = this.scatterSlot.trans.localPosition;
                    this.scatterPosition.z = this.scatterZ;
                    this.scatterSlot.trans.localPosition = this.scatterPosition;
                    UnityRuntimeServices.Update(this.scatterEnumerator, this.scatterSlot);
                    this.owner.StartCoroutine_Auto(this.owner.HighlightSlot(this.scatterSlot));
                    UnityRuntimeServices.Update(this.scatterEnumerator, this.scatterSlot);
                    return Yield(10, new WaitForSeconds(0.1f));
                }
                // The award is added once, after the last scatter slot, and a 2 s wait precedes
                // state 11.
                this.owner.player.freeSpins += this.owner.level.freeSpinsAward;
                this.owner.gameGUI.FreeSpinsCounter(this.owner.player.freeSpins);
                return Yield(11, new WaitForSeconds(2f));
            }

            private bool ResetScatterSlots()
            {
                // The layer and z reset applies only when validResults is above zero; otherwise
                // the scatter slots keep layer 9 and z -2.1.
                if ((this.owner.validResults > 0))
                {
                    this.resetEnumerator = UnityRuntimeServices.GetEnumerator(this.owner.scatterSlots);
                    while (this.resetEnumerator.MoveNext())
                    {
                        object current = this.resetEnumerator.Current;
                        this.resetSlot = (Slot) RuntimeServices.Coerce(current, typeof(Slot));
                        this.resetSlot.trans.gameObject.layer = 8;
                        UnityRuntimeServices.Update(this.resetEnumerator, this.resetSlot);
                        this.resetZ = 0;
                        this.resetPosition = this.resetSlot.trans.localPosition;
                        this.resetPosition.z = this.resetZ;
                        this.resetSlot.trans.localPosition = this.resetPosition;
                        UnityRuntimeServices.Update(this.resetEnumerator, this.resetSlot);
                    }
                }
                return this.ShowPaylines();
            }

            private bool ShowPaylines()
            {
                // Auto-spin shows totals and drawn lines once, then finishes. Manual play goes on
                // to cycle through each winning payline.
                if (!this.owner.autoSpin)
                {
                    return this.ShowManualPaylines();
                }
                this.autoLineIndex = 0;
                while (this.autoLineIndex < this.owner.bettingLines)
                {
                    this.payline = this.owner.paylines[this.autoLineIndex];
                    Debug.Log("payline" + this.payline);
                    // Only the first final result of a payline decides whether a line is set up
                    // for it.
                    if ((this.payline.finalResults.Count > 0))
                    {
                        this.result = this.payline.finalResults[0];
                        if (this.result.valid)
                        {
                            this.owner.SetupLine(this.payline);
                        }
                    }
                    this.autoLineIndex++;
                }
                if ((((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio) > 0f))
                {
                    this.owner.gameGUI.messagePanel.TotalPaid((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio);
                    this.winAmount = (this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio;
                    // Totals of 100 or more show without decimals, smaller ones with two: 150
                    // shows as 150 and 12.5 as 12.50, in the current culture's number format.
                    if ((this.winAmount >= 100f))
                    {
                        this.winText = ((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio).ToString("n0");
                    }
                    else
                    {
                        this.winText = ((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio).ToString("n2");
                    }
                    this.owner.StartCoroutine_Auto(this.owner.gameGUI.SplashText(this.owner.transform, this.winText, 1.5f, 1, new Vector3(0f, 0f, -6f), true));
                }
                // autoLineIndex is reset here and advanced inside ShowFiveOfAKinds, so after each
                // awaited FiveOfAKind, state 12 resumes the scan at the following payline.
                this.autoLineIndex = 0;
                return this.ShowFiveOfAKinds();
            }

            private bool ShowFiveOfAKinds()
            {
                while (this.autoLineIndex < this.owner.bettingLines)
                {
                    // The index advances before the check, so the payline just shown is not picked
                    // again on resume.
                    this.payline = this.owner.paylines[this.autoLineIndex++];
                    if (this.payline.fiveOfAKind)
                    {
                        return Yield(12, this.owner.StartCoroutine_Auto(this.owner.FiveOfAKind(this.payline)));
                    }
                }
                // Once every five-of-a-kind has been shown, DrawLines is awaited and state 13
                // finishes.
                return Yield(13, this.owner.StartCoroutine_Auto(this.owner.DrawLines()));
            }

            private bool FinishAutoSpinResults()
            {
                // The fade-out is not awaited; the spin button is re-enabled, and the one-frame
                // yield leads to state 19, which ends the coroutine.
                this.owner.StartCoroutine_Auto(this.owner.FadeOutReelScreen());
                this.owner.showingResults = false;
                this.owner.gameGUI.EnableButton(this.owner.gameGUI.spinButton.gameObject);
                return YieldDefault(19);
            }

            /// <summary>
            /// Manual path: totals first, then a line set up for each betting line with a valid
            /// first result, then DrawLines is awaited before state 14.
            /// </summary>
            private bool ShowManualPaylines()
            {
                this.owner.showingResults = true;
                if ((((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio) > 0f))
                {
                    this.owner.gameGUI.messagePanel.TotalPaid((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio);
                    this.winAmount = (this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio;
                    if ((this.winAmount >= 100f))
                    {
                        this.winText = ((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio).ToString("n0");
                    }
                    else
                    {
                        this.winText = ((this.owner.player.multiplier * this.owner.betPerLine) * this.owner.payoutRatio).ToString("n2");
                    }
                    this.owner.StartCoroutine_Auto(this.owner.gameGUI.SplashText(this.owner.transform, this.winText, 1.5f, 1, new Vector3(0f, 0f, -6f), true));
                }
                this.lineIndex = 0;
                while (this.lineIndex < this.owner.bettingLines)
                {
                    this.payline = this.owner.paylines[this.lineIndex];
                    Debug.Log("payline" + this.payline);
                    if ((this.payline.finalResults.Count > 0))
                    {
                        this.result = this.payline.finalResults[0];
                        if (this.result.valid)
                        {
                            this.owner.SetupLine(this.payline);
                        }
                    }
                    this.lineIndex++;
                }
                return Yield(14, this.owner.StartCoroutine_Auto(this.owner.DrawLines()));
            }

            private bool StartAnimatingWinningSlots()
            {
                // Every transform collected in slotsMoved goes back to layer 8 and local z 0
                // before animatingWinningSlots is turned on.
                this.movedIndex = 0;
                while (this.movedIndex < this.owner.slotsMoved.Count)
                {
                    this.owner.slotsMoved[this.movedIndex].gameObject.layer = 8;
                    this.movedZ = 0;
                    this.movedPosition = this.owner.slotsMoved[this.movedIndex].localPosition;
                    this.movedPosition.z = this.movedZ;
                    this.owner.slotsMoved[this.movedIndex].localPosition = this.movedPosition;
                    this.movedIndex++;
                }
                this.owner.showingResults = false;
                this.owner.animatingWinningSlots = true;
                // A one-frame yield separates the reset from the messages in state 15.
                return YieldDefault(15);
            }

            private bool ShowFreeSpinsMessage()
            {
                // All buttons are enabled only outside free spins and scatter rounds. A scatter
                // round instead enables the spin button and places a new start-free-spins message
                // under the bottom bar. During free spins without a scatter round, nothing is
                // enabled here.
                if ((!this.owner.freeSpinning && !this.owner.scatterRound))
                {
                    this.owner.gameGUI.EnableGUIButtons();
                }
                else if (this.owner.scatterRound)
                {
                    this.owner.gameGUI.EnableButton(this.owner.gameGUI.spinButton.gameObject);
                    this.owner.gameGUI.startFreeSpinsMessage = ((GameObject) UnityEngine.Object.Instantiate(this.owner.gameGUI.startFreeSpinsMessagePrefab, Vector3.zero, Quaternion.identity)).transform;
                    this.owner.gameGUI.startFreeSpinsMessage.parent = this.owner.gameGUI.bottomBar;
                    this.owner.gameGUI.startFreeSpinsMessage.localPosition = new Vector3(-241f, 234f, -8f);
                }
                return this.AnimateWinningSlots();
            }

            /// <summary>
            /// The payline cycle starts over from index 0 each time animatingWinningSlots is still
            /// true; when it is false, the screen fades out and the coroutine ends.
            /// </summary>
            private bool AnimateWinningSlots()
            {
                if (this.owner.animatingWinningSlots)
                {
                    this.paylineIndex = 0;
                    return this.NextPayline();
                }
                return this.FadeOutAndFinish();
            }

            private bool NextPayline()
            {
                // Skips paylines with no final results. A five-of-a-kind payline first awaits
                // FiveOfAKind, and state 16 then shows the same payline, because paylineIndex has
                // not advanced yet.
                while (this.paylineIndex < this.owner.bettingLines)
                {
                    this.payline = this.owner.paylines[this.paylineIndex];
                    if (this.payline.finalResults.Count > 0)
                    {
                        if (this.payline.fiveOfAKind)
                        {
                            return Yield(16, this.owner.StartCoroutine_Auto(this.owner.FiveOfAKind(this.payline)));
                        }
                        return this.ShowPayline();
                    }
                    this.paylineIndex++;
                }
                // After the last betting line, a one-frame yield leads to state 18. That yield
                // also keeps a cycle with no winning paylines from repeating within a single
                // frame.
                return YieldDefault(18);
            }

            private bool ShowPayline()
            {
                this.result = this.payline.finalResults[0];
                // Invalid results and Bonus-category results are skipped with no wait. Other
                // categories draw a line, but only Normal and Wild get the PaylinePaid message.
                if ((this.result.valid && (this.result.slot.slotCategory != SlotCategory.Bonus)))
                {
                    if ((this.result.slot.slotCategory == SlotCategory.Normal) || (this.result.slot.slotCategory == SlotCategory.Wild))
                    {
                        this.owner.gameGUI.messagePanel.PaylinePaid(this.paylineIndex + 1, (this.result.totalMultiplier * this.owner.betPerLine) * this.owner.payoutRatio);
                    }
                    this.owner.StartCoroutine_Auto(this.owner.DrawLine(this.payline));
                    this.winAmount = (this.result.totalMultiplier * this.owner.betPerLine) * this.owner.payoutRatio;
                    // A zero or negative line value shows the word BONUS instead of an amount.
                    if ((this.winAmount <= 0f))
                    {
                        this.owner.StartCoroutine_Auto(this.owner.gameGUI.SplashText(this.owner.transform, "BONUS", 1.2f, 0.8f, new Vector3(0f, 0f, -6f), false));
                    }
                    else
                    {
                        if ((this.winAmount >= 100f))
                        {
                            this.winText = this.winAmount.ToString("n0");
                        }
                        else
                        {
                            this.winText = this.winAmount.ToString("n2");
                        }
                        this.owner.StartCoroutine_Auto(this.owner.gameGUI.SplashText(this.owner.transform, this.winText, 1.2f, 0.8f, new Vector3(0f, 0f, -6f), false));
                    }
                    // Each shown payline stays up for 2 s; state 17 then cleans it up and moves
                    // on.
                    return Yield(17, new WaitForSeconds(2f));
                }
                this.paylineIndex++;
                return this.NextPayline();
            }

            /// <summary>
            /// Returns every instance of the shown result to local z 0 and layer 8, destroys the
            /// last drawn line and advances to the next payline.
            /// </summary>
            private bool FinishPayline()
            {
                this.instanceEnumerator = UnityRuntimeServices.GetEnumerator(this.result.instances);
                while (this.instanceEnumerator.MoveNext())
                {
                    object current = this.instanceEnumerator.Current;
                    this.instance = (Transform) RuntimeServices.Coerce(current, typeof(Transform));
                    this.instanceZ = 0;
                    this.instancePosition = this.instance.localPosition;
                    this.instancePosition.z = this.instanceZ;
                    this.instance.localPosition = this.instancePosition;
                    UnityRuntimeServices.Update(this.instanceEnumerator, this.instance);
                    this.instance.gameObject.layer = 8;
                    UnityRuntimeServices.Update(this.instanceEnumerator, this.instance);
                }
                this.owner.DestroyLastLine();
                this.paylineIndex++;
                return this.NextPayline();
            }

            private bool CheckAnimationEnd()
            {
                // During free spins the cycle runs once and then finishes; otherwise it restarts
                // through AnimateWinningSlots.
                if (this.owner.freeSpinning)
                {
                    return this.FadeOutAndFinish();
                }
                return this.AnimateWinningSlots();
            }

            private bool FadeOutAndFinish()
            {
                this.owner.StartCoroutine_Auto(this.owner.FadeOutReelScreen());
                return YieldDefault(19);
            }
        }
    }
    /// <summary>
    /// Keeps the GameManager so each GetEnumerator call creates a fresh auto-spin state machine.
    /// </summary>
    [Serializable]
    internal sealed class AutoSpinGenerator : GenericGenerator<YieldInstruction>
    {
        internal GameManager owner;
        public AutoSpinGenerator(GameManager self_)
        {
            this.owner = self_;
        }

        public override IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new AutoSpinEnumerator(this.owner);
        }

        [Serializable]
        internal sealed class AutoSpinEnumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
        {
            internal GameManager owner;
            public AutoSpinEnumerator(GameManager self_)
            {
                this.owner = self_;
            }

            /// <summary>
            /// The first entry toggles auto-spin. If it is already on, StopAutoSpin is started and
            /// this coroutine ends. Otherwise the entry swaps the button sprites, blanks the spin
            /// button's press and release message names and sets autoSpin. While autoSpin stays
            /// true, each Spin is awaited in state 2, followed by a 1 s pause in state 3, before
            /// the flag is checked again.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        return Yield(3, new WaitForSeconds(1f));
                    case 3:
                        break;
                    default:
                        if (this.owner.autoSpin)
                        {
                            this.owner.StartCoroutine_Auto(this.owner.StopAutoSpin());
                            YieldDefault(1);
                            return false;
                        }
                        // The spin button's tk2dUIItem message method names are set to empty
                        // strings, so its usual down and up messages are not sent while auto-spin
                        // runs.
                        this.owner.gameGUI.autoSpinMessage.SetSprite("autospin_stop");
                        ((tk2dSprite) this.owner.gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_stop");
                        ((tk2dUIItem) this.owner.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnDownMethodName = string.Empty;
                        ((tk2dUIItem) this.owner.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnUpMethodName = string.Empty;
                        this.owner.autoSpin = true;
                        break;
                }
                // When autoSpin turns false, the current Spin and the 1 s pause still complete
                // before the loop ends.
                if (this.owner.autoSpin)
                {
                    return Yield(2, this.owner.StartCoroutine_Auto(this.owner.Spin()));
                }
                YieldDefault(1);
                return false;
            }
        }
    }
    [Serializable]
    internal sealed partial class StopAutoSpinGenerator : GenericGenerator<object>
    {
        /// <summary>
        /// Keeps the GameManager so each enumerator created by GetEnumerator acts on that instance.
        /// </summary>
        internal GameManager owner;
        public StopAutoSpinGenerator(GameManager self_)
        {
            this.owner = self_;
        }

        public override IEnumerator<object> GetEnumerator()
        {
            return new StopAutoSpinEnumerator(this.owner);
        }

        [Serializable]
        internal sealed partial class StopAutoSpinEnumerator : GenericGeneratorEnumerator<object>, IEnumerator
        {
            internal GameManager owner;
            public StopAutoSpinEnumerator(GameManager self_)
            {
                this.owner = self_;
            }
        }
    }
}
