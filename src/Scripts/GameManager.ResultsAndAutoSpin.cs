/*
 * Ends each spin and presents its outcome. StopSpin settles one stopped reel, appends its rows to
 * globalResults and calls CalculatePossibilities, which scores that reel's column on every active
 * payline and then advances currentReel. Reels are therefore scored one column at a time.
 * AnimateWinningSlots later reads the paylines' finalResults to fade in the reel screen, run
 * level-up, big-win, bonus and scatter sequences, and draw or cycle the winning lines. The
 * auto-spin coroutines share the autoSpin, spinning and showingResults flags with those steps and
 * swap the spin button's message handlers, while the static helpers store player values under keys
 * prefixed "Player_".
 */
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	public virtual IEnumerator StopSpin(Reel reel)
	{
		// Any expectation effect from an earlier reel ends as soon as the next reel stops: its
		// sound object is destroyed and the scatter slots' tweens are halted.
		if (expectationSFXInstance)
		{
			expectationSFXInstance.gameObject.audio.Stop();
			Destroy(expectationSFXInstance.gameObject);
			expectationSFXInstance = null;
			foreach (Slot scatterSlot in scatterSlots)
			{
				iTween.Stop(scatterSlot.instance.gameObject);
			}
		}
		// Rows are appended in order, linesAmount entries per reel, so CalculatePossibilities can
		// find reel r, row k at index r * linesAmount + k.
		int row = 0;
		while (row < linesAmount)
		{
			Slot thisSlot = reel.results[row];
			globalResults.Add(reel.results[row]);
			if (thisSlot.slotCategory == SlotCategory.Bonus || thisSlot.slotCategory == SlotCategory.Wild)
			{
				StartCoroutine(HighlightSlot(thisSlot));
			}
			if (thisSlot.slotCategory == SlotCategory.Scatter)
			{
				++scatterCount;
				scatterSlots.Add(thisSlot);
				// The test is == rather than >=, so the expectation is created only on the stop
				// that brings the count to exactly two, not again for later scatters.
				if (scatterCount == 2)
				{
					CreateExpectations(thisSlot);
				}
				StartCoroutine(HighlightSlot(thisSlot));
			}
			row++;
		}
		// Scoring must follow the append above, because it reads this reel's rows out of
		// globalResults.
		CalculatePossibilities();
		float brakeTime = 0.3f;
		Vector3 reelPosition = reel.transform.position;
		// The reel is dropped 10 units and tweened back up by 10 over brakeTime with easeOutCirc,
		// which produces the braking bounce; the coroutine waits out that same brakeTime.
		reelPosition.y = reel.transform.position.y - 10;
		reel.transform.position = reelPosition;
		if ((bool)audioConfig.slotStoppedSFX && PlayerPrefsX.GetBool("Sound"))
		{
			AudioSource.PlayClipAtPoint(audioConfig.slotStoppedSFX, Camera.main.transform.position);
		}
		Hashtable reelParams = new Hashtable();
		reelParams.Add("amount", new Vector3(0, 10, 0));
		reelParams.Add("time", brakeTime);
		reelParams.Add("easetype", "easeOutCirc");
		iTween.MoveBy(reel.gameObject, reelParams);
		yield return new WaitForSeconds(brakeTime);
		// Whatever local y offset the reel still has is moved into each slot, and each slot's
		// local y is rounded to a whole unit. The reel is then reset to local y 0, so the slots
		// stay where they were drawn while the reel returns to its origin.
		float reelStoppedOn = reel.gameObject.transform.localPosition.y;
		foreach (Slot slot in reel.slots)
		{
			Vector3 slotPosition = slot.trans.position;
			slotPosition.y = slot.trans.position.y + reelStoppedOn;
			slot.trans.position = slotPosition;
			Vector3 slotLocalPosition = slot.trans.localPosition;
			slotLocalPosition.y = Mathf.RoundToInt(slot.trans.localPosition.y);
			slot.trans.localPosition = slotLocalPosition;
		}
		Vector3 reelLocalPosition = reel.transform.localPosition;
		reelLocalPosition.y = 0;
		reel.transform.localPosition = reelLocalPosition;
		// spinning counts reels still moving; StopAutoSpin waits for it to reach zero.
		spinning--;
		if (reel.gridGlow.gameObject.active)
		{
			reel.gridGlow.gameObject.SetActive(false);
		}
	}

	public virtual void CalculatePossibilities()
	{
		// slot2 keeps a wild's real sprite and multipliers while the wild temporarily takes on
		// another symbol's look; the values are restored further down.
		Slot slot2 = null;
		for (int i = 0; i < bettingLines; i++)
		{
			Payline payline = paylines[i];
			// Example: with linesAmount 3, currentReel 2 and positions[2] = 1, the slot is read
			// from globalResults[7].
			int position = currentReel * linesAmount + payline.positions[currentReel];
			Slot slot1 = globalResults[position];
			bool shouldSeeMultipliers = false;
			payline.slots.Add(slot1);
			// Once bonusRound is set, later bonus symbols are no longer counted on any payline.
			if (slot1.slotCategory == SlotCategory.Bonus && !bonusRound)
			{
				++payline.bonusCount;
				payline.bonusSlots.Add(slot1);
				// Three bonus symbols on one line trigger the bonus round. The result records the
				// transform of every bonus slot gathered so far on that line.
				if (payline.bonusCount >= 3)
				{
					bonusRound = true;
					bonusRoundPayline = payline;
					var finalResult = new FinalResult {
						slot = new Slot {
							sprite = slot1.sprite,
							multipliers = slot1.multipliers,
							slotCategory = slot1.slotCategory
						},
						quantity = payline.bonusCount,
						valid = true
					};
					foreach (Slot slot in payline.slots)
					{
						if (slot.slotCategory == SlotCategory.Bonus)
						{
							finalResult.instances.Add(slot.trans);
						}
					}
					validResults++;
					payline.finalResults.Add(finalResult);
				}
				else if (currentReel + 1 < reels.Count && payline.bonusCount == 2 )
				{
					CreateExpectations(slot1);
				}			
			}
			if (slot1.slotCategory == SlotCategory.Wild)
			{
				slot2 = new Slot {
					sprite = slot1.sprite,
					multipliers = slot1.multipliers
				};
				// From the second reel on, a wild takes the sprite and multipliers of the line's
				// current symbol unless that symbol is a bonus or scatter. The equality test below
				// then treats the wild as a match.
				if (currentReel > 0 && payline.possibility.slot.slotCategory != SlotCategory.Bonus && payline.possibility.slot.slotCategory != SlotCategory.Scatter)
				{
					slot1.sprite = payline.possibility.slot.sprite;
					slot1.multipliers = payline.possibility.slot.multipliers;
				}
			}
			// The chain grows when the sprite matches, or when the running symbol is a wild and
			// this slot is neither bonus nor scatter. Storing only non-wild slots lets a run that
			// started with wilds adopt the first real symbol it meets.
			if (payline.possibility.slot.sprite == slot1.sprite || (payline.possibility.slot.slotCategory == SlotCategory.Wild && slot1.slotCategory != SlotCategory.Bonus && slot1.slotCategory != SlotCategory.Scatter))
			{
				payline.possibility.quantity++;
				payline.possibility.instances.Add(payline.slots[currentReel].trans);
				if (slot1.slotCategory != SlotCategory.Wild)
				{
					payline.possibility.slot = slot1;
				}
			}
			else
			{
				// A mismatch starts a new chain at this reel. In leftToRight mode, a chain that
				// starts after reel 0 is set to -10. For example, starting at reel 1 of five reels
				// it can reach at most -7, so it never meets a multiplier threshold.
				payline.possibility.slot = slot1;
				if (leftToRight)
				{
					if (currentReel == 0)
					{
						payline.possibility.quantity = 1;
					}
					else
					{
						payline.possibility.quantity = -10;
					}
				}
				else
				{
					payline.possibility.quantity = 1;
				}
				payline.possibility.instances = new List<Transform>();
				payline.possibility.instances.Add(payline.slots[currentReel].trans);
				// A wild on the previous reel joins the new chain, adding one to the count and
				// adding that reel's transform. lastWasWild can only be true after a reel has been
				// scored, so currentReel - 1 is not negative here.
				if (payline.lastWasWild && slot1.slotCategory != SlotCategory.Bonus && slot1.slotCategory != SlotCategory.Scatter)
				{
					payline.possibility.quantity++;
					payline.possibility.instances.Add(payline.slots[currentReel - 1].trans);
				}
			}
			// The running count is compared with the x of the last entry in the symbol's
			// multipliers list. A symbol with no multipliers never produces a result here.
			if (payline.possibility.slot.multipliers.Count > 0)
			if (payline.possibility.quantity >= payline.possibility.slot.multipliers[payline.possibility.slot.multipliers.Count - 1].x)
			{
				shouldSeeMultipliers = true;
			}
			if (shouldSeeMultipliers)
			{
				bool hasMatch = false;
				// An existing result for the same sprite, or any existing result when this slot is
				// wild, is updated in place instead of being duplicated. The instances list
				// becomes the same object as the possibility's list, so later additions to the
				// chain show up in the result too.
				foreach (FinalResult result in payline.finalResults)
				{
					if (result.slot.sprite == slot1.sprite || slot1.slotCategory == SlotCategory.Wild)
					{
						result.quantity = payline.possibility.quantity;
						hasMatch = true;
						result.instances = payline.possibility.instances;
						break;
					}
				}
				// Bonus symbols are left out because bonus results are built in the bonus branch
				// above.
				if (!hasMatch && slot1.slotCategory != SlotCategory.Bonus)
				{
					var finalResult2 = new FinalResult {
						slot = new Slot {
							sprite = slot1.sprite,
							multipliers = slot1.multipliers,
							slotCategory = slot1.slotCategory
						},
						quantity = payline.possibility.quantity,
						instances = payline.possibility.instances
					};
					payline.finalResults.Add(finalResult2);
				}
			}
			// The wild's real look is restored after scoring. lastWasWild tells the next reel's
			// pass to pull this wild into a new chain.
			if (slot1.slotCategory == SlotCategory.Wild) {
				slot1.sprite = slot2.sprite;
				slot1.multipliers = slot2.multipliers;
				payline.lastWasWild = true;
			}
			else
			payline.lastWasWild = false;
		}
		// The next call scores the next column; this depends on reels being stopped and passed to
		// StopSpin in left-to-right order.
		currentReel++;
	}

	public virtual bool ReelContains(Reel reel, SlotCategory category)
	{
		foreach (Slot slot in reel.slots) {								  
			if (slot.slotCategory == category)
			return true;
		}
		return false;
	}
	
	public virtual IEnumerator FadeInReelScreen()
	{
		var sprite = (tk2dSlicedSprite)reelBlackScreen.GetComponent(typeof(tk2dSlicedSprite));
		// Alpha rises by 0.1 every 0.01 s until it reaches 0.85. Starting from 0, it stops at
		// about 0.9 after nine steps.
		while (sprite.color.a < 0.85f)
		{
			var color = sprite.color;
			color.a = sprite.color.a + 0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
	}
	
	public virtual IEnumerator FadeOutReelScreen()
	{
		var sprite = (tk2dSlicedSprite)reelBlackScreen.GetComponent(typeof(tk2dSlicedSprite));
		// Stepping down by 0.1 can overshoot below zero, so the alpha is set to exactly 0 after
		// the loop.
		while (sprite.color.a > 0)
		{
			var color = sprite.color;
			color.a = sprite.color.a - 0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		var finalColor = sprite.color;
		finalColor.a = 0;
		sprite.color = finalColor;
		yield return null;
	}
	
	public virtual void SetupLine(Payline payline)
	{
		Debug.Log("Called Setup Lines");
		float slotWidth = graphics.slotDimensions.x * graphics.globalSize;
		float slotHeight = graphics.slotDimensions.y * graphics.globalSize;
		// The array holds one point per reel plus a start cap and an end cap.
		Vector3[] points = new Vector3[payline.positions.Count + 2];
		for (int reelIndex = 0; reelIndex < payline.positions.Count; reelIndex++)
		{
			int pointIndex = reelIndex + 1;
			int slotRow = payline.positions[reelIndex];
			// The two half-slot-height terms cancel, so y = 420 - row * slotHeight. For example,
			// with slotHeight 100, row 2 gives y = 220, and reel 3 with slotWidth 150 gives x =
			// 450 - 578 = -128.
			points[pointIndex] = new Vector3(reelIndex * slotWidth - 578, -(slotRow * slotHeight) - slotHeight * 0.5f + 420 + slotHeight * 0.5f, -2.05f);
		}
		Vector2 endOffsets = new Vector2(0, 11);
		// The end caps extend half a slot beyond the first and last reel centres; the right cap is
		// pulled back a further 11 units.
		points[0] = new Vector3(points[1].x - slotWidth / 2 - endOffsets.x, points[1].y, points[1].z);
		points[payline.positions.Count + 1] = new Vector3(points[payline.positions.Count].x + slotWidth / 2 - endOffsets.y, points[payline.positions.Count].y, points[payline.positions.Count].z);
		var item = new LineToDraw {
			positions = points,
			payline = payline
		};
		linesToDraw.Add(item);
	}

	public virtual void Update()
	{
	}
	
	public virtual IEnumerator AnimateWinningSlots()
	{
		slotsMoved = new List<Transform>();
		float amtPaid;
		amtPaid = 0f;
		string amtPaidString = null;
		// The reels are randomized before any early exit, so this happens whether or not the spin
		// won.
		foreach (Reel eachReel in reels)
		{
			eachReel.RandomizeReel();
		}
		// With no valid results, only a pending level-up runs, behind a fade. The buttons are then
		// re-enabled to suit manual or auto play, and the coroutine ends. With wins, the fade-in
		// starts without waiting.
		if (validResults > 0)
		{
			StartCoroutine(FadeInReelScreen());
		}
		else
		{
			if (levelingRound)
			{
				yield return StartCoroutine(FadeInReelScreen());
				yield return StartCoroutine(LevelUp());
				yield return StartCoroutine(FadeOutReelScreen());
			}
			if (!freeSpinning && !autoSpin)
			{	
				gameGUI.EnableGUIButtons();
			}
			if (autoSpin && !freeSpinning)
			{
				gameGUI.EnableButton(gameGUI.spinButton.gameObject);
			}
			yield break;
		}
		gameGUI.UpdateLabels();
		Payline payline = null;
		FinalResult finalResult = null;		
		showingResults = true;
		if (levelingRound)
		{
			yield return StartCoroutine(LevelUp());
		}
		// The spin's total payout is player.multiplier * betPerLine * payoutRatio, and the same
		// expression is used for every total shown below.
		if (CheckForBigWin(player.multiplier * betPerLine * payoutRatio, currentBet) != Win.None)
		{
			yield return StartCoroutine(BigWin(CheckForBigWin(player.multiplier * betPerLine * payoutRatio, currentBet)));
		}
		if (bonusRound && bonusRoundPayline != null)
		{
			yield return StartCoroutine(DrawLine(bonusRoundPayline));
			yield return StartCoroutine(BonusWin());
			// Every drawn line is destroyed after the bonus sequence, and the list is replaced so
			// no stale entries remain.
			foreach (LineToDraw lineDrawn in linesDrawn)
			{
				Vectrosity.VectorLine.Destroy(ref lineDrawn.line);
			}
			linesDrawn = new List<LineToDraw>();
		}
		if (!freeSpinning && cardGamblerRound)
		{
			Debug.Log("Jeet gya bhai ");
			Instantiate(prefabs.CoinShower);
			cardGamblerButton.gameObject.SetActive(true);
		}
		if (scatterRound && !freeSpinning)
		{
			yield return StartCoroutine(ScatterWin());
		}
		if (hasAddedFreeSpins)
		{
			gameGUI.messagePanel.ShowText(level.freeSpinsAward + " MORE FREE SPINS!");
			foreach (Slot slot in scatterSlots)
			{
				// Scatter slots are moved to layer 9 and pulled forward to z -2.1 so they show
				// above the dimmed screen while they are highlighted one after another, 0.1 s
				// apart.
				slot.trans.gameObject.layer = 9;
				Vector3 raisedPosition = slot.trans.localPosition;
				raisedPosition.z = -2.1f;
				slot.trans.localPosition = raisedPosition;
				StartCoroutine(HighlightSlot(slot));
				yield return new WaitForSeconds(0.1f);
			}
			player.freeSpins += level.freeSpinsAward;
			gameGUI.FreeSpinsCounter(player.freeSpins);
			yield return new WaitForSeconds(2);
			if (validResults > 0)
			{
				foreach (Slot slot in scatterSlots)
				{
					slot.trans.gameObject.layer = 8;
					Vector3 restoredPosition = slot.trans.localPosition;
					restoredPosition.z = 0;
					slot.trans.localPosition = restoredPosition;
				}
			}
		}
		// In auto-spin the winning lines are drawn once, with no looping display, and the spin
		// button is re-enabled so the auto-spin loop can continue.
		if (autoSpin)
		{
			for (int i = 0; i < bettingLines; i++)
			{
				payline = paylines[i];
				Debug.Log("payline" + payline);
				if (payline.finalResults.Count > 0)
				{
					finalResult = payline.finalResults[0];
					if (finalResult.valid)
					{
						SetupLine(payline);
					}
				}
			}
			if (player.multiplier * betPerLine * payoutRatio > 0)
			{
				gameGUI.messagePanel.TotalPaid(player.multiplier * betPerLine * payoutRatio);
				amtPaid = player.multiplier * betPerLine * payoutRatio;
				// Totals of 100 or more are shown without decimals, and smaller ones with two. For
				// example, 1234.5 becomes "1,235" and 12.5 becomes "12.50", with separators set by
				// the current culture.
				if (amtPaid >= 100)
				{
					amtPaidString = (player.multiplier * betPerLine * payoutRatio).ToString("n0");
				}
				else
				{
					amtPaidString = (player.multiplier * betPerLine * payoutRatio).ToString("n2");
				}
				StartCoroutine(gameGUI.SplashText(transform, amtPaidString, 1.5f, 1, new Vector3(0, 0, -6), true));
			}
			for (int i = 0; i < bettingLines; i++)
			{
				if (paylines[i].fiveOfAKind)
				{
					yield return StartCoroutine(FiveOfAKind(paylines[i]));
				}
			}
			yield return StartCoroutine(DrawLines());
			StartCoroutine(FadeOutReelScreen());
			showingResults = false;
			gameGUI.EnableButton(gameGUI.spinButton.gameObject);
		}
		else
		{
			showingResults = true;
			if (player.multiplier * betPerLine * payoutRatio > 0)
			{
				gameGUI.messagePanel.TotalPaid(player.multiplier * betPerLine * payoutRatio);
				amtPaid = player.multiplier * betPerLine * payoutRatio;
				if (amtPaid >= 100)
				{
					amtPaidString = (player.multiplier * betPerLine * payoutRatio).ToString("n0");
				}
				else
				{
					amtPaidString = (player.multiplier * betPerLine * payoutRatio).ToString("n2");
				}
				StartCoroutine(gameGUI.SplashText(transform, amtPaidString, 1.5f, 1, new Vector3(0, 0, -6), true));
			}
			for (int i = 0; i < bettingLines; i++)
			{
				payline = paylines[i];
				Debug.Log("payline" + payline);
				if (payline.finalResults.Count > 0)
				{
					finalResult = payline.finalResults[0];
					if (finalResult.valid)
					{
						SetupLine(payline);
					}
				}
			}
			yield return StartCoroutine(DrawLines());
			// Transforms in slotsMoved, which is emptied at the start of this coroutine, are
			// returned to layer 8 and z 0.
			for (int i = 0; i < slotsMoved.Count; i++)
			{
				slotsMoved[i].gameObject.layer = 8;
				Vector3 movedPosition = slotsMoved[i].localPosition;
				movedPosition.z = 0;
				slotsMoved[i].localPosition = movedPosition;
			}
			showingResults = false;
			// The loop below replays each winning line until StopAllSlotAnimations clears this
			// flag or free spinning begins.
			animatingWinningSlots = true;
			yield return null;
			if (!freeSpinning && !scatterRound)
			{
				gameGUI.EnableGUIButtons();
			}
			else if (scatterRound)
			{			
				gameGUI.EnableButton(gameGUI.spinButton.gameObject);
				gameGUI.startFreeSpinsMessage = ((GameObject)Instantiate(gameGUI.startFreeSpinsMessagePrefab, Vector3.zero, Quaternion.identity)).transform;
				gameGUI.startFreeSpinsMessage.parent = gameGUI.bottomBar;
				gameGUI.startFreeSpinsMessage.localPosition = new Vector3(-241, 234, -8);
			}
			while (animatingWinningSlots)
			{
				for (int i = 0; i < bettingLines; i++)
				{
					payline = paylines[i];
					if (payline.finalResults.Count > 0)
					{
						if (payline.fiveOfAKind)
						{
							yield return StartCoroutine(FiveOfAKind(payline));
						}
						finalResult = payline.finalResults[0];
						if (finalResult.valid && finalResult.slot.slotCategory != SlotCategory.Bonus)
						{
							if (finalResult.slot.slotCategory == SlotCategory.Normal || finalResult.slot.slotCategory == SlotCategory.Wild)
							{
								// A line pays finalResult.totalMultiplier * betPerLine *
								// payoutRatio.
								gameGUI.messagePanel.PaylinePaid(i + 1, finalResult.totalMultiplier * betPerLine * payoutRatio);
							}
							else if (finalResult.slot.slotCategory == SlotCategory.Bonus)
							{
								gameGUI.messagePanel.ShowText("BONUS ROUND ON LINE " + (i + 1));
							}
							StartCoroutine(DrawLine(payline));
							amtPaid = finalResult.totalMultiplier * betPerLine * payoutRatio;
							if (amtPaid > 0)
							{
								if (amtPaid >= 100)
								{
									amtPaidString = amtPaid.ToString("n0");
								}
								else
								{
									amtPaidString = amtPaid.ToString("n2");
								}
								StartCoroutine(gameGUI.SplashText(transform, amtPaidString, 1.2f, 0.8f, new Vector3(0, 0, -6), false));
							}
							else
							{
								StartCoroutine(gameGUI.SplashText(transform, "BONUS", 1.2f, 0.8f, new Vector3(0, 0, -6), false));
							}
							// Each line stays on screen for two seconds. Its slots are then reset
							// and the line is removed before the next line is shown.
							yield return new WaitForSeconds(2);
							foreach (Transform ins in finalResult.instances)
							{
								Vector3 instancePosition = ins.localPosition;
								instancePosition.z = 0;
								ins.localPosition = instancePosition;
								ins.gameObject.layer = 8;
							}
							DestroyLastLine();
						}
					}
				}
				// This yield keeps the loop from locking up a frame when no payline has a result
				// to show.
				yield return null;
				if (freeSpinning)
				{
					break;
				}
			}
			StartCoroutine(FadeOutReelScreen());
		}
		yield return null;
	}
	
	public virtual void DestroyLastLine()
	{
		Vectrosity.VectorLine.Destroy(ref line);
	}

	public virtual void StopAllSlotAnimations()
	{
		StartCoroutine(FadeOutReelScreen());
		animatingWinningSlots = false;
		// The loop works on the finalResults field rather than on each payline's list. It stops
		// tweens and restores scale and depth on every slot instance recorded there.
		foreach (FinalResult finalResult in finalResults)
		{
			foreach (Transform slotTransform in finalResult.instances)
			{
				iTween.Stop(slotTransform.gameObject);
				slotTransform.localScale = new Vector3(1, 1, 1);
				Vector3 slotPosition = slotTransform.localPosition;
				slotPosition.z = 0;
				slotTransform.localPosition = slotPosition;
			}
		}
	}

	public static void SavePlayerInfo(string label, string value)
	{
		// All player keys share the "Player_" prefix. The loaders below return PlayerPrefs'
		// defaults (0, 0 or an empty string) for keys that were never saved.
		PlayerPrefs.SetString("Player_" + label, value);
	}
	
	public static void SavePlayerInfo(string label, int value)
	{
		PlayerPrefs.SetInt("Player_" + label, value);
	}
	
	public static void SavePlayerInfo(string label, float value)
	{
		PlayerPrefs.SetFloat("Player_" + label, value);
	}
	
	public static int LoadPlayerInt(string label)
	{
		return PlayerPrefs.GetInt("Player_" + label);
	}
	
	public static float LoadPlayerFloat(string label)
	{
		return PlayerPrefs.GetFloat("Player_" + label);
	}
	
	public static string LoadPlayerString(string label)
	{
		return PlayerPrefs.GetString("Player_" + label);
	}
	
	public virtual void ClearPlayerInfo()
	{
		// DeleteAll removes every stored preference, not only the "Player_" keys.
		PlayerPrefs.DeleteAll();
	}

	public virtual void SpinButtonDown()
	{
		spinButtonTimer = 0;
	}
	
	public virtual void SpinButtonUp()
	{
		spinButtonTimer = -1;
	}

	public virtual IEnumerator AutoSpin()
	{
		// The method is a toggle. Turning auto-spin on clears the button's down and up handlers,
		// so releasing the button does not also start a manual Spin. Spins then repeat one second
		// apart until autoSpin is cleared.
		if (!autoSpin)
		{
			gameGUI.autoSpinMessage.SetSprite("autospin_stop");
			((tk2dSprite)gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_stop");
			((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnDownMethodName = string.Empty;
			((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnUpMethodName = string.Empty;
			autoSpin = true;
			while (autoSpin)
			{
				yield return StartCoroutine(Spin());
				yield return new WaitForSeconds(1);
			}
		}
		else
		{
			// A second call while auto-spin is running hands off to StopAutoSpin.
			StartCoroutine(StopAutoSpin());
		}
		yield break;
	}
	
	public virtual IEnumerator StopAutoSpin()
	{
		gameGUI.autoSpinMessage.SetSprite("autospin_hold");
		((tk2dSprite)gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_off");
		((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = string.Empty;
		// Clearing the flag lets the AutoSpin loop exit after its current Spin finishes.
		autoSpin = false;
		gameGUI.DisableButton(gameGUI.spinButton.gameObject);
		if (spinning > 0)
		{
			// The button stays disabled until every reel has stopped and the results display has
			// ended. It is left disabled if a bonus round was triggered.
			while (spinning > 0 || showingResults)
			{
				yield return null;
			}
			if (!bonusRound)
			{
				gameGUI.EnableButton(gameGUI.spinButton.gameObject);
			}
		}
		else
		{
			gameGUI.EnableGUIButtons();
		}
		((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnDownMethodName = "DownAutoSpin";
		((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnUpMethodName = "UpAutoSpin";
		// The restored handler names are sent as messages to this object and reach DownAutoSpin
		// and UpAutoSpin.
		yield break;
	}
	
	public virtual IEnumerator DownAutoSpin()
	{
		spinButtonPressed = true;
		float timer = 0;
		// Holding the button for 0.5 s starts auto-spin. If it is released sooner, UpAutoSpin
		// clears spinButtonPressed, ends this wait and starts a normal spin.
		while (timer < 0.5f && spinButtonPressed)
		{
			timer += Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}
		if (spinButtonPressed)
		{
			gameGUI.DisableGUIButtons();
			StartCoroutine(AutoSpin());
			// The spin button is re-enabled a second later so it can be pressed to stop auto-spin.
			yield return new WaitForSeconds(1);
			gameGUI.EnableButton(gameGUI.spinButton.gameObject);
		}
		yield break;
	}
	
	public virtual void UpAutoSpin()
	{
		spinButtonPressed = false;
		StartCoroutine(Spin());
	}

	public virtual void PauseFreeSpins()
	{
		freeSpinsPaused = true;
		// StopCoroutine with a string stops only coroutines started with StartCoroutine and that
		// same name.
		StopCoroutine("FreeSpins");
	}
}
