using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Vectrosity;

public partial class GameManager : MonoBehaviour {
	
	// The main Spin coroutine - Calls all the others like AnimateReelSpin - Also checks for wins and removes slots after results found
	public virtual IEnumerator Spin() {
		// Calls made while spinning or showing results do nothing. The auto-spin loop and
		// UpAutoSpin rely on this.
		if (spinning == 0 && !showingResults) { 	// We are not spinning, and not showing results
			CalculateBetPerLine();					// We must always calculate the bet per line, because the player could have changed the amount of lines he bets
			
			// The player needs at least the first entry of level.bets unless free spinning.
			if (player.currentCash < level.bets[0] && !freeSpinning) {
				generalGUI.ToggleOutOfCoins();
				ParseSaver.UpsightAnnounceAds("no_coins", false);
				
				if (autoSpin) {
					StartCoroutine(StopAutoSpin());
				}
				
				yield break;		// If the player doesn't have any coins and it's not freespinning, it is not possible to spin - Return
			}
			
			// Character Popups
			if (LoadPlayerInt("Spins") == LoadPlayerInt("NextCharacterRandomLine")) {
				// The next popup is scheduled 20 to 49 spins later, since the integer maximum is
				// exclusive.
				SavePlayerInfo("NextCharacterRandomLine", LoadPlayerInt("NextCharacterRandomLine") + UnityEngine.Random.Range(20, 50));
				if (characterPopup) {
					StartCoroutine(CharacterLine(characterPopup.randomLines));
				}
			}
			
			// Fixar resultados
			if (GetComponent(typeof(ResultsManager))) {
				// fixDice runs from 0 to 99, so the chance is (fixChance + 1)% once fixChance is
				// at least 0. A negative fixChance never fires.
				int fixDice = UnityEngine.Random.Range(0, 100);
				if (fixDice <= fixChance) {
					ResultsManager resultsManager = GetComponent(typeof(ResultsManager)) as ResultsManager;
					int typeDice = UnityEngine.Random.Range(0, 100);
					// Split of typeDice: 0-10 EpicWin, 11-30 ScatterWin, 31-60 BonusWin, 61-99
					// BigWin.
					if (typeDice <= 10) resultsManager.resultType = ResultType.EpicWin;
					else if (typeDice > 10 && typeDice <= 30) resultsManager.resultType = ResultType.ScatterWin;
					else if (typeDice > 30 && typeDice <= 60) resultsManager.resultType = ResultType.BonusWin;
					else resultsManager.resultType = ResultType.BigWin;
					
					@fixed = true;
					
					Debug.Log("Fixando uma " + resultsManager.resultType);
					
					fixChance = 0;
					
					PlayerPrefs.SetInt("FX", PlayerPrefs.GetInt("FX") + 1);
				} else {
					Debug.Log("Dice: " + fixDice);
				}
			}
			
			StartCoroutine(AnimateLevelXPPins());
			
			// Analytics TotalGames e FinalBalance
			gamesPlayed++; 								// Increase amount of games the player played in THIS level only
			PlayerPrefs.SetInt("Games_Played", PlayerPrefs.GetInt("Games_Played") + 1);	// TOTAL amount of games
			PlayerPrefs.SetInt(level.Name + "Games_Played", PlayerPrefs.GetInt(level.Name + "Games_Played") + 1);	// Games per level
			
			gameGUI.DisableGUIButtons();				// Disable any interaction with the Game GUI
			
			(gameGUI.lastWinLight.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator).Stop();
			gameGUI.lastWinLight.SetSprite("win_lights_off");	// Make sure to always turn off the light indicator
			
			StartCoroutine(gameGUI.messagePanel.HidePanel());	// Hide the Win Information Panel on the right
			
			// Reseting all variables
			foreach(LineToDraw lineDrawn in linesDrawn) {
				VectorLine.Destroy(ref lineDrawn.line);
			}
			
			VectorLine.Destroy(ref line);					// Destroy last created line - Might not be the same as all lines to draw this spin though
			
			linesToDraw = new List<LineToDraw>(); 			// Clear the list - Will be filled again via CheckForWin coroutine
			linesDrawn =  new List<LineToDraw>();     		// Clear the other list as well
			globalResults = new List<Slot>();				// Clear global results
			
			showingResults = false;							// Now we can bet again
			cardGamblerRound = false;						// Reseting Card Gambler round flag
			cardGamblerButton.gameObject.SetActive(false);	// Disabling Card Gambler gui button
			validResults = 0;								// Reseting valid lines count
			scatterCount = 0;								// Reseting scatter slot amount
			bonusRound = false;								// Reseting bonus round flag
			bonusRoundPayline = null;						// Reseting bonus round payline
			scatterRound = false;							// Reseting scatter round flag
			scatterSlots = new List<Slot>();				// Clearing scatter slots
			// CalculatePossibilities indexes by currentReel, so it must restart at 0 before any
			// reel stops.
			currentReel = 0;								// Resets the current reel for the free spins game
			hasAddedFreeSpins = false;						// Re-enabling the free spins adding loop
			player.multiplier = 0;							// Resetting the global multiplier
			
			if (gameGUI.splashTextInstance) Destroy(gameGUI.splashTextInstance.gameObject); // Destroy splash message created through a character popup if there is one on screen
			
			foreach (Reel reel in reels) {
				reel.waiting = false;
				reel.gridGlow.gameObject.SetActive(false);				// Making sure the Reel Glow is off
			}
			
			foreach (Payline payline in paylines) {
				payline.fiveOfAKind = false;						// Reseting five of a kind flag
				payline.slots = new List<Slot>(); 					// Clearing all the slots for each payline from the last spin 
				payline.bonusSlots = new List<Slot>();				// Clearing the bonus slots
				payline.possibility = new Possibility();			// Reseting the possibility information
				payline.possibility.slot = new Slot();
				payline.possibility.slot.sprite = null;
				payline.finalResults = new List<FinalResult>();		// Clearing the list of all (reel)-accurate possibilities
				payline.lastWasWild = false;						// Resetting lastWild flag
				payline.bonusCount = 0;								// Resetting bonus count
			}
			
			StopCoroutine("AnimateWinningSlots"); 					// We must stop this before stopping the slot animations
			
			StopAllSlotAnimations(); 								// Stop all slot animations to ready for next spin
			
			finalResults = new List<FinalResult>(); 				// Reseting final results
			
			foreach(Transform trans in slotsMoved) {
				Vector3 localPosition = trans.localPosition;
				localPosition.z = 0; 								// Always set the slot's z position to 0 before another spin
				trans.localPosition = localPosition;
				Vector3 localEulerAngles = trans.localEulerAngles;
				localEulerAngles.y = 0; 							// Reseting Slot rotation
				trans.localEulerAngles = localEulerAngles;
				trans.localScale = new Vector3(1, 1, 1);			// Reseting Slot scale
				trans.gameObject.layer = 8;							// Back to Slots Layer
			}
			
			slotsMoved = new List<Transform>();						// Like resetting the 3D image
			
			// Player has to pay to spin
			if (player.freeSpins <= 0) {
				AdjustGold(-currentBet);
				PlayerPrefs.SetFloat(level.Name + "_Balance", PlayerPrefs.GetFloat(level.Name + "_Balance") - currentBet);
			} else {
				player.freeSpins--;
				gameGUI.FreeSpinsCounter(player.freeSpins);
			}
			
			StartCoroutine(AdjustExperience(currentBet * player.XPMultiplier * PlayerPrefs.GetFloat("DifficultyRatio")));
			
			gameGUI.UpdateLabels();
			
			if (audioConfig.spinButtonSFX && PlayerPrefsX.GetBool("Sound")) {
				AudioSource.PlayClipAtPoint(audioConfig.spinButtonSFX, Camera.main.transform.position);	// Play SFX
			}
			
			StartCoroutine(((SpinButton)gameGUI.spinButton.GetComponent(typeof(SpinButton))).AnimateGears());
			
			// Adjust spin button sprite
			if (autoSpin) {
				((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "StopAutoSpin";
				((tk2dSprite)gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_stop");
			} else if (freeSpinning) {
				((tk2dSprite)gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_free");
			} else {
				((tk2dSprite)gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_pressed");
			}
			
			// Analytics
			SavePlayerInfo("Spins", LoadPlayerInt("Spins") + 1);
			SavePlayerInfo(level.Name + "Spins", LoadPlayerInt(level.Name + "Spins") + 1);
			
			if (!freeSpinning) prevBet = currentBet;
			
			randomTimes = new List<float>();
			
			// Goes up once per reel below and down once per StopSpin.
			spinning = 0;											// Reset spinning value
			
			if (@fixed && GetComponent(typeof(ResultsManager))) {
				ResultsManager resultsManager = GetComponent(typeof(ResultsManager)) as ResultsManager;
				int randomPaylineIndex = UnityEngine.Random.Range(0, paylines.Count);
				Payline randomPayline = paylines[UnityEngine.Random.Range(0, paylines.Count)];
				
				string bonusSlotSprite = null;
				string scatterSlotSprite = null;
				string mehSlotSprite = null;
				string bigSlotSprite = null;
				string epicSlotSprite = null;
				
				foreach (Slot slot in slotsConfig) {
					if (slot.slotCategory == SlotCategory.Bonus) bonusSlotSprite = slot.sprite;
					else if (slot.slotCategory == SlotCategory.Scatter) scatterSlotSprite = slot.sprite;
					else if (slot.slotCategory == SlotCategory.Normal) {
						if (CheckRelativeSlotStrength(slot) == 0) mehSlotSprite = slot.sprite;
						else if (CheckRelativeSlotStrength(slot) == 1) bigSlotSprite = slot.sprite;
						else if (CheckRelativeSlotStrength(slot) == 2) epicSlotSprite = slot.sprite;
					}
				}
				
				for (var i = 0; i < reels.Count; i++) {
					spinning++;
					
					Reel reel = reels[i];
					
					reel.startPositionY = reel.transform.position.y; 		// Save the started position of this specific reel
					
					Wish resultExpected = resultsManager.wish;
					ResultType resultType = resultsManager.resultType;
			
					if (resultType == ResultType.BonusWin) {
						resultExpected.slotSprite = bonusSlotSprite;
						resultExpected.amount = 5;
					} else if (resultType == ResultType.ScatterWin) {
						resultExpected.slotSprite = scatterSlotSprite;
						resultExpected.amount = 5;
					} else if (resultType == ResultType.Win50) {
						resultExpected.slotSprite = mehSlotSprite;
						if (bettingLines > 30) resultExpected.amount = 4;
						else resultExpected.amount = 3;
					} else if (resultType == ResultType.BigWin) {
						resultExpected.slotSprite = bigSlotSprite;
						if (bettingLines > 30) resultExpected.amount = 5;
						else resultExpected.amount = 4;
					} else if (resultType == ResultType.EpicWin) {
						resultExpected.slotSprite = epicSlotSprite;
						if (bettingLines > 30) resultExpected.amount = 5;
						else resultExpected.amount = 4;
					}
					
					bool foundSlot = false;
					// The first `amount` reels are steered to land the wished sprite on
					// randomPayline's row. Example: 20 slots, match at s = 5, row 1, reel 2 gives
					// 20 - 5 + 1 + 40 = 56 rolls. The count * i term adds one full turn per reel
					// index. If a sprite appears twice, the last match is used.
					if (i < resultExpected.amount) {
						for (int s = 0; s < reel.slots.Count; s++) {			// For each reel, find the wished slot so it lands on the selected payline
							if (reel.slots[s].sprite == resultExpected.slotSprite) {
								reel.rolls = reel.slots.Count - s + randomPayline.positions[i] + (reel.slots.Count * i);		// -s +p +(c*i)
								
								Debug.Log("fileira " + i + " terá de rodar " + s + " vezes para encontrar o " + resultExpected.slotSprite + " para encaixar na posição " + randomPayline.positions[i]);
								
								foundSlot = true;
							}
						}
						
						if (!foundSlot) reel.rolls = UnityEngine.Random.Range(5, 10) + (reel.slots.Count * i);
						else foundSlot = false;
					} else {
						int randomSlotIndex = 0;
						// Makes up to ten tries. If none finds another Normal sprite, the last
						// random index is used anyway.
						for (int s = 0; s < 10; s++) {			// For each reel, find anything other than what was wished to fit in the selected rands
							randomSlotIndex = UnityEngine.Random.Range(0, reel.slots.Count);
							if (reel.slots[randomSlotIndex].sprite != resultExpected.slotSprite && reel.slots[randomSlotIndex].slotCategory == SlotCategory.Normal) {
								Debug.Log("Na fileira " + i + " e na posição " + randomPayline.positions[i] + " irá cair um " + reel.slots[randomSlotIndex].sprite);
								break;
							}
						}
						
						reel.rolls = reel.slots.Count - randomSlotIndex + randomPayline.positions[i] + (reel.slots.Count * i);
					}
					
					StartCoroutine(StartSpinning(reel));					// Start spinning the current reel
				}
				
				@fixed = false;
			} else {
				for (var i = 0; i < reels.Count; i++) {
					spinning++;
					
					Reel reel = reels[i];
					reel.startPositionY = reel.transform.position.y; 		// Save the started position of this specific reel
					
					// Each reel rolls 5 to 9 more times than the one before it.
					if (i - 1 >= 0) reel.rolls = reels[i - 1].rolls + UnityEngine.Random.Range(5, 10);
					else reel.rolls = UnityEngine.Random.Range(5, 10); // Previous reel's rolls + 5-9 rolls per reel
					
					StartCoroutine(StartSpinning(reel)); 					// Start spinning the current reel
				}
			}
			
			while (spinning > 0) {	// Wait while spinning
				yield return new WaitForSeconds(0.1f); // Update only every 1/10 of a second
				
				// Turn the spin button off until all wins are calculated
				if (spinning < reels.Count && !autoSpin && !freeSpinning) {
					((tk2dSprite)gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_off");										
				}
			}
			
			// bump up bet if last bet is greater than player can afford, go through all levels until we find one that works
			if (!freeSpinning) {
				if (prevBet <= player.currentCash) {
					currentBet = prevBet;
				} else {
					for (int i = level.bets.Count - 1; i >= 0; i--) {
						if (player.currentCash >= level.bets[i]) {
							currentBet = level.bets[i];
							betIndex = i;
							gameGUI.UpdateLabels();
							break;
						}
					}
				}
			} 
			
			
			// StartCoroutine runs WinCheck up to its first yield. AnalyzeResults only yields at
			// its end, so the payout and validResults are set before AnimateWinningSlots starts.
			StartCoroutine(WinCheck());								// Go check for wins in the results
			yield return StartCoroutine(AnimateWinningSlots()); 	// Finally, Win check and animate wins!
			
			yield return null;
		}	
	}
	
	// Checks the relative slot strength (Win50 to EpicWin) - 0 for lowest strength, 1 for medium and 2 for high strength - We assume length divides by 3
	public virtual int CheckRelativeSlotStrength(Slot slot) {
		// A slot missing from the list has IndexOf -1 and returns 0. With 9 entries, indices 0-2
		// return 0, 3-5 return 1 and 6-8 return 2.
		int slotIndex = slotsPerStrength.IndexOf(slot);
		
		if (slotIndex < slotsPerStrength.Count / 3) {
			return 0;
		} else if (slotIndex >= slotsPerStrength.Count / 3 && slotIndex < slotsPerStrength.Count / 3 * 2) {
			return 1;
		} else if (slotIndex > slotsPerStrength.Count / 3)
			return 2;
		else
			return 0;
	}
	
	public virtual float CalculateSlotStrength(List<Vector2> multipliers) {
		float totalMultiplier = 0;
		for (var i = 0; i < multipliers.Count; i++) {
			totalMultiplier += multipliers[i].y;
		}
		// Example: y values 10, 20 and 30 with 20 lines give 20 / 20 = 1. An empty list gives NaN.
		return totalMultiplier / multipliers.Count / bettingLines; // This return a number between 0 to 4 (Usually but can be higher)
	}
	
	public virtual void ResetReel(Reel reel) {
		reel.slots = new List<Slot>();
	}
		
	// Check the results for any possible winnings
	public virtual IEnumerator WinCheck() {
		// During free spins, the award and its stat are counted once per spin through
		// hasAddedFreeSpins.
		if (CheckForScatter(globalResults)) {	// Check for scatter through globalResults instead of paylines - Use the finalResults after AnalyzeResults coroutine
			if (freeSpinning) {
				if (!hasAddedFreeSpins) {
					hasAddedFreeSpins = true;
					PlayerPrefs.SetInt(level.Name + "ScatterWins", PlayerPrefs.GetInt(level.Name + "ScatterWins") + 1);
				}
			} else {
				scatterRound = true;
			}
		}
		
		for (int i = 0; i < bettingLines; i++) {							// Do it for as many times as we're betting
			Payline payline = paylines[i];
			List<Slot> results = new List<Slot>();
			
			for (int currColumn = 0, pos = 0; pos < payline.positions.Count; currColumn += linesAmount, pos++) {
				Slot newResult = globalResults[currColumn + (int)payline.positions[pos]];
				results.Add(newResult);
			}
		}
		
		yield return StartCoroutine(AnalyzeResults());
		
		yield return null;
	}
	
	public virtual bool CheckForScatter(List<Slot> results) {
		if (scatterCount >= 3) {
			validResults++;						// Add a valid line..
			return true;
		} else return false;
	}
	
	public virtual IEnumerator AnalyzeResults() {
		for (int i = 0; i < bettingLines; i++) {
			Payline payline = paylines[i];
			
			if (payline.finalResults.Count > 0) {
				if (payline.finalResults[0].slot.slotCategory == SlotCategory.Scatter) {
					continue;
				}
				
				// The result with the highest totalMultiplier is moved to index 0, and later code
				// reads only that entry.
				FinalResult validFinalResult = payline.finalResults[0];
				foreach (FinalResult finalResult in payline.finalResults.ToArray()) {
					if (finalResult.quantity == 5) payline.fiveOfAKind = true;
					
					if (finalResult.totalMultiplier > validFinalResult.totalMultiplier) {
						validFinalResult = finalResult;
						payline.finalResults[0] = finalResult;
					}
				}
				
				foreach (Vector2 multiplier in validFinalResult.slot.multipliers) {				// For each amount and multiplier in the slot's multipliers list
					// Pays only on an exact quantity match. The (int) cast drops fractions, so a y
					// of 2.5 pays 2.
					if (validFinalResult.quantity == multiplier.x) {							// If the amount of slots matches the current multiplier's amount..
						player.multiplier = (int)(player.multiplier + multiplier.y); 			// Adds this "x contiguous" multiplier
						payline.finalResults[0].totalMultiplier = (int)multiplier.y;
						validFinalResult.valid = true;											// This result is valid! Mark as true.
						validResults++;															// Add a valid line..
												
						if (validFinalResult.quantity > 2 && !cardGamblerRound && validFinalResult.slot.slotCategory != SlotCategory.Bonus) {		// If there's 3 or more slots, enable Card Gambler
							cardGamblerRound = true;
						}
					}
				}
			}
		}
		
		// Player lost or won?
		if (player.multiplier > 0 || bonusRound || scatterRound) {
			(gameGUI.lastWinLight.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator).Play("LastWin_Win");
			PlayerPrefs.SetInt("WinStreak", PlayerPrefs.GetInt("WinStreak") + 1);
			PlayerPrefs.SetInt("LoseStreak", 0);
		}
		else { 
			(gameGUI.lastWinLight.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator).Play("LastWin_Lose");
			if (!freeSpinning) player.lastWin = 0;
			PlayerPrefs.SetInt("WinStreak", 0);
			PlayerPrefs.SetInt("LoseStreak", PlayerPrefs.GetInt("LoseStreak") + 1);
			// Each loss raises fixChance. Example: ten losses from 0 above level 6 give 50, which
			// is a 51% chance on the next spin.
			if (player.level > 6) fixChance += 5;
			else fixChance += 2;
		}

		if (freeSpinning) {
			player.freeSpinsCash += player.multiplier * betPerLine * payoutRatio;
			player.lastWin += player.multiplier * betPerLine * payoutRatio;
			// The win sound is only played for wins below 10 times the bet.
			if (player.multiplier * betPerLine * payoutRatio > 0 && player.multiplier * betPerLine * payoutRatio < currentBet * 10) {
				if (audioConfig.winSFX && PlayerPrefsX.GetBool("Sound")) {
					AudioSource.PlayClipAtPoint(audioConfig.winSFX, Camera.main.transform.position);	// Play SFX
				}
			}
		} else {
			AdjustGold(player.multiplier * betPerLine * payoutRatio);
			if (player.multiplier * betPerLine * payoutRatio > 0) {
				gamesWon++;
				PlayerPrefs.SetInt("Games_Won", PlayerPrefs.GetInt("Games_Won") + 1);	// TOTAL amount of games won
				PlayerPrefs.SetInt(level.Name + "Games_Won", PlayerPrefs.GetInt(level.Name + "Games_Won") + 1);	// Games won per level
				PlayerPrefs.SetFloat(level.Name + "_Balance", PlayerPrefs.GetFloat(level.Name + "_Balance") + player.multiplier * betPerLine * payoutRatio);
			}
			
			if (player.multiplier * betPerLine * payoutRatio > 0 && player.multiplier * betPerLine * payoutRatio < currentBet * 10) {
				if (audioConfig.winSFX && PlayerPrefsX.GetBool("Sound")) {
					AudioSource.PlayClipAtPoint(audioConfig.winSFX, Camera.main.transform.position);	// Play SFX
				}
			}
			
			player.lastWin = player.multiplier * betPerLine * payoutRatio;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Thresholds: BigWin from 10 to under 15 times the bet, MegaWin from 15 to under 20, and
	/// EpicWin from 20 up. Example: a bet of 100 with a prize of 1600 gives MegaWin and sets
	/// fixChance to -20.
	/// </summary>
	public virtual Win CheckForBigWin(float totalPrize, float bet) {
		Win result = new Win();
		
			if (totalPrize >= bet * 10 && totalPrize < bet * 15) {
				result = Win.BigWin;
				fixChance = 0;
			} else if (totalPrize >= bet * 15 && totalPrize < bet * 20) {
				result = Win.MegaWin;
				fixChance = -20;
			} else if (totalPrize >= bet * 20) {
				fixChance = -50;
				result = Win.EpicWin;
			}
		
		return result;
	}
}
