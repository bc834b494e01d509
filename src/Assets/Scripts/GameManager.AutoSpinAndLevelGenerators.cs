/*
 * Coroutine bodies for the slot game's spin button, free spins, experience, level-up and minigame
 * exit, each a nested enumerator whose MoveNext resumes at the step recorded in _state, where
 * state 1 means finished. StopAutoSpin turns auto-spin off, waits until no reel is spinning and no
 * results are showing, then re-arms the spin button's down/up handlers. DownAutoSpin starts
 * AutoSpin after a half-second hold. FreeSpins swaps bonus symbols, runs Spin until
 * player.freeSpins is no longer positive, then pays the multiplied freeSpinsCash and restores the
 * board. AdjustExperience animates XP and sets levelingRound when the bar fills, LevelUp shows the
 * level-up sequence, and MinigameEnded hides and removes a minigame, all sharing state only
 * through the owning GameManager's fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	internal sealed partial class StopAutoSpinGenerator : Boo.Lang.GenericGenerator<object>
	{
		internal sealed partial class StopAutoSpinEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
		{
			/// <summary>
			/// The first call does the shutdown; later calls in state 2 only poll until the spin
			/// and its results are done.
			/// </summary>
			public override bool MoveNext()
			{
				// State 1 is set just before finishing, so any further MoveNext call ends at once.
				if (_state == 1)
				{
					return false;
				}
				// State 2 means the coroutine was resumed while still waiting for a spin to
				// finish, so the shutdown block below is skipped.
				bool waitForResults = _state == 2;
				if (!waitForResults)
				{
					// Clearing the click handler and autoSpin first stops another auto spin from
					// starting while the current one winds down.
					owner.gameGUI.autoSpinMessage.SetSprite("autospin_hold");
					((tk2dSprite)owner.gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_off");
					((tk2dUIItem)owner.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = string.Empty;
					owner.autoSpin = false;
					owner.gameGUI.DisableButton(owner.gameGUI.spinButton.gameObject);
					// With no reel spinning the GUI can be re-enabled now; otherwise this falls
					// through to the waiting branch.
					if (owner.spinning <= 0)
					{
						owner.gameGUI.EnableGUIButtons();
					}
					else
					{
						waitForResults = true;
					}
				}
				if (waitForResults)
				{
					// Yielding a null default resumes next frame in state 2, so this polls once
					// per frame until both spinning and showingResults are clear.
					if (owner.spinning > 0 || owner.showingResults)
					{
						return YieldDefault(2);
					}
					// During a bonus round the spin button is left disabled.
					if (!owner.bonusRound)
					{
						owner.gameGUI.EnableButton(owner.gameGUI.spinButton.gameObject);
					}
				}
				((tk2dUIItem)owner.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnDownMethodName = "DownAutoSpin";
				((tk2dUIItem)owner.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnUpMethodName = "UpAutoSpin";
				// Sets the finished state so later MoveNext calls return false.
				YieldDefault(1);
				return false;
			}
		}
	}

	/// <summary>
	/// Coroutine for pressing the spin button; each GetEnumerator builds a new enumerator, so hold
	/// timing starts from zero on every press.
	/// </summary>
	[Serializable]
	internal sealed class DownAutoSpinGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal GameManager gameManager;

		public DownAutoSpinGenerator(GameManager self_)
		{
			gameManager = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new DownAutoSpinEnumerator(gameManager);
		}

		[Serializable]
		internal sealed class DownAutoSpinEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			/// <summary>
			/// Seconds the button has been held so far, compared against the 0.5 second threshold.
			/// </summary>
			internal float heldTime;

			internal GameManager gameManager;

			public DownAutoSpinEnumerator(GameManager self_)
			{
				gameManager = self_;
			}

			/// <summary>
			/// Runs in three phases: count the hold, start auto-spin if the hold reached 0.5 s,
			/// then re-enable the spin button one second later.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						break;
					case 3:
						gameManager.gameGUI.EnableButton(gameManager.gameGUI.spinButton.gameObject);
						YieldDefault(1);
						return false;
					default:
						// First run marks the button as pressed; if spinButtonPressed is cleared
						// while the hold is being counted, the loop stops and no auto-spin starts.
						gameManager.spinButtonPressed = true;
						heldTime = 0f;
						break;
				}
				// heldTime grows by the real frame time rather than by the 0.01 s wait, so at
				// about 60 frames per second roughly 30 resumes reach 0.5 s.
				if (!(heldTime >= 0.5f) && gameManager.spinButtonPressed)
				{
					heldTime += Time.deltaTime;
					return Yield(2, new WaitForSeconds(0.01f));
				}
				// Reached either after a full hold or after release; only a still-pressed button
				// starts AutoSpin, and state 3 re-enables the button after a one second pause.
				if (gameManager.spinButtonPressed)
				{
					gameManager.gameGUI.DisableGUIButtons();
					gameManager.StartCoroutine_Auto(gameManager.AutoSpin());
					return Yield(3, new WaitForSeconds(1f));
				}
				// Released before 0.5 s: ends without starting auto-spin.
				YieldDefault(1);
				return false;
			}
		}
	}

	/// <summary>
	/// Coroutine that runs a whole free-spin session; convertedSlots, the sprite names and winText
	/// persist across resumes on the enumerator.
	/// </summary>
	[Serializable]
	internal sealed class FreeSpinsGenerator : Boo.Lang.GenericGenerator<UnityEngine.YieldInstruction>
	{
		internal GameManager gameManager;

		public FreeSpinsGenerator(GameManager self_)
		{
			gameManager = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.YieldInstruction> GetEnumerator()
		{
			return new FreeSpinsEnumerator(gameManager);
		}

		[Serializable]
		internal sealed class FreeSpinsEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.YieldInstruction>, System.Collections.IEnumerator
		{
			/// <summary>
			/// Every reel slot whose bonus symbol was replaced at the start; all of them are set
			/// back to the bonus sprite and category at the end.
			/// </summary>
			internal System.Collections.Generic.List<Slot> convertedSlots;

			/// <summary>
			/// Sprite of the last Wild entry in slotsConfig, or null when there is none.
			/// </summary>
			internal string wildSprite;

			/// <summary>
			/// Sprite of the last bonus slot met on the reels, used to restore convertedSlots.
			/// </summary>
			internal string bonusSprite;

			/// <summary>
			/// Sprite of the first Normal entry in slotsConfig; string.Empty marks "not found yet".
			/// </summary>
			internal string normalSprite;

			internal Slot configSlot;

			internal IEnumerator configEnumerator;

			internal Reel reel;

			internal Slot reelSlot;

			internal string strengthSprite;

			internal IEnumerator slotEnumerator;

			internal IEnumerator reelEnumerator;

			internal UnityEngine.GameObject particles;

			/// <summary>
			/// Multiplied payout text, built once the spins are over and reused by the end
			/// messages.
			/// </summary>
			internal string winText;

			internal Slot convertedSlot;

			internal IEnumerator convertedEnumerator;

			internal GameManager gameManager;

			public FreeSpinsEnumerator(GameManager self_)
			{
				gameManager = self_;
			}

			/// <summary>
			/// Default runs setup, state 2 follows each finished Spin, and state 3 tears down after
			/// the payout.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						// A pause ends the coroutine here without cleanup; the next run enters the
						// default branch, which sees freeSpinsPaused, clears it and skips the
						// symbol swap.
						if (gameManager.freeSpinsPaused)
						{
							return false;
						}
						break;
					case 3:
						{
							// Final step after the one second payout wait: removes effects and
							// puts the normal spin UI back.
							if ((bool)particles)
							{
								UnityEngine.Object.Destroy(particles);
							}
							if ((bool)gameManager.level.freeSpinsMultiplierInstance)
							{
								UnityEngine.Object.Destroy(gameManager.level.freeSpinsMultiplierInstance.gameObject);
							}
							gameManager.generalGUI.blackScreen.gameObject.layer = 9;
							gameManager.StartCoroutine_Auto(gameManager.generalGUI.FadeOut());
							gameManager.gameGUI.EnableGUIButtons();
							gameManager.gameGUI.autoSpinMessage.SetSprite("autospin_hold");
							((tk2dUIItem)gameManager.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnDownMethodName = "DownAutoSpin";
							((tk2dUIItem)gameManager.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnUpMethodName = "UpAutoSpin";
							((tk2dSprite)gameManager.gameGUI.spinButton.GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_off");
							// These three tweens play in the opposite directions from the ones
							// started at setup, bringing back the pay table button and hiding the
							// free-spin tabs.
							gameManager.StartCoroutine_Auto(((TweenPosition)gameManager.gameGUI.payTableButton.GetComponent(typeof(TweenPosition))).Play(true));
							gameManager.StartCoroutine_Auto(((TweenPosition)gameManager.gameGUI.freeSpinLeftTab.GetComponent(typeof(TweenPosition))).Play(false));
							gameManager.StartCoroutine_Auto(((TweenPosition)gameManager.gameGUI.freeSpinRightTab.GetComponent(typeof(TweenPosition))).Play(false));
							((SpinButton)gameManager.gameGUI.spinButton.GetComponent(typeof(SpinButton))).ToggleGears();
							gameManager.gameGUI.messagePanel.ShowText(RuntimeServices.op_Addition(winText, " FREE COINS!"));
							// Restores every converted slot, including first-reel ones that became
							// Normal, to the bonus sprite and category.
							convertedEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(convertedSlots);
							while (convertedEnumerator.MoveNext())
							{
								convertedSlot = (Slot)convertedEnumerator.Current;
								((tk2dSprite)convertedSlot.instance.GetComponent(typeof(tk2dSprite))).SetSprite(bonusSprite);
								UnityScript.Lang.UnityRuntimeServices.Update(convertedEnumerator, convertedSlot);
								convertedSlot.sprite = bonusSprite;
								UnityScript.Lang.UnityRuntimeServices.Update(convertedEnumerator, convertedSlot);
								convertedSlot.slotCategory = SlotCategory.Bonus;
								UnityScript.Lang.UnityRuntimeServices.Update(convertedEnumerator, convertedSlot);
							}
							// lastWin was set to zero when free spins began, so only wins made
							// during them are scaled by freeSpinsMultiplier here.
							gameManager.player.lastWin *= gameManager.level.freeSpinsMultiplier;
							// Swaps the looping free-spin track back to background music, creating
							// the audio holder if it is gone.
							if ((bool)gameManager.audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music"))
							{
								if (!gameManager.backgroundSFXInstance)
								{
									gameManager.backgroundSFXInstance = new UnityEngine.GameObject().transform;
									gameManager.backgroundSFXInstance.gameObject.AddComponent("AudioSource");
								}
								gameManager.backgroundSFXInstance.gameObject.audio.clip = gameManager.audioConfig.backgroundMusic;
								gameManager.backgroundSFXInstance.gameObject.audio.Play();
								gameManager.backgroundSFXInstance.gameObject.audio.loop = true;
							}
							// Four message variants: with or without a multiplier above 1, each
							// split on whether lastWin is positive.
							if (gameManager.level.freeSpinsMultiplier > 1)
							{
								if (gameManager.player.lastWin > 0)
								{
									gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Your prizes were boosted by x", gameManager.level.freeSpinsMultiplier), "! "), winText), " free coins!"), true));
								}
								else
								{
									gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", "Better luck next time!", false));
								}
							}
							else if (gameManager.player.lastWin > 0)
							{
								gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", RuntimeServices.op_Addition(RuntimeServices.op_Addition("You got ", winText), " free coins!"), true));
							}
							else
							{
								gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("YOUR FREE SPINS ARE OVER", "Better luck next time!", false));
							}
							YieldDefault(1);
							return false;
						}
					default:
						{
							if (!gameManager.freeSpinsPaused)
							{
								// First run: look up the normal and wild sprites, then rewrite
								// every bonus symbol on the reels.
								convertedSlots = new System.Collections.Generic.List<Slot>();
								wildSprite = null;
								bonusSprite = null;
								normalSprite = string.Empty;
								configEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(gameManager.slotsConfig);
								while (configEnumerator.MoveNext())
								{
									configSlot = (Slot)configEnumerator.Current;
									// Only the first Normal entry is kept, while a later Wild
									// entry overwrites an earlier one.
									if (configSlot.slotCategory == SlotCategory.Normal && normalSprite == string.Empty)
									{
										normalSprite = configSlot.sprite;
										UnityScript.Lang.UnityRuntimeServices.Update(configEnumerator, configSlot);
									}
									if (configSlot.slotCategory == SlotCategory.Wild)
									{
										wildSprite = configSlot.sprite;
										UnityScript.Lang.UnityRuntimeServices.Update(configEnumerator, configSlot);
									}
								}
								// Scans every slot on every reel for Bonus symbols.
								reelEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(gameManager.reels);
								while (reelEnumerator.MoveNext())
								{
									reel = (Reel)reelEnumerator.Current;
									slotEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(reel.slots);
									UnityScript.Lang.UnityRuntimeServices.Update(reelEnumerator, reel);
									while (slotEnumerator.MoveNext())
									{
										reelSlot = (Slot)slotEnumerator.Current;
										if (reelSlot.slotCategory == SlotCategory.Bonus)
										{
											bonusSprite = reelSlot.sprite;
											UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
											// On the first reel a bonus symbol becomes a plain
											// Normal symbol.
											if (reel == gameManager.reels[0])
											{
												((tk2dSprite)reelSlot.instance.GetComponent(typeof(tk2dSprite))).SetSprite(normalSprite);
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
												reelSlot.sprite = normalSprite;
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
												reelSlot.slotCategory = SlotCategory.Normal;
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
											}
											else if (wildSprite == "3_wild")
											{
												// Integer Random.Range excludes its upper bound, so
												// this picks slotsPerStrength index 0 or 1; only the
												// sprite changes and the category stays Bonus.
												strengthSprite = gameManager.slotsPerStrength[UnityEngine.Random.Range(0, 2)].sprite;
												((tk2dSprite)reelSlot.instance.GetComponent(typeof(tk2dSprite))).SetSprite(strengthSprite);
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
												reelSlot.sprite = strengthSprite;
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
											}
											else
											{
												((tk2dSprite)reelSlot.instance.GetComponent(typeof(tk2dSprite))).SetSprite(wildSprite);
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
												reelSlot.sprite = wildSprite;
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
												reelSlot.slotCategory = SlotCategory.Wild;
												UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
											}
											// Each bonus slot is recorded whichever branch handled
											// it.
											convertedSlots.Add(reelSlot);
											UnityScript.Lang.UnityRuntimeServices.Update(slotEnumerator, reelSlot);
										}
									}
								}
								// Plays the free-spin clip in a loop when music is enabled.
								if ((bool)gameManager.audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music"))
								{
									if (!gameManager.backgroundSFXInstance)
									{
										gameManager.backgroundSFXInstance = new UnityEngine.GameObject().transform;
										gameManager.backgroundSFXInstance.gameObject.AddComponent("AudioSource");
									}
									gameManager.backgroundSFXInstance.gameObject.audio.clip = gameManager.audioConfig.freeSpinSFX;
									gameManager.backgroundSFXInstance.gameObject.audio.Play();
									gameManager.backgroundSFXInstance.gameObject.audio.loop = true;
								}
								gameManager.freeSpinning = true;
								particles = null;
								if ((bool)gameManager.prefabs.freeSpinsParticle)
								{
									// Particles are stored so state 3 can destroy them; they stay
									// null without a prefab.
									particles = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(gameManager.prefabs.freeSpinsParticle, new UnityEngine.Vector3(0f, -540f, 0.1f), UnityEngine.Quaternion.identity);
								}
								if ((bool)gameManager.gameGUI.startFreeSpinsMessage)
								{
									UnityEngine.Object.Destroy(gameManager.gameGUI.startFreeSpinsMessage.gameObject);
								}
								gameManager.StartCoroutine_Auto(((TweenPosition)gameManager.gameGUI.payTableButton.GetComponent(typeof(TweenPosition))).Play(false));
								gameManager.StartCoroutine_Auto(((TweenPosition)gameManager.gameGUI.freeSpinLeftTab.GetComponent(typeof(TweenPosition))).Play(true));
								gameManager.StartCoroutine_Auto(((TweenPosition)gameManager.gameGUI.freeSpinRightTab.GetComponent(typeof(TweenPosition))).Play(true));
								gameManager.gameGUI.autoSpinMessage.SetSprite("autospin_wait");
								((tk2dUIItem)gameManager.gameGUI.spinButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = string.Empty;
								// lastWin starts at zero so the end message reflects only
								// free-spin wins.
								gameManager.player.lastWin = 0;
							}
							else
							{
								// Resuming after a pause: setup already ran, so only the flag is
								// cleared.
								gameManager.freeSpinsPaused = false;
							}
							gameManager.gameGUI.UpdateLabels();
							break;
						}
				}
				// Yielding the Spin coroutine makes Unity wait until it completes, then resume in
				// state 2; nothing here lowers freeSpins, so the loop ends only once it drops to
				// zero or below.
				if (gameManager.player.freeSpins > 0)
				{
					return Yield(2, gameManager.StartCoroutine_Auto(gameManager.Spin()));
				}
				gameManager.freeSpinning = false;
				winText = null;
				// The payout is freeSpinsCash times the multiplier, with two decimals under 100
				// and none from 100 up; for example 45.5 × 2 = 91 gives "91.00" and 600 × 2 = 1200
				// gives "1,200" under a comma-grouping culture.
				winText = ((!(gameManager.player.freeSpinsCash * gameManager.level.freeSpinsMultiplier < 100)) ? (gameManager.player.freeSpinsCash * gameManager.level.freeSpinsMultiplier).ToString("n0") : (gameManager.player.freeSpinsCash * gameManager.level.freeSpinsMultiplier).ToString("n2"));
				// The same payout goes to gold and to the level's "_Balance" preference, after
				// which freeSpinsCash is zeroed so it is never paid twice.
				gameManager.AdjustGold(gameManager.player.freeSpinsCash * gameManager.level.freeSpinsMultiplier);
				PlayerPrefs.SetFloat(RuntimeServices.op_Addition(gameManager.level.Name, "_Balance"), PlayerPrefs.GetFloat(RuntimeServices.op_Addition(gameManager.level.Name, "_Balance")) + gameManager.player.freeSpinsCash * gameManager.level.freeSpinsMultiplier);
				gameManager.player.freeSpinsCash = 0;
				// After a one second pause state 3 performs the teardown.
				return Yield(3, new WaitForSeconds(1f));
			}
		}
	}

	/// <summary>
	/// Coroutine that adds experience gradually; the amount is copied into each new enumerator.
	/// </summary>
	[Serializable]
	internal sealed class AdjustExperienceGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal float experience;

		internal GameManager gameManager;

		public AdjustExperienceGenerator(float exp, GameManager self_)
		{
			experience = exp;
			gameManager = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new AdjustExperienceEnumerator(experience, gameManager);
		}

		[Serializable]
		internal sealed class AdjustExperienceEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			/// <summary>
			/// XP value the count-up stops at; set once on the first run.
			/// </summary>
			internal int targetXP;

			/// <summary>
			/// XP added per tick, about one hundredth of the gain but at least 1.
			/// </summary>
			internal int step;

			internal int shownAlpha;

			internal UnityEngine.Color shownColor;

			internal int hiddenAlpha;

			internal UnityEngine.Color hiddenColor;

			internal float experience;

			internal GameManager gameManager;

			public AdjustExperienceEnumerator(float exp, GameManager self_)
			{
				experience = exp;
				gameManager = self_;
			}

			/// <summary>
			/// Default counts XP up, state 2 repeats the count, state 3 hides the label after 1.5
			/// s, and state 4 finishes a frame later.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						break;
					case 3:
						hiddenAlpha = 0;
						hiddenColor = gameManager.gameGUI.experienceLabel.color;
						hiddenColor.a = hiddenAlpha;
						gameManager.gameGUI.experienceLabel.color = hiddenColor;
						return YieldDefault(4);
					case 4:
						YieldDefault(1);
						return false;
					default:
						// At level 50 or above no XP is added and the bar is shown full.
						if (gameManager.player.level >= 50)
						{
							gameManager.gameGUI.experienceBar.Value = 1f;
							return false;
						}
						// Gains below 1, including zero or negative ones, are raised to 1.
						if (experience < 1f)
						{
							experience = 1f;
						}
						targetXP = (int)((float)gameManager.player.currentXP + experience);
						step = 0;
						// Example: a gain of 260 gives 2.6, which rounds to step 3; gains below 50
						// round to 0 and are raised to 1.
						step = UnityEngine.Mathf.RoundToInt(experience / 100f);
						if (step < 1)
						{
							step = 1;
						}
						// The label is made fully opaque while counting and set back to zero alpha
						// in state 3.
						shownAlpha = 1;
						shownColor = gameManager.gameGUI.experienceLabel.color;
						shownColor.a = shownAlpha;
						gameManager.gameGUI.experienceLabel.color = shownColor;
						break;
				}
				// Each tick adds step and waits 0.01 s; from 100 XP with a gain of 260 the target
				// is 360, and 87 steps of 3 reach 361.
				if (gameManager.player.currentXP < targetXP)
				{
					gameManager.player.currentXP = gameManager.player.currentXP + step;
					gameManager.gameGUI.experienceBar.Value = UnityScript.Lang.UnityBuiltins.parseFloat(gameManager.player.currentXP) / UnityScript.Lang.UnityBuiltins.parseFloat(gameManager.player.XPToNextLevel);
					gameManager.gameGUI.UpdateLabels();
					return Yield(2, new WaitForSeconds(0.01f));
				}
				// Snaps any overshoot back to the exact target, so 361 becomes 360.
				gameManager.player.currentXP = targetXP;
				// Only one level's worth is subtracted, so the remainder carries into the next
				// level, and levelingRound records that a level was gained.
				if (gameManager.player.currentXP >= gameManager.player.XPToNextLevel)
				{
					gameManager.player.currentXP = gameManager.player.currentXP - gameManager.player.XPToNextLevel;
					gameManager.levelingRound = true;
				}
				gameManager.gameGUI.UpdateLabels();
				GameManager.SavePlayerInfo("XP", gameManager.player.currentXP);
				// The label stays visible for 1.5 s before state 3 hides it.
				return Yield(3, new WaitForSeconds(1.5f));
			}
		}
	}

	/// <summary>
	/// Coroutine for the level-up sequence: interstitial, level increment, banner animation and
	/// follow-up messages.
	/// </summary>
	[Serializable]
	internal sealed class LevelUpGenerator : Boo.Lang.GenericGenerator<UnityEngine.YieldInstruction>
	{
		internal GameManager gameManager;

		public LevelUpGenerator(GameManager self_)
		{
			gameManager = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.YieldInstruction> GetEnumerator()
		{
			return new LevelUpEnumerator(gameManager);
		}

		[Serializable]
		internal sealed class LevelUpEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.YieldInstruction>, System.Collections.IEnumerator
		{
			internal UnityEngine.GameObject levelUpBanner;

			internal GameManager gameManager;

			public LevelUpEnumerator(GameManager self_)
			{
				gameManager = self_;
			}

			/// <summary>
			/// Default stops auto-spin and waits 0.5 s; states 2 to 4 run the banner; 5 and 6
			/// follow waited messages; 7 ends.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						{
							// Everything after the interstitial call runs in one step: the level
							// is raised, the next threshold computed and all three values saved.
							AppLovin.ShowInterstitial();
							gameManager.player.level++;
							UnityEngine.Debug.Log("Level Up");
							gameManager.player.XPToNextLevel = gameManager.CalculateNextLevelExperience(gameManager.player.level);
							GameManager.SavePlayerInfo("XP", gameManager.player.currentXP);
							GameManager.SavePlayerInfo("Level", gameManager.player.level);
							GameManager.SavePlayerInfo("XPToNextLevel", gameManager.player.XPToNextLevel);
							gameManager.gameGUI.experienceBar.Value = UnityScript.Lang.UnityBuiltins.parseFloat(gameManager.player.currentXP) / UnityScript.Lang.UnityBuiltins.parseFloat(gameManager.player.XPToNextLevel);
							gameManager.gameGUI.UpdateLabels();
							if ((bool)gameManager.audioConfig.levelUpSFX && PlayerPrefsX.GetBool("Sound"))
							{
								UnityEngine.AudioSource.PlayClipAtPoint(gameManager.audioConfig.levelUpSFX, UnityEngine.Camera.main.transform.position);
							}
							// The banner starts at zero scale just in front of the GUI and springs
							// to full size over 1.3 s; the 2 s wait lets that finish.
							levelUpBanner = gameManager.AddChild(gameManager.gameGUI.root, gameManager.prefabs.levelUpPrefab);
							levelUpBanner.transform.localPosition = new UnityEngine.Vector3(0f, 0f, -3f);
							levelUpBanner.transform.localScale = new UnityEngine.Vector3(0f, 0f, 1f);
							Boo.Lang.Hash hash = new Boo.Lang.Hash();
							((System.Collections.Hashtable)hash).Add("scale", new UnityEngine.Vector3(1f, 1f, 1f));
							((System.Collections.Hashtable)hash).Add("time", 1.3f);
							((System.Collections.Hashtable)hash).Add("easetype", "easeOutElastic");
							iTween.ScaleTo(levelUpBanner, (System.Collections.Hashtable)hash);
							return Yield(3, new WaitForSeconds(2f));
						}
					// Slides the banner 1500 units upward over 0.5 s before it is destroyed a
					// second later.
					case 3:
						{
							Boo.Lang.Hash hash = new Boo.Lang.Hash();
							((System.Collections.Hashtable)hash).Add("amount", new UnityEngine.Vector3(0f, 1500f, 0f));
							((System.Collections.Hashtable)hash).Add("time", 0.5f);
							((System.Collections.Hashtable)hash).Add("easetype", "easeInCubic");
							iTween.MoveBy(levelUpBanner, (System.Collections.Hashtable)hash);
							return Yield(4, new WaitForSeconds(1f));
						}
					case 4:
						// GetLevelStats runs only after the banner is gone.
						UnityEngine.Object.Destroy(levelUpBanner);
						gameManager.GetLevelStats(true);
						// On levels one below each milestone the coroutine waits for a random
						// near-capture line to finish before the labels update.
						if (gameManager.player.level == 9 || gameManager.player.level == 19 || gameManager.player.level == 29 || gameManager.player.level == 39 || gameManager.player.level == 49)
						{
							return Yield(5, (UnityEngine.YieldInstruction)gameManager.StartCoroutine_Auto(gameManager.characterPopup.CharacterLine(gameManager.characterPopup.PickRandomLine(gameManager.characterPopup.nearCaptureLines))));
						}
						// At each multiple of 10 up to 50 a capture message is shown without
						// waiting; on those levels willAddNewBet is left set.
						if (gameManager.player.level == 10)
						{
							gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("CONGRATULATIONS! You've captured John Reese.", "Collect your reward at the bounty board."));
						}
						else if (gameManager.player.level == 20)
						{
							gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("CONGRATULATIONS! You've captured Jim Colburn.", "Collect your reward at the bounty board."));
						}
						else if (gameManager.player.level == 30)
						{
							gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("CONGRATULATIONS! You've captured Wade Paxton.", "Collect your reward at the bounty board."));
						}
						else if (gameManager.player.level == 40)
						{
							gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("CONGRATULATIONS! You've captured Mitch Hetfield.", "Collect your reward at the bounty board."));
						}
						else if (gameManager.player.level == 50)
						{
							gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("CONGRATULATIONS! You've captured Jeremiah Crowley.", "Collect your reward at the bounty board."));
						}
						else if (gameManager.willAddNewBet)
						{
							if ((bool)gameManager.audioConfig.positiveMessageSFX && PlayerPrefsX.GetBool("Sound"))
							{
								UnityEngine.AudioSource.PlayClipAtPoint(gameManager.audioConfig.positiveMessageSFX, UnityEngine.Camera.main.transform.position);
							}
							gameManager.willAddNewBet = false;
							return Yield(6, (UnityEngine.YieldInstruction)gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage("YOUR MAX BET HAS BEEN INCREASED", RuntimeServices.op_Addition(RuntimeServices.op_Addition("You can now bet up to ", gameManager.level.bets[gameManager.level.bets.Count - 1]), " coins."))));
						}
						// Levels with nothing special go straight on to update the labels.
						break;
					case 5:
					case 6:
						break;
					case 7:
						YieldDefault(1);
						return false;
					default:
						// A running auto-spin is stopped before the sequence begins.
						if (gameManager.autoSpin)
						{
							gameManager.StartCoroutine_Auto(gameManager.StopAutoSpin());
						}
						return Yield(2, new WaitForSeconds(0.5f));
				}
				// Labels are refreshed, then one more frame passes in state 7 before the coroutine
				// ends.
				gameManager.gameGUI.UpdateLabels();
				return YieldDefault(7);
			}
		}
	}

	/// <summary>
	/// Coroutine for closing a minigame; title and message are copied into each new enumerator.
	/// </summary>
	[Serializable]
	internal sealed class MinigameEndedGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal UnityEngine.Transform minigame;

		internal string title;

		internal string message;

		internal GameManager gameManager;

		public MinigameEndedGenerator(UnityEngine.Transform minigame, string title, string message, GameManager self_)
		{
			this.minigame = minigame;
			this.title = title;
			this.message = message;
			gameManager = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MinigameEndedEnumerator(minigame, title, message, gameManager);
		}

		[Serializable]
		internal sealed class MinigameEndedEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			/// <summary>
			/// Depth used to push the minigame behind everything while the screen fades.
			/// </summary>
			internal int hiddenDepth;

			internal UnityEngine.Vector3 hiddenPosition;

			internal UnityEngine.Transform minigame;

			internal string title;

			internal string message;

			internal GameManager gameManager;

			public MinigameEndedEnumerator(UnityEngine.Transform minigame, string title, string message, GameManager self_)
			{
				this.minigame = minigame;
				this.title = title;
				this.message = message;
				gameManager = self_;
			}

			/// <summary>
			/// Default hides the minigame and fades, state 2 restores the main interface, and state
			/// 3 destroys the minigame.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						// The closing message shows only when both title and message are
						// non-empty.
						if (title != string.Empty && message != string.Empty)
						{
							gameManager.StartCoroutine_Auto(gameManager.generalGUI.ShowMessage(title, message, true));
						}
						// Main interface and onMinigame change only after the 0.5 s fade wait.
						gameManager.ToggleMainInterface();
						gameManager.onMinigame = false;
						return Yield(3, new WaitForSeconds(1f));
					case 3:
						// Only this final step checks that the minigame still exists; the first
						// step requires it to be non-null.
						if ((bool)minigame)
						{
							UnityEngine.Object.Destroy(minigame.gameObject);
						}
						YieldDefault(1);
						return false;
					default:
						// Keeps the minigame's x and y and moves only its z to -10000 before
						// fading out.
						hiddenDepth = -10000;
						hiddenPosition = minigame.position;
						hiddenPosition.z = hiddenDepth;
						minigame.position = hiddenPosition;
						gameManager.StartCoroutine_Auto(gameManager.generalGUI.FadeOut());
						return Yield(2, new WaitForSeconds(0.5f));
				}
			}
		}
	}
}
