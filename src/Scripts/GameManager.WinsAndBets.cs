using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Only MegaWin and EpicWin swap the sprite. BigWin keeps the prefab's own sprite and uses a
	/// narrower star spread of ±340.
	/// </summary>
	public virtual IEnumerator BigWin(Win win) {
		// If autoSpin is activated, we'll stop it when a big win appears
		if(autoSpin) StartCoroutine(StopAutoSpin());
		
		// Here we'll create the big win
		GameObject newGo = (GameObject) Instantiate(prefabs.bigWinPrefab, Vector3.zero, Quaternion.identity); 
		tk2dSprite newSprite = (tk2dSprite) newGo.GetComponent(typeof(tk2dSprite));
		
		// Stars
		Transform lStars = newSprite.transform.Find("L_Stars");
		Transform rStars = newSprite.transform.Find("R_Stars");
		
		// Depending on the level of victory, we'll change the attributes.
		if(win == Win.MegaWin) {
			newSprite.SetSprite("megaWin");
			
			// Stars
			((TweenPosition) lStars.GetComponent(typeof(TweenPosition))).startPos.x = 0;
			((TweenPosition) rStars.GetComponent(typeof(TweenPosition))).startPos.x = 0;	
			((TweenPosition) lStars.GetComponent(typeof(TweenPosition))).endPos.x = -540;
			((TweenPosition) rStars.GetComponent(typeof(TweenPosition))).endPos.x = 540;
			
			if(audioConfig.megaWinSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.megaWinSFX, Camera.main.transform.position);
		} else if(win == Win.EpicWin) {
			newSprite.SetSprite("epicWin");
			
			// Stars
			((TweenPosition) lStars.GetComponent(typeof(TweenPosition))).startPos.x = 277;
			((TweenPosition) rStars.GetComponent(typeof(TweenPosition))).startPos.x = -277;	
			((TweenPosition) lStars.GetComponent(typeof(TweenPosition))).endPos.x = -540;
			((TweenPosition) rStars.GetComponent(typeof(TweenPosition))).endPos.x = 540;
			
			if(audioConfig.epicWinSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.epicWinSFX, Camera.main.transform.position);
		} else if(win == Win.BigWin) {
			// Stars
			((TweenPosition) lStars.GetComponent(typeof(TweenPosition))).startPos.x = 0;
			((TweenPosition) rStars.GetComponent(typeof(TweenPosition))).startPos.x = 0;	
			((TweenPosition) lStars.GetComponent(typeof(TweenPosition))).endPos.x = -340;
			((TweenPosition) rStars.GetComponent(typeof(TweenPosition))).endPos.x = 340;
			
			if(audioConfig.bigWinSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.bigWinSFX, Camera.main.transform.position);
		}
		
		// We will draw it on top of the game.
		newGo.transform.parent = gameGUI.root;
		iTween.ShakePosition(gameGUI.root.gameObject, new Vector3(15, 15, 0), 0.5f);
		newGo.transform.localPosition = new Vector3(0, 0, -3);
		
		// Starting from zero x/y scale lets the elastic tween grow the banner to full size over 1
		// s. Z stays 1.
		newGo.transform.localScale = new Vector3(0, 0, 1);
		iTween.ScaleTo(newGo, new Hashtable(){{"scale", new Vector3(1,1,1)},{"time",1},{"easetype","easeOutElastic"}});
		
		// After two seconds, we'll move it out of the screen
		yield return new WaitForSeconds(2);
		
		// The wait after this tween matches its 0.5 s duration, so the object is destroyed only
		// after it has left the screen.
		iTween.MoveBy(newGo, new Hashtable(){{"amount", new Vector3(0, 1500, 0)}, {"time", 0.5f}, {"easetype", "easeInCubic"}});
		yield return new WaitForSeconds(0.5f);
		
		// We destroy the spite
		Destroy(newGo);
		
		//Advertising
		ParseSaver.PlayHavenCreateRequest("big_win");
		
		//Character Speech
		if(win == Win.EpicWin) StartCoroutine(CharacterLine(characterPopup.epicLines));
		
		//Parse & Statistics
		SavePlayerInfo("BigWins", LoadPlayerInt("BigWins") + 1);
		// The per-level counter is keyed by prefixing the level name to the global key.
		SavePlayerInfo(level.Name + "BigWins", LoadPlayerInt(level.Name + "BigWins") + 1);
		
		if(win == Win.MegaWin) ParseSaver.UpsightAnnounceAds("mega_win", false);
		else if(win == Win.EpicWin) ParseSaver.UpsightAnnounceAds("epic_win", false);
		else if(win == Win.BigWin) ParseSaver.UpsightAnnounceAds("big_win", false);
		
		yield return null;
	}

	public virtual IEnumerator FiveOfAKind(Payline payline) {
		// The payline's flag is cleared before the animation starts.
		payline.fiveOfAKind = false;
		
		// If autoSpin is activated, we'll stop it when a five of a kind appears
		if(autoSpin) StartCoroutine(StopAutoSpin());
		
		// Here we'll create the five of a kind
		GameObject newGo = (GameObject) Instantiate(prefabs.fiveOfAKindPrefab, Vector3.zero, Quaternion.identity); 
		tk2dSprite newSprite = (tk2dSprite) newGo.GetComponent(typeof(tk2dSprite));
		
		// We will draw it on top of the game.
		newGo.transform.parent = gameGUI.root;
		newGo.transform.localPosition = new Vector3(0, 0, -3);
		
		newGo.transform.localScale = new Vector3(0, 0, 1);
		iTween.ScaleTo(newGo, new Hashtable(){{"scale", new Vector3(1,1,1)},{"time",1},{"easetype","easeOutElastic"}});
		if(audioConfig.bigWinSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.bigWinSFX, Camera.main.transform.position);
		
		// After two seconds, we'll move it out of the screen
		yield return new WaitForSeconds(2);
		
		iTween.MoveBy(newGo, new Hashtable(){{"amount", new Vector3(0, 1500, 0)}, {"time", 0.5f}, {"easetype", "easeInCubic"}});
		yield return new WaitForSeconds(0.5f);
		
		// We destroy the spite
		Destroy(newGo);
		
		//Parse & Statistics
		SavePlayerInfo("FiveOfAKind", LoadPlayerInt("FiveOfAKind") + 1);
		
		yield return null;
	}

	public virtual IEnumerator BonusWin() {
		// If autoSpin is activated, we'll stop it when a bonus win appears
		if(autoSpin) StartCoroutine(StopAutoSpin());
		
		// Begin
		GameObject newGo = (GameObject) Instantiate(prefabs.bonusWinPrefab, Vector3.zero, Quaternion.identity); 
		fixChance = 0;
		
		tk2dSprite newSprite = (tk2dSprite) newGo.GetComponent(typeof(tk2dSprite));
		
		// We will draw it on top of the game.
		newGo.transform.parent = gameGUI.root;
		// The banner starts 1500 units above and drops into place with a bounce. It then leaves by
		// the same distance upward.
		newGo.transform.localPosition = new Vector3(0, 1500, -3);
		
		iTween.MoveBy(newGo, new Hashtable(){{"amount", new Vector3(0, -1500, 0)}, {"time", 1}, {"easetype","easeOutBounce"}});
		if(audioConfig.bonusWinSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.bonusWinSFX, Camera.main.transform.position);
		// After two seconds, we'll move it out of the screen
		yield return new WaitForSeconds(2);
		
		iTween.MoveBy(newGo, new Hashtable(){{"amount", new Vector3(0, 1500, 0)}, {"time", 0.5f}, {"easetype", "easeInCubic"}});
		yield return new WaitForSeconds(0.5f);
		
		// We destroy the spite
		Destroy(newGo);
		
		//Parse & Statistics
		SavePlayerInfo("BonusWins", LoadPlayerInt("BonusWins") + 1);
		SavePlayerInfo(level.Name + "BonusWins", LoadPlayerInt(level.Name + "BonusWins") + 1);
		PlayerPrefs.SetInt(level.Name + "BonusWins", PlayerPrefs.GetInt(level.Name + "BonusWins") + 1);

		// Activate the minigame
		yield return StartCoroutine(StartMinigame());
	}	
	
	public virtual IEnumerator StartMinigame() {
		// First we destroy the minigame if exists.
		if(minigameInstance) Destroy(minigameInstance);
			
		// Toggle the Main Interface off.
		ToggleMainInterface();
		
		// Gives the interface half a second to toggle off before the general GUI fades in.
		yield return new WaitForSeconds(0.5f);
		
		// Fade In the general GUI.
		StartCoroutine(generalGUI.FadeIn(-3, 0.7f));
		// Change the background layer to Game2D
		gameGUI.background.gameObject.layer = 9;
		gameGUI.background.transform.position = new Vector3(gameGUI.background.transform.position.x, gameGUI.background.transform.position.y, -3);
		// Change the blackScreen layer & Z-Axis.
		generalGUI.blackScreen.gameObject.layer = 9;
		// The black screen sits at z -5, in front of the background moved to z -3 above.
		generalGUI.blackScreen.position = new Vector3(generalGUI.blackScreen.position.x, generalGUI.blackScreen.position.y, -5);
		
		// Depending on the type of minigame, we'll set it in the camera properly.
		if(minigameType == MinigameType.Chest) {
			// Here we're setting the chest 3D minigame
			minigameInstance = (GameObject) Instantiate(minigame, new Vector3(0, 0, 0), Quaternion.identity);
		} else if(minigameType == MinigameType.Wheel) {
			// Here we're setting the wheel 3D minigame
			minigameInstance = (GameObject) Instantiate(minigame, new Vector3(0, 0, -17), Quaternion.identity);
		} else if(minigameType == MinigameType.MatchTwo) {
			// Here we're setting the match two minigame
			minigameInstance = (GameObject) Instantiate(minigame, new Vector3(0, 163, -10), Quaternion.identity );
		} else if(minigameType == MinigameType.FreeSpinMultiplier) {
			// Here we're setting the free spin multiplier minigame
			minigameInstance = (GameObject) Instantiate(minigame, new Vector3(0, 0, -17), Quaternion.identity );
		} else if(minigameType == MinigameType.TakeItOrLeaveIt) {
			// Here we're setting the take it or leave it minigame
			minigameInstance = (GameObject) Instantiate(minigame, new Vector3(0, 0, -17), Quaternion.identity );
		}
		
		// We remain here until the minigame is closed.
		onMinigame = true;
		while(onMinigame) yield return null;
	}
	
	/*
	 * - Scatter Win -
	 * 
	 * When the player has had a scatter win, this function animates
	 * the text displayed on screen, and then activates the free spins
	 * counter for the player.
	 */
	public virtual IEnumerator ScatterWin() {
		// Disable the Auto Spin if it's active
		if(autoSpin) StartCoroutine(StopAutoSpin());

		// Fix
		fixChance = -40;
		
		// Stop and disable the gears
		gameGUI.spinButton.GetComponent<SpinButton>().ToggleGears();
		// Disable the buttons
		gameGUI.DisableGUIButtons();
		
		// We change the texture so it indicates it's a free spin now.
		gameGUI.spinButton.GetComponent<tk2dSprite>().SetSprite("spin_button_free");
		
		// Disable and change the up and down method names
		gameGUI.spinButton.GetComponent<tk2dUIItem>().SendMessageOnDownMethodName = string.Empty;
		// The down and up messages are cleared, so only a click on the spin button reaches
		// FreeSpins.
		gameGUI.spinButton.GetComponent<tk2dUIItem>().SendMessageOnUpMethodName = string.Empty;
		
		// Change the click method name
		gameGUI.spinButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "FreeSpins";

		// Draw the Scatter Win Gameobject
		if(prefabs.scatterWinPrefab) {
			// Here we'll create the scatter win
			GameObject newGo = (GameObject) Instantiate(prefabs.scatterWinPrefab, Vector3.zero, Quaternion.identity); 
			tk2dSprite newSprite = (tk2dSprite) newGo.GetComponent(typeof(tk2dSprite));
			
			// We will draw it on top of the game.
			newGo.transform.parent = gameGUI.root;
				
			// We'll search the scatter slot object.
			Slot freeSlot = null;
			
			// If several slots are scatter slots, the last one in slotsConfig is used.
			foreach(Slot slot in slotsConfig) {
				if(slot.slotCategory == SlotCategory.Scatter) {
					freeSlot = slot;
				}
			}
			
			// We'll catch the multipliers for how many free spins we've got.
			if(freeSlot != null) {
				// Each multiplier maps a scatter count (x) to a number of free spins (y). If no
				// entry matches scatterCount, player.freeSpins keeps its previous value.
				foreach(Vector2 multiplier in freeSlot.multipliers) {
					if(multiplier.x == scatterCount) {
						player.freeSpins = (int) multiplier.y;
					}
				}
			}
			
			// Activate the free spins counter.
			gameGUI.FreeSpinsCounter(player.freeSpins);
		
			newGo.transform.localPosition = new Vector3(0, 1500, -3);
			
			iTween.MoveBy(newGo, new Hashtable(){{"amount", new Vector3(0, -1500, 0)}, {"time", 1}, {"easetype","easeOutBounce"}});
			if(audioConfig.scatterWinSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.scatterWinSFX, Camera.main.transform.position);
			// After two seconds, we'll move it out of the screen
			yield return new WaitForSeconds(2);
			
			iTween.MoveBy(newGo, new Hashtable(){{"amount", new Vector3(0, 1500, 0)}, {"time", 0.5f}, {"easetype", "easeInCubic"}});
			yield return new WaitForSeconds(0.5f);
			
			// We destroy the spite
			Destroy(newGo);
			
			// We highlight the Scatter Slots
			foreach(Slot slot in scatterSlots) {
				// Scatter slots are pulled forward to z -2.1 and highlighted one after another,
				// 0.1 s apart.
				slot.trans.gameObject.layer = 9;
		        slot.trans.localPosition = new Vector3(slot.trans.localPosition.x, slot.trans.localPosition.y, -2.1f);
				StartCoroutine(HighlightSlot(slot));
				yield return new WaitForSeconds(0.1f);
			}
			
			yield return new WaitForSeconds(1.5f);
			
			// Here, we'll send back the scatter slots to original layer.
			if(validResults > 0) {
				// Slots return to layer 8 and z 0 only when validResults is above zero. Otherwise
				// they stay in the highlighted state.
				foreach(Slot slot in scatterSlots) {
					slot.trans.gameObject.layer = 8;
					slot.trans.localPosition = new Vector3(slot.trans.localPosition.x, slot.trans.localPosition.y, 0);
				}
			}
			
			//Parse & Statistics
			SavePlayerInfo("ScatterWins", LoadPlayerInt("ScatterWins") + 1);
			PlayerPrefs.SetInt(level.Name + "ScatterWins", PlayerPrefs.GetInt(level.Name + "ScatterWins") + 1);
		}
		yield return null;	
	}
	
	//Search the search number in the list
	public virtual bool SearchFor(int search, List<int> list) {
		// Linear scan; an empty list returns false.
		for(int i=0; i<list.Count; i++)
			if(list[i] == search)
		    	return true;
   		return false;
	}
	
	// Compares two slots and returns if the two are the same.
	public virtual bool IsTheSameSlot(Slot first, Slot second) {
		// If the slot is a wild type, we don't compare them.
		if((first.slotCategory != SlotCategory.Wild) && (second.slotCategory != SlotCategory.Wild)) {
			// Compares the sprites
			if(first.sprite == second.sprite) return true;
			else return false;
		} else return false;
	}
	
	/*
	 * - Raise Bet -
	 * 
	 * Raises the current bet and takes the next available
	 * in the list if it exists.
	 */
	public virtual void RaiseBet() {		
		// Past the top of the list, or when the next bet can't be afforded, the bet wraps back to
		// the first entry. The bet list must not be empty.
		if(betIndex >= level.bets.Count - 1)
			betIndex = 0;		
		else if(player.currentCash >= level.bets[betIndex + 1]) betIndex++;
		else betIndex = 0;
			
		// currentBet is always re-read from the list at the chosen index.
		currentBet = level.bets[betIndex];
		// Calculate the bet
		CalculateBetPerLine();
		
		// Update labels
		gameGUI.UpdateLabels();
	}
	
	/* 
	 * - Lower Bet -
	 * 
	 * Lower the current bet and takes the previous one.
	 * If it's the first in list, goes to the highest one the player can afford.
	 */
	public virtual void LowerBet() {
		// At the lowest bet, jump to the highest bet the player can afford. If none is affordable,
		// betIndex stays 0.
		if(betIndex == 0) {
			for(int i = level.bets.Count - 1; i >= 0; i--) {
				if(player.currentCash >= level.bets[i]) {
					currentBet = level.bets[i];
					betIndex = i;
					break;
				}
			}
		} else
			betIndex--;
			
		currentBet = level.bets[betIndex];
		CalculateBetPerLine();
		// Update labels
		gameGUI.UpdateLabels();
	}
	
	/// <summary>
	/// Picks the highest affordable bet. If the player can afford none, the previous bet is kept,
	/// and a spin still starts.
	/// </summary>
	public virtual void BetMaximum() {
		for(int i = level.bets.Count - 1; i >= 0; i--) {
			if(player.currentCash >= level.bets[i]) {
				currentBet = level.bets[i];
				betIndex = i;
				break;
			}
		}
		CalculateBetPerLine();
		// Update labels
		gameGUI.UpdateLabels();
		
		StartCoroutine(Spin());
	}
	
	/*
	 * - StartSpinning -
	 * 
	 * Makes the reel pass a set amount of times.
	 * To get to the designed result.
	 */
	public virtual IEnumerator StartSpinning(Reel reel)
	{
		// Kill the falling coins on screen, if any.
		if(GameObject.Find("CoinFalling(Clone)")) Destroy(GameObject.Find("CoinFalling(Clone)"));
		
		// Set the starting time
		float startingTime = 0.3f;
		
		// Setting the target distance
		reel.targetDistance = reel.rolls * graphics.slotDimensions.y * graphics.globalSize;
		
		// Setting local values
		var distance = 0f;
		// Each step moves a fixed amount and then waits at least 0.01 s. The real pace therefore
		// also depends on how often frames run.
		var speed = 70f;
		
		// Initializing values
		reel.slotsMoved = 0;
		reel.results = new List<Slot>();
		
		// This is for letting the symbol to slide softly.
		iTween.MoveBy(reel.gameObject, new Hashtable(){
	        {"amount", new Vector3(0, 10, 0)},
	        {"time", startingTime}, 
	        {"easetype", "easeOutCirc"}});
			
		// This will let it sync to the animation.
		yield return new WaitForSeconds(startingTime);
		// Undo the 10-unit ease upward in one step, so the spin distance is measured from the
		// reel's original height.
		reel.transform.position = new Vector3(reel.transform.position.x, reel.transform.position.y - 10, reel.transform.position.z);
		
		while(distance < reel.targetDistance) {
			// Clamp the final step to the remaining distance so the reel stops exactly on
			// targetDistance. For example, a target of 250 with speed 70 moves 70, 70, 70, then
			// 40.
			if(reel.targetDistance - distance < speed) {
				speed = reel.targetDistance - distance;
				
				reel.transform.position = new Vector3(reel.transform.position.x, reel.transform.position.y - speed, reel.transform.position.z);
				distance += speed;
			} else {
				reel.transform.position = new Vector3(reel.transform.position.x, reel.transform.position.y - speed, reel.transform.position.z);			
				distance += speed;
			}
			
			// Once the tracked slot falls below (linesAmount - 0.25) slot heights under the start,
			// it jumps up by the full reel height. The next slot to watch becomes the previous
			// index, wrapping from 0 to the last.
			if(reel.nextSlot.trans.position.y <= (reel.startPositionY - ((linesAmount-0.25f) * graphics.slotDimensions.y * graphics.globalSize))) {
				reel.nextSlot.trans.localPosition = new Vector3(
					reel.nextSlot.trans.localPosition.x,
					reel.nextSlot.trans.localPosition.y + (reel.slots.Count * graphics.slotDimensions.y),
					reel.nextSlot.trans.localPosition.z);
				// Wraps from the first slot to the last, since the reel moves downward through the
				// list.
				if(reel.nextSlotIndex > 0)
					reel.nextSlotIndex = reel.nextSlotIndex - 1;
				else
					reel.nextSlotIndex = reel.slots.Count - 1;
				reel.nextSlot = reel.slots[reel.nextSlotIndex];
			}
			
			yield return new WaitForSeconds(0.01f);
		}
			
		for(var i = linesAmount-1; i >= 0; i--)
		{
			// Collect linesAmount slots ending at nextSlotIndex, wrapping below zero to the end of
			// the list. With 10 slots, nextSlotIndex 1 and linesAmount 3, this adds indices 9, 0,
			// 1 in that order. It assumes linesAmount is no larger than slots.Count.
			reel.results.Add(reel.nextSlotIndex-i >= 0 ? reel.slots[(reel.nextSlotIndex-i)] : reel.slots[(reel.slots.Count + reel.nextSlotIndex - i)]);
		}
				
		// Stopping is handed to StopSpin only after the full distance has been covered and the
		// results are filled.
		StartCoroutine(StopSpin(reel));
	}
	
	public virtual void AnimateSpin(Reel reel)
	{
		// Sound only if it's enabled
		if(audioConfig.spinningSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.spinningSFX, Camera.main.transform.position);
		
		// iTween calls SpinUpdate and StopSpin by name with the reel as argument, so those method
		// names must stay in sync with these strings.
		iTween.MoveBy(reel.gameObject, new Hashtable(){
	        {"amount", new Vector3(0, -reel.rolls * graphics.slotDimensions.y * graphics.globalSize, 0)},
	        {"time", reel.time}, 
	        {"easetype", "linear"},
	        {"onupdate", "SpinUpdate"},
	        {"onupdatetarget", gameObject},
	        {"onupdateparams", reel},
	        {"oncomplete", "StopSpin"},
	        {"oncompletetarget", gameObject},
	        {"oncompleteparams", reel},
	     });
	}
	
	public virtual void SpinUpdate(Reel reel)
	{
		foreach(var slot in reel.slots)
		{
			if(slot.instance.transform.position.y <= (reel.startPositionY - (15 * graphics.slotDimensions.y * graphics.globalSize)))
			{
				reel.results.Add(slot);
				
				// Keep the results list bounded. Once it holds more than twice the slot count, the
				// oldest slots.Count entries are dropped. With 5 slots, the 11th entry trims the
				// list to 6.
				if(reel.results.Count > (reel.slots.Count * 2)) reel.results.RemoveRange(0, reel.slots.Count);
				
				// Move the slot up
				reel.slotsMoved++;
				// Recycled slots stack upward one slot height per move, in the order they pass the
				// threshold.
				var h = reel.slotsMoved * graphics.slotDimensions.y;
				slot.instance.transform.localPosition = new Vector3(slot.instance.transform.localPosition.x, h, slot.instance.transform.localPosition.z);
			}
		}
	}
}
