/*
 * Runs the free-spin round of the slot game and the progression around it: cash, gems, experience
 * and level-ups, plus helpers for minigames, paylines and slot highlights. FreeSpins swaps the
 * bonus symbols on the reels for other sprites, runs Spin while the player has free spins, then
 * pays freeSpinsCash times the level multiplier through AdjustGold and puts the bonus symbols
 * back. The fields bonusSlots, refBonus and particleInstance hold that round's state across a
 * pause, so a later call with freeSpinsPaused set skips setup and resumes the loop.
 * AdjustExperience only sets levelingRound when the threshold is crossed; LevelUp clears it,
 * raises the level and reads the new threshold from CalculateNextLevelExperience.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// refBonus ends up as the sprite of the last bonus slot found on the reels, and it is used
    /// both to restore the swapped slots and to look up their multipliers; bonusSlots lists exactly
    /// the slots that were swapped.
    /// </summary>
    List<Slot> bonusSlots; string refBonus; GameObject particleInstance;  // kept for the FreeSpins that a closed message resumes after PauseFreeSpins
    public virtual IEnumerator FreeSpins()
    {
        // Setup runs only on a fresh start; on a resume the swapped slots, particles and GUI state
        // from the first call are still in place.
        if ((!freeSpinsPaused))
        {
            bonusSlots = new List<Slot>();
            string refWild=null;
            refBonus = null;
            string refNormal=string.Empty;
            // Picks the first Normal sprite in the config and the last Wild sprite, since the Wild
            // check overwrites refWild on each match.
            foreach (Slot refSlot in slotsConfig)
            {
                if ((refSlot).slotCategory == SlotCategory.Normal && refNormal == string.Empty)
                {
                    refNormal = refSlot.sprite;
                }
                
                if ((refSlot).slotCategory == SlotCategory.Wild)
                {
                    refWild = refSlot.sprite;
                }
            }
            foreach (Reel reel in reels)
            {
                foreach (Slot slot in ( reel).slots)
                {
                    if ((slot).slotCategory == SlotCategory.Bonus)
                    {
                        refBonus = slot.sprite;
                        // Bonus slots on the first reel become a plain normal symbol, with config
                        // multipliers and category, so they cannot start a line as a bonus during
                        // the round.
                        if ((reel == reels[0]))
                        {
                            (((tk2dSprite)slot.instance.GetComponent(typeof(tk2dSprite)))).SetSprite(((string)refNormal));
                            slot.sprite = refNormal;
                            slot.multipliers = slotsConfig.Find(c => c.sprite == refNormal).multipliers;
                            slot.slotCategory = SlotCategory.Normal;
                        }
                        else if ((refWild == "3_wild"))
                        {
                            // Random.Range with int bounds excludes the upper bound, so this picks
                            // entry 0 or 1 of slotsPerStrength; the category stays Bonus here, and
                            // only the sprite changes.
                            string randomSlotSprite = slotsPerStrength[UnityEngine.Random.Range(0, 2)].sprite;
                            (((tk2dSprite)slot.instance.GetComponent(typeof(tk2dSprite)))).SetSprite(((string)randomSlotSprite));
                            slot.sprite = randomSlotSprite;
                        }
                        else
                        {
                            (((tk2dSprite)slot.instance.GetComponent(typeof(tk2dSprite)))).SetSprite(((string)refWild));
                            slot.sprite = refWild;
                            slot.slotCategory = SlotCategory.Wild;
                        }
                        (bonusSlots).Add(slot);
                    }
                }
            }

            // Switches the looping background track to the free-spin clip, creating the audio
            // object on first use; the same block near the end switches it back.
            if (audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music"))
            {
                if (backgroundSFXInstance == null)
                {
                    backgroundSFXInstance = new GameObject().transform;
                    backgroundSFXInstance.gameObject.AddComponent("AudioSource");
                }
                backgroundSFXInstance.gameObject.audio.clip = audioConfig.freeSpinSFX;
                backgroundSFXInstance.gameObject.audio.Play();
                backgroundSFXInstance.gameObject.audio.loop = true;
            }

            freeSpinning = true;

            particleInstance = null;
            if (prefabs.freeSpinsParticle)
                particleInstance = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)prefabs.freeSpinsParticle, new Vector3(0, (float)-540, (float)0.1f), Quaternion.identity);
            
            if (gameGUI.startFreeSpinsMessage)
                UnityEngine.Object.Destroy((UnityEngine.Object)gameGUI.startFreeSpinsMessage.gameObject);

            StartCoroutine_Auto((((TweenPosition)gameGUI.payTableButton.GetComponent(typeof(TweenPosition)))).Play(false));
            StartCoroutine_Auto((((TweenPosition)gameGUI.freeSpinLeftTab.GetComponent(typeof(TweenPosition)))).Play(true));
            StartCoroutine_Auto((((TweenPosition)gameGUI.freeSpinRightTab.GetComponent(typeof(TweenPosition)))).Play(true));

            (((tk2dBaseSprite)gameGUI.autoSpinMessage)).SetSprite("autospin_wait");
            (((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem)))).SendMessageOnClickMethodName = string.Empty;
            // lastWin is zeroed so that after the loop it holds only what the free spins won,
            // which is then scaled by the multiplier.
            player.lastWin = 0;
        }
        else
        {
            freeSpinsPaused = false;
        }
        gameGUI.UpdateLabels();
        // Each Spin is awaited in full; if a spin pauses the round, the coroutine exits with
        // freeSpinning still true and the spin count untouched, so a later call resumes here.
        while ((player.freeSpins > 0))
        {
            yield return StartCoroutine_Auto(Spin());
            if ((freeSpinsPaused))
                yield break;
        }
        freeSpinning = false;

        string cashWon = null;
        	
        // Payouts of 100 or more print without decimals, smaller ones with two: freeSpinsCash 60
        // times multiplier 2 gives "120", while 12.5 times 2 gives "25.00".
        if ((!((player.freeSpinsCash * level.freeSpinsMultiplier) < 100)))
            cashWon = (player.freeSpinsCash * level.freeSpinsMultiplier).ToString("n0");
        else
            cashWon = (player.freeSpinsCash * level.freeSpinsMultiplier).ToString("n2");
            
        AdjustGold(player.freeSpinsCash * level.freeSpinsMultiplier);
        // The same payout is added to a per-level balance stored under the level name plus
        // "_Balance", next to the player's total cash.
        PlayerPrefs.SetFloat(((string)RuntimeServices.op_Addition(level.Name, "_Balance")), PlayerPrefs.GetFloat(((string)RuntimeServices.op_Addition(level.Name, "_Balance"))) + player.freeSpinsCash * level.freeSpinsMultiplier);
        player.freeSpinsCash = 0;

        yield return new WaitForSeconds((float)1);
        
        if ((bool)particleInstance)
            UnityEngine.Object.Destroy((UnityEngine.Object)particleInstance);
        
        if ((bool)level.freeSpinsMultiplierInstance )
            UnityEngine.Object.Destroy((UnityEngine.Object)level.freeSpinsMultiplierInstance.gameObject);

        // The black screen is moved to layer 9 before fading out.
        generalGUI.blackScreen.gameObject.layer =9;
        StartCoroutine_Auto(generalGUI.FadeOut());

        // Buttons, the spin button handlers and its sprite are returned to their hold-to-autospin
        // setup, undoing the changes made at the start.
        gameGUI.EnableGUIButtons();

        (((tk2dBaseSprite)gameGUI.autoSpinMessage)).SetSprite("autospin_hold");
        (((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem)))).SendMessageOnDownMethodName = "DownAutoSpin";
        (((tk2dUIItem)gameGUI.spinButton.GetComponent(typeof(tk2dUIItem)))).SendMessageOnUpMethodName = "UpAutoSpin";
        (((tk2dSprite)gameGUI.spinButton.GetComponent(typeof(tk2dSprite)))).SetSprite("spin_button_off");

        StartCoroutine_Auto((((TweenPosition)gameGUI.payTableButton.GetComponent(typeof(TweenPosition)))).Play(true));
        StartCoroutine_Auto((((TweenPosition)gameGUI.freeSpinLeftTab.GetComponent(typeof(TweenPosition)))).Play(false));
        StartCoroutine_Auto((((TweenPosition)gameGUI.freeSpinRightTab.GetComponent(typeof(TweenPosition)))).Play(false));

        ((SpinButton)gameGUI.spinButton.GetComponent(typeof(SpinButton))).ToggleGears();
        gameGUI.messagePanel.ShowText(RuntimeServices.op_Addition(cashWon, " FREE COINS!"));
        // Puts every swapped slot back to the bonus sprite, with its multipliers and category, so
        // the next normal spin sees the bonus symbols again.
        foreach(Slot bSlot in bonusSlots)
        {
            (((tk2dSprite)bSlot.instance.GetComponent(typeof(tk2dSprite)))).SetSprite(((string)refBonus));
            bSlot.sprite = refBonus;
            bSlot.multipliers = slotsConfig.Find(c => c.sprite == refBonus).multipliers;
            bSlot.slotCategory = SlotCategory.Bonus;	
        }
        
        // Scales lastWin by the same multiplier as the payout, so the result screen matches the
        // coins awarded.
        player.lastWin = player.lastWin * level.freeSpinsMultiplier;

        if (audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music"))
        {
            if (backgroundSFXInstance == null)
            {
                backgroundSFXInstance = new GameObject().transform;
                backgroundSFXInstance.gameObject.AddComponent("AudioSource");
            }
            backgroundSFXInstance.gameObject.audio.clip = audioConfig.backgroundMusic;
            backgroundSFXInstance.gameObject.audio.Play();
            backgroundSFXInstance.gameObject.audio.loop = true;
        }
        
        // Picks one of four end messages: with a multiplier above 1 the win text names the boost,
        // and with no win either path shows the same consolation text.
        if (level.freeSpinsMultiplier > 1)
            if (player.lastWin > 0)
                StartCoroutine_Auto(generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", "Your prizes were boosted by x"+level.freeSpinsMultiplier + "! "+cashWon + " free coins!", true));
            else
                StartCoroutine_Auto(generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", "Better luck next time!", false));
        else 
            if (player.lastWin > 0)
                StartCoroutine_Auto(generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", "You got "+cashWon + " free coins!", true));
            else
                StartCoroutine_Auto(generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", "Better luck next time!", false));
    }
    
    /// <summary>
    /// Adds amt, which may be negative, to the gem count kept in PlayerPrefs; a missing key reads
    /// as 0.
    /// </summary>
    public virtual void AdjustGems(int amt)
    {
        PlayerPrefs.SetInt("Player_Gems", PlayerPrefs.GetInt("Player_Gems") + amt);
        gameGUI.UpdateLabels();
    }
    
    /// <summary>
    /// Applies a cash change, positive or negative, and saves it. Only gains also raise the
    /// all-time total and play a bounce on the cash label, which starts at 0.9 scale and eases back
    /// to 1.
    /// </summary>
    public virtual void AdjustGold(float gold)
    {
        float newCash = (float)(gold+player.currentCash);
        // currentCash is updated before UpdateLabels so the labels show the new balance; newCash,
        // computed beforehand, holds the same sum and is what gets saved.
        player.currentCash = (float)(player.currentCash + gold);
        
        gameGUI.UpdateLabels();
        if (gold > 0)
        {
            player.allTimeCash += gold;
            SavePlayerInfo("AllTimeCash", player.allTimeCash);
            gameGUI.currentCashLabel.transform.localScale = new Vector3(0.9f, 0.9f, (float)1);
            iTween.ScaleTo((GameObject)gameGUI.currentCashLabel.gameObject,new Hashtable() {{ "scale",new Vector3(1, 1, 1) }, { "easeType","easeOutBounce" }});
        }
        player.currentCash = newCash;
        SavePlayerInfo("Cash", player.currentCash);
    }
    
    /// <summary>
    /// Animates an experience gain on the bar and saves it. Example: currentXP 100 and exp 340 give
    /// newXP 440 and speed round(3.4) = 3, so the bar climbs 3 XP every 0.01 s and is then set to
    /// exactly 440.
    /// </summary>
    public virtual IEnumerator AdjustExperience(float exp)
    {
        // At level 50 or above experience is ignored and the bar shown full.
        if (player.level >= 50)
        {
            gameGUI.experienceBar.Value = 1;
            yield break;
        }
        // Any gain below 1 is raised to 1, so every call moves the bar.
        if ((double)exp < 1)
            exp = 1;
        int newXP = (int)(player.currentXP + exp);
        int speed = 0;
        speed = Mathf.RoundToInt(exp / 100);
        // Keeps the step at least 1 so the loop ends even for small gains.
        if ((double)speed < 1)
            speed = 1;
 
        Color shownColor = gameGUI.experienceLabel.color;
        shownColor.a = 1;
        gameGUI.experienceLabel.color=shownColor;
        // Steps can overshoot newXP; the assignment after the loop sets the exact value.
        while ((player.currentXP < newXP))
        {            
            player.currentXP = (int)(player.currentXP + speed);
            gameGUI.experienceBar.Value = (float)((UnityScript.Lang.UnityBuiltins.parseFloat(player.currentXP)) / (UnityScript.Lang.UnityBuiltins.parseFloat(player.XPToNextLevel)));
            gameGUI.UpdateLabels();
            yield return new WaitForSeconds((float)0.01f);
        }

        player.currentXP = newXP;
        
        // Only one threshold is subtracted; the leftover stays as progress toward the next level,
        // and levelingRound asks for LevelUp to apply the new level.
        if ((player.currentXP >= player.XPToNextLevel))
        {
            player.currentXP = (int)(player.currentXP - player.XPToNextLevel);
            levelingRound = true;
        }
        gameGUI.UpdateLabels();
        SavePlayerInfo("XP", player.currentXP);
        // The experience label stays visible for 1.5 s after the bar stops, then is hidden by
        // setting its alpha to 0.
        yield return new WaitForSeconds((float)1.5);

        Color hiddenColor = gameGUI.experienceLabel.color;
        hiddenColor.a = 0;
        gameGUI.experienceLabel.color=hiddenColor;
        yield return null;
    }
    
    /// <summary>
    /// Applies a level gained through AdjustExperience: stops autospin, shows an interstitial ad,
    /// raises the level, saves the new threshold and plays the level-up popup before any milestone
    /// message.
    /// </summary>
    public virtual IEnumerator LevelUp()
    {
        levelingRound = false;
        if (autoSpin)
            StartCoroutine_Auto(StopAutoSpin());
        yield return new WaitForSeconds((float)0.5);
        AppLovin.ShowInterstitial();
        player.level++;
        Debug.Log("Level Up");

        // The threshold comes from the new level; level 2 reads index 1 of the table, 450. The bar
        // is then redrawn from the XP left over after the subtraction in AdjustExperience.
        player.XPToNextLevel = CalculateNextLevelExperience((int)player.level);
        SavePlayerInfo("XP", player.currentXP);
        SavePlayerInfo("Level", player.level);
        SavePlayerInfo("XPToNextLevel", player.XPToNextLevel);
        gameGUI.experienceBar.Value = (float)((UnityScript.Lang.UnityBuiltins.parseFloat(player.currentXP)) / (UnityScript.Lang.UnityBuiltins.parseFloat(player.XPToNextLevel)));
        
        gameGUI.UpdateLabels();
        if (audioConfig.levelUpSFX && PlayerPrefsX.GetBool("Sound"))
            AudioSource.PlayClipAtPoint(audioConfig.levelUpSFX, Camera.main.transform.position);
        // The popup starts at scale 0 in front of the GUI (z -3), grows with an elastic ease over
        // 1.3 s, stays for the rest of 2 s, then moves up 1500 units in 0.5 s and is destroyed.
        GameObject lvlUpSprite = AddChild((Transform)gameGUI.root, prefabs.levelUpPrefab);
        lvlUpSprite.transform.localPosition = new Vector3((float)0, (float)0, (float)-3);
        lvlUpSprite.transform.localScale = new Vector3((float)0, (float)0, (float)1);
        iTween.ScaleTo(lvlUpSprite,new Hashtable() {{ "scale",new Vector3(1, 1, (float)1) }, { "time",1.3f }, { "easetype","easeOutElastic" }});
        yield return new WaitForSeconds((float)2);
        iTween.MoveBy((GameObject)lvlUpSprite,new Hashtable() {{ "amount",new Vector3(0, (float)1500, (float)0) }, { "time", .5f }, { "easetype","easeInCubic" }});
        yield return new WaitForSeconds((float)1);
        UnityEngine.Object.Destroy((UnityEngine.Object)lvlUpSprite);
        GetLevelStats(true);
        // Levels one below each multiple of ten play a near-capture character line and wait for
        // it; multiples of ten from 10 to 50 show a capture message instead.
        if (player.level == 9 || player.level == 19 || player.level == 29 || player.level == 39 || player.level == 49)
        {
            yield return StartCoroutine_Auto(characterPopup.CharacterLine(characterPopup.PickRandomLine(characterPopup.nearCaptureLines)));
        }
        else if(player.level == 10)
        {
            StartCoroutine_Auto(generalGUI.ShowMessage("CONGRATULATIONS! You've captured John Reese.", "Collect your reward at the bounty board."));
        } 
        else if(player.level == 20)
        {
            StartCoroutine_Auto(generalGUI.ShowMessage("CONGRATULATIONS! You've captured Jim Colburn.", "Collect your reward at the bounty board."));
        } 
        else if(player.level == 30)
        {
            StartCoroutine_Auto(generalGUI.ShowMessage("CONGRATULATIONS! You've captured Wade Paxton.", "Collect your reward at the bounty board."));
        } 
        else if(player.level == 40)
        {
            StartCoroutine_Auto(generalGUI.ShowMessage("CONGRATULATIONS! You've captured Mitch Hetfield.", "Collect your reward at the bounty board."));
        } 
        else if(player.level == 50)
        {
            StartCoroutine_Auto(generalGUI.ShowMessage("CONGRATULATIONS! You've captured Jeremiah Crowley.", "Collect your reward at the bounty board."));
        }
        else if(willAddNewBet)
        {
            if (audioConfig.positiveMessageSFX && PlayerPrefsX.GetBool("Sound"))
                AudioSource.PlayClipAtPoint(audioConfig.positiveMessageSFX, Camera.main.transform.position);
            willAddNewBet = false;
            // The new maximum is taken as the last entry of level.bets.
            yield return StartCoroutine_Auto(generalGUI.ShowMessage("YOUR MAX BET HAS BEEN INCREASED", RuntimeServices.op_Addition(RuntimeServices.op_Addition("You can now bet up to ", level.bets[((ICollection)level.bets).Count - 1]), " coins.")));
        }
        gameGUI.UpdateLabels();
        yield return null;

    }
    
    /// <summary>
    /// Creates a copy of go under parent at the parent's origin; it is first placed at world
    /// origin, then its local position is reset to zero after parenting.
    /// </summary>
    public virtual GameObject AddChild(Transform parent, GameObject go)
    {
        GameObject newObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)go, Vector3.zero, Quaternion.identity);
        newObject.transform.parent = parent;
        newObject.transform.localPosition = Vector3.zero;
        return newObject;
    }
    
    /// <summary>
    /// Looks up the XP needed to leave currLevel in a 46-entry table: level 1 needs 150 and level
    /// 46 needs 972000000; any level from 47 up gets the same 972000000.
    /// </summary>
    public virtual int CalculateNextLevelExperience(int currLevel)
    {
        UnityScript.Lang.Array levels = (new UnityScript.Lang.Array(new object[]
                                      {150, 450, 900, 2100, 4800, 13800, 22800, 40800, 70800, 98000, 125000, 185000, 275000, 455000, 680000,
                                          1020000, 1350000, 2100000, 3150000, 4050000, 5180000, 6980000, 9380000, 13880000, 19100000, 25400000, 31700000,
                                          42800000, 56900000, 68200000, 79400000, 99700000, 133000000, 178000000, 231000000, 297000000, 362000000, 441000000,
                                          542000000, 591000000, 630000000, 684000000, 738000000, 810000000, 891000000, 972000000
                                      }));
        int newXP;
        if ((currLevel - 1 > (((ICollection)levels).Count - 1)))
            newXP = 972000000;
        else
            newXP = RuntimeServices.UnboxInt32((object)levels[currLevel - 1]);
        return newXP;
    }
    
    /// <summary>
    /// Unsubscribes the purchase component's event handlers before loading the main menu scene, as
    /// the scene change destroys this manager.
    /// </summary>
    public virtual void BackToHome()
    {
        (((InApps)((GameManager)this).GetComponent(typeof(InApps)))).UnsubscribeToEvents();
        Application.LoadLevel("MainMenu");
    }
    
    public virtual void OpenInAppScene()
    {
        Application.LoadLevel("StoreKitTestScene");
    }
    
    /// <summary>
    /// Opens the card gamble with the last win as stake: autospin is stopped, the entry button
    /// hidden, the gamble UI placed at z -12 under the game GUI and given this manager, and lastWin
    /// is taken from the balance.
    /// </summary>
    public virtual void StartCardGambler()
    {
        if (autoSpin) StartCoroutine_Auto(StopAutoSpin());

        cardGamblerButton.gameObject.SetActive(false);
        GameObject cardGamblerInstance = AddChild(this.gameGUI.transform, cardGambler);
        Vector3 localPosition = cardGamblerInstance.transform.localPosition;
        localPosition.z = -12;
        cardGamblerInstance.transform.localPosition=localPosition;
        ((CardGamble)cardGamblerInstance.GetComponent(typeof(CardGamble))).gameManager = this;
        AdjustGold(-player.lastWin);
    }
    
    /// <summary>
    /// Adds extra spin time to later reels when a matching symbol may still land. Only the next
    /// reel (i == 1) sets newSpinNumber, starts glow and sound and is marked waiting, and any later
    /// matching reel gets the same extra distance; if the next reel does not match, the extra stays
    /// 0.
    /// </summary>
    public virtual void CreateExpectations(Slot slot)
    {
        int newSpinNumber = 0;
        for (int i = 1; i < reels.Count - currentReel; i++)
        {
            // Reels already marked waiting are skipped, so repeated calls do not stack more
            // distance on them.
            if ((ReelContains(reels[currentReel + i], slot.slotCategory)) && (reels[currentReel + i].waiting == false))
            {
                if ((i == 1))
                {
                    if (slot.slotCategory == SlotCategory.Scatter)
                    {
                        foreach(Slot s in scatterSlots)
                        {
                            iTween.ShakePosition(s.instance.gameObject,new Vector3(10,10,0),10f);
                        }
                    }
                    // Random.Range(1, 3) returns 1 or 2, times the current reel's slot count: with
                    // 4 slots and a roll of 2 the reel gets 8 slot heights more, so 800 units when
                    // slotDimensions.y is 100 and globalSize is 1.
                    newSpinNumber += UnityEngine.Random.Range(1, 3) * reels[currentReel].slots.Count;
                    reels[currentReel + i].gridGlow.gameObject.SetActive(true);
                    reels[currentReel + i].waiting = true;
                    if ((audioConfig.expectationSFX && PlayerPrefsX.GetBool("Sound")))
                    {
                        expectationSFXInstance = new GameObject().transform;
                        expectationSFXInstance.gameObject.AddComponent("AudioSource");
                        expectationSFXInstance.gameObject.audio.clip = audioConfig.expectationSFX;
                        expectationSFXInstance.gameObject.audio.Play();
                    }
                }
                reels[currentReel + i].targetDistance +=
                    (float)(newSpinNumber * graphics.slotDimensions.y) * graphics.globalSize;
            }
        }
    }
    
    /// <summary>
    /// Marks a landed slot with particles and sound for bonus and scatter, or sound alone for wild,
    /// then flashes its tint: channels rise 0.1 every 0.01 s until red reaches 1, fall 0.05 until
    /// red reaches 0, and end at opaque black.
    /// </summary>
    public virtual IEnumerator HighlightSlot(Slot slot)
    {
        if ((slot.slotCategory == SlotCategory.Bonus))
        {
            UnityEngine.Object.Instantiate((UnityEngine.Object)particles.bonusSlot, slot.trans.position, Quaternion.identity);
            if ((audioConfig.bonusSlotSFX && PlayerPrefsX.GetBool("Sound")))
                AudioSource.PlayClipAtPoint(audioConfig.bonusSlotSFX, Camera.main.transform.position);
        }
        else
            if ((slot.slotCategory == SlotCategory.Scatter))
        {
            UnityEngine.Object.Instantiate((UnityEngine.Object)particles.scatterSlot, slot.trans.position, Quaternion.identity);
            if ((audioConfig.scatterSlotSFX && PlayerPrefsX.GetBool("Sound")))
                AudioSource.PlayClipAtPoint(audioConfig.scatterSlotSFX, Camera.main.transform.position);
        }
        else
        {
            if ((slot.slotCategory == SlotCategory.Wild))
                if ((audioConfig.wildSlotSFX && PlayerPrefsX.GetBool("Sound")))
                    AudioSource.PlayClipAtPoint(audioConfig.wildSlotSFX, Camera.main.transform.position);
        }
        // Only the red channel ends each loop; green and blue move in step with it, so a gray tint
        // rises and falls evenly.
        while ((((tk2dBaseSprite)slot.instance).color.r < 1))
        {
            float refR = ((tk2dBaseSprite)slot.instance).color.r + 0.1f;
            Color refI = ((tk2dBaseSprite)slot.instance).color;
            refI.r = refR;
            ((tk2dBaseSprite)slot.instance).color=refI;
            float refG = ((tk2dBaseSprite)slot.instance).color.g + 0.1f;
            Color refI_ = ((tk2dBaseSprite)slot.instance).color;
            refI_.g = refG;
            ((tk2dBaseSprite)slot.instance).color=refI_;
            float refB = ((tk2dBaseSprite)slot.instance).color.b + 0.1f;
            Color refI__ = ((tk2dBaseSprite)slot.instance).color;
            refI__.b = refB;
            ((tk2dBaseSprite)slot.instance).color=refI__;
            yield return new WaitForSeconds((float)0.01f);
        }
        while ((((tk2dBaseSprite)slot.instance).color.r > 0))
        {
            Color refI = ((tk2dBaseSprite)slot.instance).color;
            float refD = ((tk2dBaseSprite)slot.instance).color.r - 0.05f;
            refI.r = refD;
            ((tk2dBaseSprite)slot.instance).color=refI;
            Color refI_ = ((tk2dBaseSprite)slot.instance).color;
            float refD_ = ((tk2dBaseSprite)slot.instance).color.g - 0.05f;
            refI_.g = refD_;
            ((tk2dBaseSprite)slot.instance).color=refI_;
            Color refI__ = ((tk2dBaseSprite)slot.instance).color;
            float refD__ = ((tk2dBaseSprite)slot.instance).color.b - 0.05f;
            refI__.b = refD__;
            ((tk2dBaseSprite)slot.instance).color=refI__;
            yield return new WaitForSeconds((float)0.01f);
        }
        ((tk2dBaseSprite)slot.instance).color = (new Color((float)0, (float)0, (float)0, (float)1));
    }
    
    /// <summary>
    /// The top bar tween's hasPlayed flag is the only state checked, and both bars are played in
    /// the same direction to hide or show the main interface together.
    /// </summary>
    public virtual void ToggleMainInterface()
    {
        if ((((TweenPosition)gameGUI.topBar.GetComponent(typeof(TweenPosition)))).hasPlayed)
        {
            StartCoroutine_Auto((((TweenPosition)gameGUI.topBar.GetComponent(typeof(TweenPosition)))).Play(false));
            StartCoroutine_Auto((((TweenPosition)gameGUI.bottomBar.GetComponent(typeof(TweenPosition)))).Play(false));
        }
        else
        {
            StartCoroutine_Auto((((TweenPosition)gameGUI.topBar.GetComponent(typeof(TweenPosition)))).Play(true));
            StartCoroutine_Auto((((TweenPosition)gameGUI.bottomBar.GetComponent(typeof(TweenPosition)))).Play(true));
        }
    }
    
    /// <summary>
    /// Overload for callers with no result message; passing empty strings makes the coroutine skip
    /// the message.
    /// </summary>
    public virtual void MinigameEnded(Transform minigame)
    {
        StartCoroutine_Auto(MinigameEnded(minigame, "", ""));
    }
    
    /// <summary>
    /// The minigame is moved to z -10000 at once, so it is out of view while the screen fades; it
    /// is destroyed 1.5 s later if it still exists.
    /// </summary>
    public virtual IEnumerator MinigameEnded(Transform minigame, string title, string message)
    {
        Vector3 hiddenPosition = minigame.position;
        hiddenPosition.z = -10000;
        minigame.position = hiddenPosition;
        StartCoroutine_Auto(generalGUI.FadeOut());
        yield return new WaitForSeconds((float)0.5);
        // A message is shown only when both title and message are non-empty.
        if (title != "" && message != "")
            StartCoroutine_Auto(generalGUI.ShowMessage(title, message, true));
        ToggleMainInterface();
        // onMinigame is cleared only after the 0.5 s wait, once the main interface starts to come
        // back.
        onMinigame = false;
        yield return new WaitForSeconds((float)1);
        if ((bool)minigame)
            UnityEngine.Object.Destroy((UnityEngine.Object)minigame.gameObject);
    }
    
    /// <summary>
    /// The second argument passed to ToggleInterface is true.
    /// </summary>
    public virtual void TogglePayTable()
    {
        generalGUI.ToggleInterface(gameGUI.payTable.gameObject, true);
    }
    
    /// <summary>
    /// Shows the active paylines for 3 s while GUI buttons are disabled, fading the reel screen in
    /// before and out after.
    /// </summary>
    public virtual IEnumerator SeePayLines()
    {
        gameGUI.DisableGUIButtons();
        yield return StartCoroutine_Auto(FadeInReelScreen());
        Payline payline = null;
        // SetupLine runs in the loop's step part, after the body has set payline, so each of the
        // first bettingLines paylines is set up once.
        for (int j = 0; (j < bettingLines); SetupLine((Payline)payline), j++)
        {
            payline = paylines[j];
        }
        yield return StartCoroutine_Auto(DrawLines());
        yield return new WaitForSeconds((float)3);
        yield return StartCoroutine_Auto(FadeOutReelScreen());
        gameGUI.EnableGUIButtons();
    }
    
    /// <summary>
    /// Plays a random line from list and waits for it; with no character popup it does nothing.
    /// </summary>
    public virtual IEnumerator CharacterLine (List<string> list)
    {
		if (!characterPopup)  yield break;
        yield return StartCoroutine_Auto(characterPopup.CharacterLine(characterPopup.PickRandomLine(list)));
    }
}
