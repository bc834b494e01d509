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
        while (true)
        {
            LineToDraw l = null;
            foreach(LineToDraw line in payline.linesToDraw)
            {
                if(line.paylineRelation == payline) l = line;
            }

            if ((generalGUI.nextButton.pressed && generalGUI.nextButton.gameObject.activeSelf))
            {
                l.line.active = false;
                if(showingResults)l.visible = false;
                break;
            }
            else
            {
                if (showingResults)
                {
                    yield return new WaitForSeconds(0.3f);
                    l.line.active = false;
                    l.visible = false;
                    yield return new WaitForSeconds(0.3f);
                    yield return new WaitForSeconds(0.3f);
                    l.line.active = true;
                    l.visible = true;
                    yield return new WaitForSeconds(0.3f);
                }
                else
                {
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }

    }
    public virtual IEnumerator Flip(Transform ins)
    {
        iTween.ScaleTo(ins.gameObject, new Hashtable { { "scale", new Vector3(0, 1, 1) }, { "time", 0.3f }, { "easeType", "easeInQuad" } });
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(ins.gameObject, new Hashtable { { "scale", new Vector3(1, 1, 1) }, { "time", 0.3f }, { "easeType", "easeOutQuad" } });
    }
    public virtual void Splash(Transform ins)
    {
        ins.localScale = new Vector3(0.9f, 0.9f, 1);
        iTween.ScaleTo(ins.gameObject, new Hashtable { { "scale", new Vector3(1, 1, 1) }, { "time", 1 }, { "easeType", "easeOutElastic" } });
    }
    public virtual IEnumerator DrawLines()
    {
        foreach (var payline in paylines)
        {
            var l = payline.linesToDraw[0];
            l.line.active = true;
            if (!showingResults) l.visible = true;
            linesDrawn.Add(l);
        }
        while (true)
        {
            NGUITools.SetActive(gameGUI.stopButton.gameObject, true);
            while (true)
            {
                if (!(generalGUI.dontCheckInputButton.pressed && generalGUI.dontCheckInputButton.gameObject.activeSelf))
                {
                    if ((Player.BoosterType.fastTransitions == player.activeBooster && player.activeBoosterRounds > 0) || bonusRound || gameGUI.autoButtonOn || Input.GetKey(KeyCode.Q))
                    {
                        foreach (var payline in paylines)
                        {
                            payline.used = false;
                        }
                        linesDrawn.Clear();
                        yield return new WaitForSeconds(0.3f);
                        
                        foreach (var payline in paylines)
                        {
                            var l = payline.linesToDraw[0];
                            l.line.active = true;
                            l.visible = true;
                            linesDrawn.Add(l);
                        }
                        yield return new WaitForSeconds(0.3f);
                        foreach (var payline in paylines)
                        {
                            payline.used = false;
                        }
                        linesDrawn.Clear();
                        yield return new WaitForSeconds(1.1f);
                        break;
                    }
                    else
                    {
                        yield return new WaitForSeconds(1.1f);
                        foreach (var payline in paylines)
                        {
                            payline.used = false;
                        }
                        linesDrawn.Clear();
                        yield return new WaitForSeconds(0.3f);
                        
                        foreach (var payline in paylines)
                        {
                            var l = payline.linesToDraw[0];
                            l.line.active = true;
                            l.visible = true;
                            linesDrawn.Add(l);
                        }
                    }
                }
                else
                {
                    foreach (var payline in paylines)
                    {
                        payline.used = false;
                    }
                    linesDrawn.Clear();
                    break;
                }
            }
        }
    }
	public virtual int CompareSlotStrengths(Slot a, Slot b)
	{
		return a.strength.CompareTo (b.strength);
	}
	public virtual IEnumerator Start()
	{
		foreach (var payline in paylines) {
			payline.slots = new List<Slot>();
			payline.possibility = new Possibility();
			payline.possibility.slot = new Slot();
			payline.possibility.slot.sprite = null;
			payline.finalResults = new List<FinalResult>();
            payline.lastWasWild = false;
            payline.bonusCount = 0;
			var i = 0;
			while (true) {
				if (payline.slots.Count < reelAmount) {
					payline.slots.Add (null);
					i++;
				} else {
					break;
				}
			}
		}
		var slotChancesList = new List<object> ();
		foreach (var slot in slotsConfig) {
			if (slot.slotCategory != SlotCategory.Bonus) {
				var sc = new SlotChance ();
				sc.slot = slot;

				// if there's only one reel, the beginning chance is the same as the end chance
				if (reels.Count <= 1) {
					sc.chance = slot.endChance;
				}
				// whereas if there's range of reels, the beginning chance goes to end chance at 
				// the end of the reels
				else {
					sc.chance = (int)Mathf.Round(Mathf.Lerp ((float)slot.beginChance, (float)slot.endChance, 
										  (float)currentReel / reels.Count));
				}
				slotChancesList.Add (sc);
			}
		}
        betsList.Clear();
        for(int i = 0; i < reels.Count; i++) {
            betsList.Add(0);
        }
        if (!gameGUI.infoCanvas.activeSelf && player.level <= 2) {
            characterPopup.Reset();
            characterPopup.Summon();
        }
		while (true) {
			var slotChances = new List<SlotChance> ();
			foreach (SlotChance sc in slotChancesList) {
				slotChances.Add ((SlotChance)sc);
			}
            if ((Input.GetKeyDown(KeyCode.Space) || autoSpin || gameGUI.spinButtonPressed || gameGUI.autoButtonOn || bonusRound || freeSpinning) && player.energy > 0)
            {
				gameGUI.spinButtonPressed = false;
				yield return null;
				
				if (!cardGamblerRound && !levelingRound && !bonusRound) {
					NGUITools.SetActive (gameGUI.betsCanvas, false);
					NGUITools.SetActive (gameGUI.globalCollectButton.gameObject, false);
				}
                
                if(!freeSpinning && !bonusRound) {
                    NGUITools.SetActive (gameGUI.autoButton.gameObject, false);
                    NGUITools.SetActive (gameGUI.spinButton.gameObject, false);
                    NGUITools.SetActive (gameGUI.stopButton.gameObject, true);
                }

                for (int i = 0; i < gameGUI.expectationLines.Length; i++)
                {
                    gameGUI.expectationLines[i].SetActive(false);
                }
                clearAll();
				if (!autoSpin && !@fixed) {
					if (!hasAddedFreeSpins) {
						player.energy -= betIndex;
						audioConfig.spinStart.audio.Play();
					} else {
						hasAddedFreeSpins = false;
					}
					player.gamesPlayed++;
				}
				gamesPlayed++;
				if (player.includeAds || player.getFreeEnergy())
					validResults++;
				foreach (var payline in paylines) {
					payline.slots.Clear();
				}
				currentReel = 0;
				foreach (var reel in reels) {
                    foreach(Transform tr in gameGUI.expectationLines[reel.index].transform) if(!tr.name.Contains("Text") && !tr.name.Contains("Placeholder")) tr.localScale = new Vector3(100, 100, 100);
                    int leftCounts = reels.Count;
                    int foundLeft = 0;
                    foreach(Slot s in reel.slots){
                        if(s.slotCategory == SlotCategory.Left) {
                            foundLeft++;
                        }
                    }
                    bool isLeft = (foundLeft >= leftCounts);
                    Debug.Log("LeftCount: " + leftCounts + ", foundLeft: " + foundLeft);
                    int j = 0;
                    if(!isLeft){
				        while (true) {
					        if (j < reel.slots.Count) {
						        if (reel.slots[j].slotCategory == SlotCategory.Left) {
							        reel.slots.Remove (reel.slots [j]);
							        j = 0;
							        continue;
						        }
					        } else {
						        break;
					        }
                            j++;
				        }
                    }
					var slots = new List<Slot> ();
					if (levelingRound) {
						if (reels.Count > 1) {
							foreach (var slot in reel.slots) {
								if (slot.multipliers.ToList().FindAll (e => e.x == 3).Count > 0) {
									slots.Add (slot);
								}
							}
						}
					} else {
						foreach (var slot in reel.slots) {
                            bool pay2 = true;
                            bool pay3 = true;
                            bool pay4 = true;
                            bool pay5 = true;
                            if(reels.Count > 1) {
                                if(currentReel == 0) {
                                    pay5 = false;
                                    pay4 = false;
                                    pay3 = false;
                                    pay2 = false;
                                } else if(currentReel == 1) {
                                    pay5 = false;
                                    pay4 = false;
                                    pay3 = false;
                                    pay2 = true;
                                } else if(currentReel == 2) {
                                    pay5 = false;
                                    pay4 = false;
                                    pay3 = true;
                                    pay2 = true;
                                } else if(currentReel == 3) {
                                    pay5 = false;
                                    pay4 = true;
                                    pay3 = true;
                                    pay2 = true;
                                } else {
                                    pay5 = true;
                                    pay4 = true;
                                    pay3 = true;
                                    pay2 = true;
                                }
                            }
                            foreach(var mult in slot.multipliers) {
                                if(pay2 && mult.x == 2) slots.Add(slot);
                                if(pay3 && mult.x == 3) slots.Add(slot);
                                if(pay4 && mult.x == 4) slots.Add(slot);
                                if(pay5 && mult.x == 5) slots.Add(slot);
                            }
						}
					}
					if (scatterRound && level.levelReq != 1 && level.scatters) {
						foreach (var slot in scatterSlots) {
							if (!slots.Contains (slot))
								slots.Add (slot);
						}
					}
					var slotReelChances = new List<SlotChance> ();
					foreach (SlotChance chance in slotChances) {
						if (slots.Contains (chance.slot)) {
							slotReelChances.Add (chance);
						}
					}
                    System.Random rnd = new System.Random();
                    int currentCalc = 0;
                    int randCalc = (int)(rnd.NextDouble()*100000);
                    foreach(var t in slotReelChances) {
                        currentCalc += t.chance;
                        if(currentCalc >= randCalc){
                            reel.slots.Add(t.slot);
                            if (t.slot.slotCategory == SlotCategory.Scatter && bonusRoundPayline == null) scatterCount++;
                            break;
                        }
                    }
				}
				CalculatePossibilities ();

                characterPopup.panelCounter++;
				var grids = reelsParent.Find ("Grids");
				int k = 0;
				foreach (Transform grid in grids.transform) {
					grid.GetChild (0).GetComponent<tk2dSprite> ().SetSprite ("Event" + (int)reels [k].slots [0].slotRarity);
					k++;
				}
				if (generalGUI.nextButton.pressed && generalGUI.nextButton.gameObject.activeSelf)
					yield break;
				if (generalGUI.nextButton.pressed && generalGUI.nextButton.gameObject.activeSelf)
					yield break;
                NGUITools.SetActive (gameGUI.globalCollectButton.gameObject, true);
                if(freeSpinning) yield return new WaitForSeconds(5f);
				break;	
			} else {
				if (!autoSpin) {
					NGUITools.SetActive (gameGUI.autoButton.gameObject, true);
					autoSpin = false;
                    gameGUI.slotControl.autoSpinning = false;
				} 
				if (gameGUI.slotControl.canAddSpins) {
					gameGUI.slotControl.canAddSpins = false;
					if (scatterSlots.Count > 2) {
						player.energy++; // because it removes on spin animation
						// special spins
						hasAddedFreeSpins = true;
						var freeSpins = 0;
						if (validResults == 0) {
							if (scatterRound) {
								var earnedFreeSpins = scatterSlots.Count - 2;
								freeSpins += 3 + earnedFreeSpins + (earnedFreeSpins * 2);
								if (player.activeBooster == Player.BoosterType.freeSpins) {
									freeSpins *= 2;
								}
                                
                                freeSpins += prefabs.graphicsConfig.initialBonusFreeSpins;
                                
                                if(player.getFreeLevelRound()) freeSpins += prefabs.graphicsConfig.levelBonusFreeSpins;
                                if(player.getCharity()) freeSpins += prefabs.graphicsConfig.charityBonusFreeSpins;
                                
								player.energy += freeSpins;
							} else {
								freeSpins += 3;
								if (player.activeBooster == Player.BoosterType.freeSpins) {
									freeSpins *= 2;
								}
								player.energy += freeSpins;
							}
                            if(freeSpinning) freeSpinning = false;
                            gameGUI.slotControl.canAddSpins = true;
							if (levelingRound) {
								levelingRound = false;
								graphics.setBackground (false);
								if (player.activeBooster == Player.BoosterType.levelRounds) {
									player.activeBooster = Player.BoosterType.freeSpins;
									player.activeBoosterRounds = graphics.boosters [1].rounds;
									gameGUI.expBoosterIcon.sprite2D = graphics.boosters [1].icon;
									player.hasActiveBooster = true;
									gameGUI.energyBar.ChangeBar (1);
								}
								ResourcesManager.Instance.Load ("Scenes/Lobby", LoadSceneMode.Single, true);
							}
                            if(scatterRound && player.energy > 0) {
                                freeSpinning = true;
                                freeSpins = 0;
                            }
						} else {
							if (scatterRound && !player.includeAds && !player.getFreeEnergy()) {
								var earnedFreeSpins = scatterSlots.Count - 2;
								freeSpins += 3 + earnedFreeSpins + (earnedFreeSpins * 2);
								if (player.activeBooster == Player.BoosterType.freeSpins) {
									freeSpins *= 2;
								}

                                freeSpins += prefabs.graphicsConfig.initialBonusFreeSpins;
                                
                                if(player.getFreeLevelRound()) freeSpins += prefabs.graphicsConfig.levelBonusFreeSpins;
                                if(player.getCharity()) freeSpins += prefabs.graphicsConfig.charityBonusFreeSpins;

								player.energy += freeSpins;
							}
						}
						if (freeSpins > 0) {
							generalGUI.MakeNotification (new Notification {
                                callback = delegate {
                                    NGUITools.SetActive (gameGUI.autoButton.gameObject, false);
                                    NGUITools.SetActive (gameGUI.spinButton.gameObject, false);
                                    NGUITools.SetActive (gameGUI.stopButton.gameObject, true);
                                },
                                callbackTimeout = 1f,
								iconCallback = delegate {
									Instantiate (ResourcesManager.Instance.LoadAsset<GameObject> ("Characters/Jacques"));
								},
								iconCallbackTimeout = 2f,
								message = "[FFF] " + freeSpins.ToString () + " BONUS\n[FFF] SPINS [3A67BE]+" + freeSpins,
								duration = 1.5f,
								size = 50,
								offset = new Vector3 (0, -80, 0)
							});
                            
                            yield return new WaitForSeconds(1f);
						}
					} else {
						var payline = bonusRoundPayline;
						foreach (var reel in reels) {
							if (payline != null) {
								var res = payline.finalResults [0];
								if (payline.slots [currentReel].multipliers.ToList ().FindAll (e => e.x == 2).Count > 0) {
									if (res.slot.sprite != payline.slots [currentReel].sprite) {
										if (payline.lastWasWild == false) {
											if (payline.slots [currentReel].slotCategory == SlotCategory.Wild && res.slot.slotCategory != SlotCategory.Scatter) {
												res.valid = true;
												payline.lastWasWild = true;
												bonusRoundPayline.bonusCount++;
												foreach (var mult in payline.slots[currentReel].multipliers) {
													if(mult.x == 2) {
														payline.finalResults [0].totalMultiplier = (int)mult.y;
														player.multiplier += (int)mult.y;
														res.slot = payline.slots [currentReel];
														res.quantity = 2 + payline.finalResults [0].quantity;
													}
												}
											} else {
												if (payline.slots [currentReel].sprite != res.slot.sprite && !(payline.slots [currentReel].slotCategory == SlotCategory.Wild && res.slot.slotCategory == SlotCategory.Scatter)) {
													res.slot = payline.slots [currentReel];
													res.quantity = 2;
													payline.lastWasWild = false;
													payline.finalResults [0].totalMultiplier = (int)res.slot.multipliers [0].y;
													player.multiplier += (int)res.slot.multipliers [0].y;
													res.valid = true;
													bonusRoundPayline.bonusCount++;
												}
											}
										} else {
											res.quantity++;
											bonusRoundPayline.bonusCount++;
											foreach (var mult in payline.slots[currentReel].multipliers) {
												if(mult.x == res.quantity){
													payline.finalResults [0].totalMultiplier = (int)mult.y;
													player.multiplier += (int)mult.y;
												}
											}
										}
									} else {
										res.quantity++;
										foreach (var mult in payline.slots[currentReel].multipliers) {
											if(mult.x == res.quantity){
												payline.finalResults [0].totalMultiplier = (int)mult.y;
												player.multiplier += (int)mult.y;
											}
										}
										bonusRoundPayline.bonusCount++;
									}
								}
							}
							currentReel++;
						}
                        audioConfig.winLine.audio.Play();
						currentReel = 0;
                        var multipliers = player.multiplier * bettingLines;
						NGUITools.SetActive (gameGUI.globalCollectButton.gameObject, true);
						player.multiplier = 0;
                        NGUITools.SetActive (gameGUI.bonusResult.gameObject, true);
                        gameGUI.bonusResult.GetComponent<TypewriterEffect> ().Update (true);
						yield return new WaitForSeconds (0f);
                        float time = 1.5f;
                        float a = 0;
                        float base_result = UnityScript.Lang.UnityBuiltins.parseFloat(gameGUI.gameResult.text);
                        if(level.scatters && scatterRound){
                            NGUITools.SetActive (gameGUI.bonusResult.parent.gameObject, true);
                            gameGUI.bonusResult.GetComponent<TypewriterEffect> ().Update (true);
                            yield return new WaitForSeconds (0f);
                            nguiLabelFade n = gameGUI.bonusResult.parent.gameObject.GetComponent<nguiLabelFade>();
                            n.FadeInGraphics();
                            n.BoostAlpha();
                            float f = 0;
                            foreach(UIWidget result in n.texts) {
                                f += result.GetComponent<UILabel>().text.Length;
                            }
                            while(a < time){
                                a += Time.deltaTime;
                                yield return new WaitForEndOfFrame();
                            }
                            for(int i = 0; i < multipliers; i++){
                                a = 0;
                                while(a < time/f){
                                    a += Time.deltaTime;
                                    yield return new WaitForEndOfFrame();
                                }
                                foreach(UIWidget result in n.texts) {
                                    string g = result.GetComponent<UILabel>().text;
                                    result.GetComponent<UILabel>().text = g.Substring(0,g.Length-1);
                                    gameGUI.bonusResult.GetComponent<UILabel>().text = g.Substring(0,g.Length-1);
                                    gameGUI.gameResult.text = String.Format ("{0:n0}", UnityScript.Lang.UnityBuiltins.parseFloat(gameGUI.gameResult.text)+(float)(bettingLines)/UnityScript.Lang.UnityBuiltins.parseInt(n.texts[0].GetComponent<UILabel>().text)/multipliers);
                                }
                            }
                        }else{
                            NGUITools.SetActive (gameGUI.bonusResult.gameObject, true);
                            gameGUI.bonusResult.GetComponent<TypewriterEffect> ().Update (true);
                            yield return new WaitForSeconds (0f);
                            nguiLabelFade n = gameGUI.bonusResult.parent.gameObject.GetComponent<nguiLabelFade>();
                            n.FadeInGraphics();
                            n.BoostAlpha();
                            n.texts[0].GetComponent<UILabel>().text = (n.texts[0].GetComponent<UILabel>().text.Substring(0,n.texts[0].GetComponent<UILabel>().text.Length-1));
                            foreach(UIWidget result in n.texts) {
                                if(result.GetComponent<UILabel>().text.Substring(result.GetComponent<UILabel>().text.Length-1,1) != "X") result.GetComponent<UILabel>().text = " " + result.GetComponent<UILabel>().text;
                            }
                            float f = 0;
                            foreach(UIWidget result in n.texts) {
                                f += result.GetComponent<UILabel>().text.Length;
                            }
                            while(a < time){
                                a += Time.deltaTime;
                                yield return new WaitForEndOfFrame();
                            }
                            for(int i = 0; i < multipliers; i++){
                                a = 0;
                                while(a < time/f){
                                    a += Time.deltaTime;
                                    yield return new WaitForEndOfFrame();
                                }
                                foreach(UIWidget result in n.texts) {
                                    string g = result.GetComponent<UILabel>().text;
                                    result.GetComponent<UILabel>().text = g.Substring(0,g.Length-1);
                                    gameGUI.bonusResult.GetComponent<UILabel>().text = g.Substring(0,g.Length-1);
                                    gameGUI.gameResult.text = String.Format ("{0:n0}", UnityScript.Lang.UnityBuiltins.parseFloat(gameGUI.gameResult.text)+(float)(bettingLines)/10/multipliers);
                                }
                            }
                        }
                        gameGUI.gameResult.text = String.Format ("{0:n0}", (float)(bettingLines) * (float)(multipliers) / 10 / 10);
                        while(a < 1){
                            a += Time.deltaTime;
                            yield return new WaitForEndOfFrame();
                        }
						bonusRoundPayline = null;
                        if(freeSpinning) yield return new WaitForSeconds(1f);
						break;
					}
				}
			}

		}
	}
    public virtual void GetLevelStats(bool justLeveledUp)
    {
        var xpStrings = "25, 25, 30, 30, 40, 50, 50, 75, 100, 100, 150, 150, 250, 250, 500, 500, 500, 750, 750, 1000, 1500, 1500, 2000, 2000, 2500, 2500, 2500, 3000, 3000, 3500, 5000, 5000, 7500, 7500, 10000, 10000, 10000, 12500, 12500, 12500, 17500, 17500, 17500, 20000, 22500, 22500, 25000, 25000, 27500, 30000";
        var multiplierStrings = "1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 10, 7, 7, 10.5, 10.5, 18.75, 87, 27, 17.5, 31.25, 17.5, 17.5, 43, 45, 35, 35, 35, 35, 35, 35, 75, 100, 100, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125, 125";
        var splitXp = xpStrings.Split(new[] {", "}, StringSplitOptions.RemoveEmptyEntries);
        var xps = new List<float>();
        for (var i = 0; i < splitXp.Length; i++)
        {
            xps.Add(float.Parse(splitXp[i]));
        }

        var splitMult = multiplierStrings.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
        var mults = new List<float>();
        for (var i = 0; i < splitMult.Length; i++)
        {
            mults.Add(float.Parse(splitMult[i]));
        }

        if (player.level < mults.Count - 1)
            player.XPMultiplier = mults[player.level-1];

        if (!justLeveledUp)
        {
            for (int i = 1; i <= player.level; i++)
            {
                if (xps.Count >= i)
                {
                    var bet = xps[i - 1];
                    if (!level.bets.Contains(bet))
                        level.bets.Add(bet);
                }
            }
        }
        else
        {
            var bet = xps[player.level-1];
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
		for (int i = 0; i < 10001; i++) {
			var resultsCount = 0;
			globalResults = new List<Slot> ();
            player.multiplier = 0;
            scatterCount = 0;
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
					for (int k = 0; k < 10; k++) {
						var randomIndex = UnityEngine.Random.Range (0, reel.slots.Count - 1);
						if (!reelResults.Contains (reel.slots [randomIndex])) {
                            reelResults.Add(reel.slots[randomIndex]);
							globalResults.Add (reel.slots [randomIndex]);
                            if(reel.slots[randomIndex].slotCategory == SlotCategory.Scatter) scatterCount++;
							break;
						}
					}
				}
				CalculatePossibilities ();
			}
			foreach (Payline payline in paylines) {
				if (payline.finalResults.Count > 0) {
					var validFinalResult = payline.finalResults [0];
					foreach (FinalResult finalResult in payline.finalResults) {
						if(finalResult.totalMultiplier > validFinalResult.totalMultiplier){
							validFinalResult = finalResult;
							payline.finalResults [0] = finalResult;
						}
					}
					foreach (Vector2 multiplier in validFinalResult.slot.multipliers) {
						if (validFinalResult.quantity == multiplier.x) {
							payline.finalResults [0].totalMultiplier = (int) multiplier.y;
							player.multiplier += (int)multiplier.y;
							validFinalResult.valid = true;
						}
                        resultsCount++;
					}
				}
                if(payline.bonusCount >= 3) bonusCounter++;
			}
            if(resultsCount > 0) winsCount++;
            if(player.multiplier > bettingLines * 10) bigWinsCount++;
            if(scatterCount >= 3) scatterCounter++;

			currentReel = 0;
            yield return new WaitForSeconds(0.001f);
            gameGUI.statsCounter.text = "Spins: " + i + "\nWins: " + winsCount + "\nRatio: " + (((float)winsCount/(float)i)*100).ToString("n2") + "%\nBigWins: " + bigWinsCount + " " + (((float)bigWinsCount/(float)i)*100).ToString("n2") + "%\nBonus: " + bonusCounter + " " + (((float)bonusCounter/(float)i)*100).ToString("n2") + "%\nFree: " + scatterCounter + " " + (((float)scatterCounter/(float)i)*100).ToString("n2") + "%";
            foreach (Reel reel in reels) {
                reel.RandomizeReel();
            }
		}
	}
	public virtual IEnumerator AnimateLevelXPPins()
    {
		var star = gameGUI.levelXPPinGenerator.transform.GetChild(0);
		if (gameGUI.levelXPPinGenerator && gameGUI.levelXPPinGeneratorParticle)
        {
			iTween.MoveBy(gameGUI.levelXPPinGenerator, new Hashtable() { { "amount", new Vector3(-30, 60, 0) } });
			iTween.RotateAdd(star.gameObject, new Hashtable { { "amount", new Vector3(0, 0, 120) } });
        }
		var generatorParticle = ((GameObject) Instantiate (gameGUI.levelXPPinGeneratorParticle, gameGUI.levelXPPinGenerator.transform.position, Quaternion.identity)).transform;
		generatorParticle.parent = gameGUI.levelXPPinGenerator.transform;
		var particlePosition = generatorParticle.localPosition;
		particlePosition.z = 100;
		generatorParticle.localPosition = particlePosition;
		for (var i = 0; i < 4; i++) {
			yield return new WaitForSeconds(0.1f);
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
			var progressBarEnd = new Vector3(gameGUI.experienceBar.clippedSpriteBar.transform.position.x
					- progressBounds.size.x / 2 + (progressBounds.size.x * gameGUI.experienceBar.clippedSpriteBar.GetComponent<tk2dClippedSprite>().ClipRect.width), pin.transform.position.y - 5 + progressBounds.max.y, -50);
			Instantiate(prefabs.levelXPPinParticle, progressBarEnd, Quaternion.identity);
			Destroy(pin.gameObject);
			yield return new WaitForSeconds(i / 10f);
		}
		levelXPPins = new List<Transform>();
	}
	public virtual void CalculateBetPerLine()
	{
        if(bettingLines > 30) betPerLine = currentBet / 30;
        else betPerLine = currentBet / bettingLines;
	}
}
