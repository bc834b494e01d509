/*
 * Animates Vectrosity lines across the reels to show winning paylines, runs the one-time scene
 * setup for a slot level, and runs a long batch of simulated spins that tallies win statistics.
 * Each routine is a generator class whose enumerator is a resumable state machine: MoveNext runs
 * until a WaitForSeconds is yielded, records a resume state, and continues from there on the next
 * call. The generators keep their progress in enumerator fields and read and write the shared
 * GameManager they were given (graphics, paylines, reels, linesDrawn, linesToDraw, slotsMoved,
 * player). The line drawers raise and animate slots that belong to the first final result of a
 * payline, so that result must already be computed when they run.
 */
#pragma warning disable 168
#pragma warning disable 219

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	internal sealed partial class DrawLineGenerator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// The payline to trace; its positions give one reel row per column, and its slots and
		/// finalResults drive the slot highlighting.
		/// </summary>
		internal Payline payline;

		internal GameManager owner;

		/// <summary>
		/// Stores the inputs only; no drawing happens until the enumerator is stepped.
		/// </summary>
		public DrawLineGenerator(Payline payline, GameManager self_)
		{
			this.payline = payline;
			owner = self_;
		}

		/// <summary>
		/// Each call returns a fresh enumerator, so iterating the generator again restarts the
		/// animation from the first point.
		/// </summary>
		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new DrawLineEnumerator(payline, owner);
		}

		[Serializable]
		internal sealed class DrawLineEnumerator : GenericGeneratorEnumerator<WaitForSeconds>
		{
			internal float slotWidth;

			internal float slotHeight;

			/// <summary>
			/// Holds one point per payline position plus a start cap and an end cap, so its length
			/// is positions.Count + 2.
			/// </summary>
			internal Vector3[] targetPoints;

			internal int positionIndex;

			internal int targetIndex;

			internal Vector2 edgeOffset;

			/// <summary>
			/// The points handed to the VectorLine; moving entries in place and calling Draw
			/// animates the line.
			/// </summary>
			internal Vector3[] linePoints;

			internal Vector3 point;

			internal LineToDraw drawnLine;

			internal int pointIndex;

			internal float stepX;

			internal float stepY;

			internal Transform slotTransform;

			internal int initIndex;

			internal Vector3[] initPoints;

			internal int initLength;

			internal float raisedZ;

			internal Vector3 slotPosition;

			internal Payline payline;

			internal GameManager owner;

			public DrawLineEnumerator(Payline payline, GameManager self_)
			{
				this.payline = payline;
				owner = self_;
			}

			/// <summary>
			/// State 1 means finished and state 2 means resuming after a yield, with pointIndex,
			/// stepX and stepY still holding the segment in progress.
			/// </summary>
			public override bool MoveNext()
			{
				if (_state == 1)
				{
					return false;
				}
				bool resuming = _state == 2;
				if (!resuming)
				{
					Debug.Log("Called Draw LINE");
					slotWidth = owner.graphics.slotDimensions.x * owner.graphics.globalSize;
					slotHeight = owner.graphics.slotDimensions.y * owner.graphics.globalSize;
					// Index 0 and the last index are left free for the caps set just below.
					targetPoints = new Vector3[payline.positions.Count + 2];
					positionIndex = 0;
					while (positionIndex < payline.positions.Count)
					{
						targetIndex = positionIndex + 1;
						// The y expression reduces to 420 - row * slotHeight. With slotWidth 100,
						// slotHeight 80 and rows [1, 0, 2], targets 1 to 3 are (-578, 340), (-478,
						// 420) and (-378, 260).
						targetPoints[targetIndex] = new Vector3(positionIndex * slotWidth - 578, -(payline.positions[positionIndex] * slotHeight) - slotHeight * 0.5f + 420 + slotHeight * 0.5f, -2.05f);
						positionIndex++;
					}
					edgeOffset = new Vector2(0f, 11f);
					// The start cap lies half a slot to the left of the first target, minus
					// edgeOffset.x. With the example above it sits at (-628, 340).
					targetPoints[0] = new Vector3(targetPoints[1].x - slotWidth / 2 - edgeOffset.x, targetPoints[1].y, targetPoints[1].z);
					// The end cap lies half a slot to the right of the last target, minus
					// edgeOffset.y. With the example above it sits at (-378 + 50 - 11, 260) =
					// (-339, 260).
					targetPoints[payline.positions.Count + 1] = new Vector3(targetPoints[payline.positions.Count].x + slotWidth / 2 - edgeOffset.y, targetPoints[payline.positions.Count].y, targetPoints[payline.positions.Count].z);
					linePoints = new Vector3[7];
					initIndex = 0;
					initPoints = linePoints;
					initLength = initPoints.Length;
					// Every point begins at z -201, and a point only changes z once the animation
					// reaches it.
					for (; initIndex < initLength; initIndex++)
					{
						initPoints[initIndex].z = -201;
					}
					owner.line = new Vectrosity.VectorLine("line", linePoints, owner.lineMaterial, 64f, Vectrosity.LineType.Continuous, Vectrosity.Joins.Weld);
					owner.line.SetColor(Color.green);
					owner.line.Draw();
					drawnLine = new LineToDraw();
					drawnLine.line = owner.line;
					// Recording the line in linesDrawn lets other GameManager code find it after
					// this enumerator ends.
					owner.linesDrawn.Add(drawnLine);
					pointIndex = 0;
				}
				while (true)
				{
					if (!resuming)
					{
						if (pointIndex >= targetPoints.Length)
						{
							break;
						}
						// The first pass places the start of the line at the start cap and spends
						// no frame on it.
						if (pointIndex == 0)
						{
							linePoints[0] = targetPoints[0];
							linePoints[1] = targetPoints[0] + new Vector3(1f, 0f, 0f);
							linePoints[1].z = 0;
							pointIndex++;
							continue;
						}
						// Each new segment starts from the previous point, and its step is a
						// quarter of the remaining distance. From x 0 to x 100 the step is 25, so
						// the point reaches the target after four yields.
						linePoints[pointIndex] = linePoints[pointIndex - 1];
						stepX = (targetPoints[pointIndex].x - linePoints[pointIndex].x) / 4;
						stepY = (targetPoints[pointIndex].y - linePoints[pointIndex].y) / 4;
					}
					resuming = false;
					// The loop only advances while the point is left of its target, so a target
					// whose x is not greater than the previous point is skipped at once.
					if (linePoints[pointIndex].x < targetPoints[pointIndex].x)
					{
						linePoints[pointIndex].z = 0;
						linePoints[pointIndex].x = linePoints[pointIndex].x + stepX;
						linePoints[pointIndex].y = linePoints[pointIndex].y + stepY;
						// Once the point reaches or passes the target, it snaps exactly onto the
						// target to undo any overshoot from the fixed steps.
						if (!(linePoints[pointIndex].x < targetPoints[pointIndex].x))
						{
							linePoints[pointIndex].y = targetPoints[pointIndex].y;
							linePoints[pointIndex].x = targetPoints[pointIndex].x;
							// The end cap has no slot, so only points 1 to positions.Count map to
							// payline.slots[pointIndex - 1].
							if (pointIndex < targetPoints.Length - 1)
							{
								slotTransform = payline.slots[pointIndex - 1].trans;
								// Assumes finalResults holds at least one entry. Only slots in the
								// first result's instances are raised to z -2.1, moved to layer 9
								// and listed in slotsMoved.
								if (payline.finalResults[0].instances.Contains(slotTransform))
								{
									raisedZ = -2.1f;
									slotPosition = slotTransform.localPosition;
									slotPosition.z = raisedZ;
									slotTransform.localPosition = slotPosition;
									slotTransform.gameObject.layer = 9;
									owner.slotsMoved.Add(slotTransform);
									// Normal symbols get the Flip coroutine and wild symbols get
									// Splash. Any other category is only raised.
									if (payline.slots[pointIndex - 1].slotCategory == SlotCategory.Normal)
									{
										owner.StartCoroutine_Auto(owner.Flip(slotTransform));
									}
									else if (payline.slots[pointIndex - 1].slotCategory == SlotCategory.Wild)
									{
										owner.Splash(slotTransform);
									}
								}
							}
						}
						if (owner.line != null)
						{
							owner.line.Draw();
						}
						// Waits 0.01 s per step. With state 2, the next MoveNext skips the segment
						// setup and continues moving the same point.
						return Yield(2, new WaitForSeconds(0.01f));
					}
					pointIndex++;
				}
				// Reached after the end cap is drawn; state 1 makes every later MoveNext return
				// false.
				YieldDefault(1);
				return false;
			}
		}
	}

	/// <summary>
	/// Draws every entry of owner.linesToDraw one after another, each in a random colour, waits two
	/// seconds, and then destroys them all.
	/// </summary>
	[Serializable]
	internal sealed class DrawLinesGenerator : GenericGenerator<WaitForSeconds>
	{
		internal GameManager owner;

		public DrawLinesGenerator(GameManager self_)
		{
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new DrawLinesEnumerator(owner);
		}

		[Serializable]
		internal sealed class DrawLinesEnumerator : GenericGeneratorEnumerator<WaitForSeconds>
		{
			internal float slotWidth;

			internal float slotHeight;

			/// <summary>
			/// The LineToDraw being animated; its positions are used directly as targets, and its
			/// payline supplies the slots to raise.
			/// </summary>
			internal LineToDraw currentLine;

			internal Vector3[] targetPoints;

			internal Vectrosity.VectorLine vectorLine;

			internal Vector3[] linePoints;

			internal Vector3 point;

			internal UnityScript.Lang.Array colors;

			internal int pointIndex;

			internal float stepX;

			internal float stepY;

			internal Transform slotTransform;

			internal IEnumerator lineEnumerator;

			internal LineToDraw drawnLine;

			internal IEnumerator destroyEnumerator;

			internal int initIndex;

			internal Vector3[] initPoints;

			internal int initLength;

			internal float raisedZ;

			internal Vector3 slotPosition;

			internal GameManager owner;

			public DrawLinesEnumerator(GameManager self_)
			{
				owner = self_;
			}

			/// <summary>
			/// Resume states: 2 continues the current line, 3 follows the two-second pause, and 4
			/// follows the final yield.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					// State 4 exists only so the enumerator spends one more step after destroying
					// the lines before it finishes.
					case 4:
						YieldDefault(1);
						return false;
				}
				// State 3 skips drawing entirely and goes straight to destroying the lines.
				if (_state != 3)
				{
					bool resuming = _state == 2;
					if (!resuming)
					{
						Debug.Log("Called Draw Lines");
						slotWidth = owner.graphics.slotDimensions.x * owner.graphics.globalSize;
						slotHeight = owner.graphics.slotDimensions.y * owner.graphics.globalSize;
						lineEnumerator = UnityRuntimeServices.GetEnumerator(owner.linesToDraw);
					}
					// When resuming, the enumerator is not advanced, so the same LineToDraw stays
					// current.
					while (resuming || lineEnumerator.MoveNext())
					{
						if (!resuming)
						{
							currentLine = (LineToDraw)RuntimeServices.Coerce(lineEnumerator.Current, typeof(LineToDraw));
							targetPoints = currentLine.positions;
							UnityRuntimeServices.Update(lineEnumerator, currentLine);
							vectorLine = null;
							// Unlike the single-line drawer, the point buffer here is sized to the
							// line's own positions.
							linePoints = new Vector3[targetPoints.Length];
							initIndex = 0;
							initPoints = linePoints;
							initLength = initPoints.Length;
							for (; initIndex < initLength; initIndex++)
							{
								initPoints[initIndex].z = -201;
							}
							vectorLine = new Vectrosity.VectorLine("newLine", linePoints, owner.lineMaterial, 64f, Vectrosity.LineType.Continuous, Vectrosity.Joins.Weld);
							colors = new UnityScript.Lang.Array(new object[] { Color.white, Color.red, Color.gray, Color.cyan, Color.magenta, Color.green, Color.blue, Color.yellow });
							// Random.Range with integer bounds excludes the upper bound, so any of
							// the eight colours can be picked.
							vectorLine.SetColor((Color)colors[UnityEngine.Random.Range(0, colors.length)]);
							pointIndex = 0;
						}
						while (true)
						{
							if (!resuming)
							{
								if (pointIndex >= targetPoints.Length)
								{
									break;
								}
								if (pointIndex == 0)
								{
									linePoints[0] = targetPoints[0];
									linePoints[1] = targetPoints[0] + new Vector3(1f, 0f, 0f);
									linePoints[1].z = 0;
									// The line is drawn once before the first segment moves.
									vectorLine.Draw();
									pointIndex++;
									continue;
								}
								linePoints[pointIndex] = linePoints[pointIndex - 1];
								stepX = (targetPoints[pointIndex].x - linePoints[pointIndex].x) / 4;
								stepY = (targetPoints[pointIndex].y - linePoints[pointIndex].y) / 4;
							}
							resuming = false;
							if (linePoints[pointIndex].x < targetPoints[pointIndex].x)
							{
								linePoints[pointIndex].z = 0;
								linePoints[pointIndex].x = linePoints[pointIndex].x + stepX;
								linePoints[pointIndex].y = linePoints[pointIndex].y + stepY;
								if (!(linePoints[pointIndex].x < targetPoints[pointIndex].x))
								{
									linePoints[pointIndex].y = targetPoints[pointIndex].y;
									linePoints[pointIndex].x = targetPoints[pointIndex].x;
									// Unlike the single-line drawer, this guards against a payline
									// with no slots or no final results, and skips highlighting in
									// those cases.
									if (pointIndex < targetPoints.Length - 1 && currentLine.payline.slots.Count > 0 && currentLine.payline.finalResults.Count > 0)
									{
										slotTransform = currentLine.payline.slots[pointIndex - 1].trans;
										UnityRuntimeServices.Update(lineEnumerator, currentLine);
										if (currentLine.payline.finalResults[0].instances.Contains(slotTransform))
										{
											raisedZ = -2.1f;
											slotPosition = slotTransform.localPosition;
											slotPosition.z = raisedZ;
											slotTransform.localPosition = slotPosition;
											slotTransform.gameObject.layer = 9;
											owner.slotsMoved.Add(slotTransform);
										}
									}
								}
								vectorLine.Draw();
								// The VectorLine is stored back on the LineToDraw at every step,
								// so the destroy pass below finds it.
								currentLine.line = vectorLine;
								UnityRuntimeServices.Update(lineEnumerator, currentLine);
								return Yield(2, new WaitForSeconds(0.01f));
							}
							pointIndex++;
						}
					}
					// With an empty list, nothing was drawn and the code falls through to the
					// destroy pass without the two-second pause.
					if (owner.linesToDraw.Count > 0)
					{
						return Yield(3, new WaitForSeconds(2f));
					}
				}
				// This pass destroys the VectorLine of every entry that is still in linesToDraw.
				destroyEnumerator = UnityRuntimeServices.GetEnumerator(owner.linesToDraw);
				while (destroyEnumerator.MoveNext())
				{
					drawnLine = (LineToDraw)RuntimeServices.Coerce(destroyEnumerator.Current, typeof(LineToDraw));
					Vectrosity.VectorLine.Destroy(ref drawnLine.line);
					UnityRuntimeServices.Update(destroyEnumerator, drawnLine);
				}
				// Yields once more with state 4 before finishing.
				return YieldDefault(4);
			}
		}
	}

	/// <summary>
	/// Sets up a level scene once at start, then after half a second starts the character line
	/// coroutine.
	/// </summary>
	[Serializable]
	internal sealed class StartGenerator : GenericGenerator<WaitForSeconds>
	{
		internal GameManager owner;

		public StartGenerator(GameManager self_)
		{
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new StartEnumerator(owner);
		}

		[Serializable]
		internal sealed class StartEnumerator : GenericGeneratorEnumerator<WaitForSeconds>
		{
			internal Slot slot;

			internal IEnumerator slotEnumerator;

			internal int slotIndex;

			internal int reelIndex;

			internal Reel reel;

			internal tk2dCamera camera2D;

			internal int cameraZ;

			internal Vector3 cameraPosition;

			internal int blackScreenAlpha;

			internal Color blackScreenColor;

			internal int blackScreenZ;

			internal Vector3 blackScreenPosition;

			internal float reelX;

			internal Vector3 reelPosition;

			internal GameManager owner;

			public StartEnumerator(GameManager self_)
			{
				owner = self_;
			}

			/// <summary>
			/// All setup runs on the first step. The second step (state 2) only starts
			/// CharacterLine with characterPopup.randomLines and ends.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						owner.StartCoroutine_Auto(owner.CharacterLine(owner.characterPopup.randomLines));
						YieldDefault(1);
						return false;
				}
				// By default a bet covers every payline.
				owner.bettingLines = owner.paylines.Count;
				// On first play the ratio is stored as 1 but payoutRatio is not assigned. Later
				// plays load the stored value.
				if (!PlayerPrefs.HasKey(owner.level.Name + "_PayoutRatio"))
				{
					PlayerPrefs.SetFloat(owner.level.Name + "_PayoutRatio", 1f);
				}
				else
				{
					owner.payoutRatio = PlayerPrefs.GetFloat(owner.level.Name + "_PayoutRatio");
				}
				// Strengths are computed before sorting because CompareSlotStrengths orders
				// slotsConfig by them.
				slotEnumerator = UnityRuntimeServices.GetEnumerator(owner.slotsConfig);
				while (slotEnumerator.MoveNext())
				{
					slot = (Slot)RuntimeServices.Coerce(slotEnumerator.Current, typeof(Slot));
					slot.strength = owner.CalculateSlotStrength(slot.multipliers);
					UnityRuntimeServices.Update(slotEnumerator, slot);
					Debug.Log(slot.sprite + " vale " + owner.CalculateSlotStrength(slot.multipliers));
					UnityRuntimeServices.Update(slotEnumerator, slot);
				}
				owner.slotsConfig.Sort(owner.CompareSlotStrengths);
				// slotsPerStrength receives only Normal slots, in sorted strength order, and is
				// appended to rather than cleared.
				slotIndex = 0;
				while (slotIndex < owner.slotsConfig.Count)
				{
					if (owner.slotsConfig[slotIndex].slotCategory == SlotCategory.Normal)
					{
						owner.slotsPerStrength.Add(owner.slotsConfig[slotIndex]);
					}
					slotIndex++;
				}
				// Moves the main camera to z -200 and keeps its x and y.
				cameraZ = -200;
				cameraPosition = Camera.main.transform.position;
				cameraPosition.z = cameraZ;
				Camera.main.transform.position = cameraPosition;
				owner.rewardsCamera = GameObject.Find("RewardsCamera").GetComponent<Camera>();
				owner.generalGUI = owner.GetComponent<GeneralGUI>();
				// The black screen starts fully opaque at z -5, and the FadeOut coroutine then
				// fades it out.
				blackScreenAlpha = 1;
				blackScreenColor = owner.generalGUI.blackScreen.GetComponent<tk2dSlicedSprite>().color;
				blackScreenColor.a = blackScreenAlpha;
				owner.generalGUI.blackScreen.GetComponent<tk2dSlicedSprite>().color = blackScreenColor;
				blackScreenZ = -5;
				blackScreenPosition = owner.generalGUI.blackScreen.transform.position;
				blackScreenPosition.z = blackScreenZ;
				owner.generalGUI.blackScreen.transform.position = blackScreenPosition;
				owner.StartCoroutine_Auto(owner.generalGUI.FadeOut());
				Vectrosity.VectorLine.SetCamera();
				// Seeds the next character-line counter with 8 to 11 (the upper bound is excluded)
				// only when no value is saved yet.
				if (!PlayerPrefs.HasKey("Player_NextCharacterRandomLine"))
				{
					GameManager.SavePlayerInfo("NextCharacterRandomLine", UnityEngine.Random.Range(8, 12));
				}
				// -1 is Unity's SleepTimeout.NeverSleep, which keeps the device screen on during
				// play.
				UnityEngine.Screen.sleepTimeout = -1;
				reelIndex = 0;
				while (reelIndex < owner.reels.Count)
				{
					reel = owner.reels[reelIndex];
					// Reels sit side by side one scaled slot width apart. With a width of 100 and
					// globalSize 1.2, reel 2 sits at x 240.
					reelX = reelIndex * owner.graphics.slotDimensions.x * owner.graphics.globalSize;
					reelPosition = reel.transform.localPosition;
					reelPosition.x = reelX;
					reel.transform.localPosition = reelPosition;
					// The GameManager reference is set before SetupReel and RandomizeReel run.
					reel.gameManager = owner;
					reel.SetupReel();
					reel.transform.localScale = new Vector3(owner.graphics.globalSize, owner.graphics.globalSize, 1f);
					reel.RandomizeReel(true);
					reelIndex++;
				}
				owner.gameGUI = (GameGUI)owner.GetComponent(typeof(GameGUI));
				// On non-tablet devices the bars, background and black screen are enlarged, and
				// the top bar's tween start is scaled by 1.2 in x and y.
				if (!MainMenu.tablet)
				{
					camera2D = (tk2dCamera)Camera.main.GetComponent(typeof(tk2dCamera));
					owner.gameGUI.topBar.localScale = new Vector3(1.15f, 1.15f, 1f);
					owner.gameGUI.bottomBar.localScale = new Vector3(1.2f, 1.2f, 1f);
					owner.gameGUI.background.localScale = new Vector3(1.34f, 1.34f, 1f);
					owner.generalGUI.blackScreen.localScale = new Vector3(1.34f, 1.34f, 1f);
					((TweenPosition)owner.gameGUI.topBar.GetComponent(typeof(TweenPosition))).startPos = new Vector3(((TweenPosition)owner.gameGUI.topBar.GetComponent(typeof(TweenPosition))).startPos.x * 1.2f, ((TweenPosition)owner.gameGUI.topBar.GetComponent(typeof(TweenPosition))).startPos.y * 1.2f, ((TweenPosition)owner.gameGUI.topBar.GetComponent(typeof(TweenPosition))).startPos.z);
				}
				// Music plays on a new looping AudioSource object only when a clip is configured
				// and the Music preference is on.
				if ((bool)owner.audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music"))
				{
					owner.backgroundSFXInstance = new GameObject().transform;
					owner.backgroundSFXInstance.gameObject.AddComponent("AudioSource");
					owner.backgroundSFXInstance.gameObject.audio.clip = owner.audioConfig.backgroundMusic;
					owner.backgroundSFXInstance.gameObject.audio.Play();
					owner.backgroundSFXInstance.gameObject.audio.loop = true;
				}
				owner.player.currentCash = PlayerPrefs.GetFloat("Player_Cash");
				owner.player.level = PlayerPrefs.GetInt("Player_Level");
				owner.player.currentXP = PlayerPrefs.GetInt("Player_XP");
				owner.player.XPToNextLevel = PlayerPrefs.GetInt("Player_XPToNextLevel");
				// Sets the XP bar to the fraction toward the next level; 50 XP of 200 gives 0.25.
				owner.gameGUI.experienceBar.Value = UnityBuiltins.parseFloat(owner.player.currentXP) / UnityBuiltins.parseFloat(owner.player.XPToNextLevel);
				owner.GetLevelStats(false);
				// Every session starts at the level's first bet, and the per-line bet is derived
				// from it.
				owner.betIndex = 0;
				owner.currentBet = owner.level.bets[owner.betIndex];
				owner.CalculateBetPerLine();
				owner.reelsParentStartingPosition = owner.reelsParent.transform.position;
				// The camera, reels and player data are ready before the character line starts
				// after this 0.5 s wait.
				return Yield(2, new WaitForSeconds(0.5f));
			}
		}
	}

	/// <summary>
	/// Repeats a randomized spin 10001 times without paying out and shows running percentages of
	/// wins, big wins, bonuses and free spins in statsCounter.
	/// </summary>
	[Serializable]
	internal sealed class SimulateSpinsGenerator : GenericGenerator<WaitForSeconds>
	{
		internal GameManager owner;

		public SimulateSpinsGenerator(GameManager self_)
		{
			owner = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new SimulateSpinsEnumerator(owner);
		}

		[Serializable]
		internal sealed class SimulateSpinsEnumerator : GenericGeneratorEnumerator<WaitForSeconds>
		{
			/// <summary>
			/// Counts simulated spins with at least one winning payline.
			/// </summary>
			internal int wins;

			internal int bigWins;

			internal int bonuses;

			internal int freeSpins;

			internal int spins;

			internal int winningLines;

			internal Payline resetPayline;

			internal IEnumerator resetEnumerator;

			internal Reel reel;

			internal System.Collections.Generic.List<Slot> pickedSlots;

			internal int lineIndex;

			internal int attempt;

			internal int slotIndex;

			internal IEnumerator reelEnumerator;

			internal Payline payline;

			internal FinalResult bestResult;

			internal FinalResult result;

			internal IEnumerator resultEnumerator;

			internal Vector2 multiplier;

			internal string slotNames;

			internal Slot slot;

			internal IEnumerator slotEnumerator;

			internal IEnumerator multiplierEnumerator;

			internal IEnumerator paylineEnumerator;

			internal Reel spinReel;

			internal IEnumerator spinReelEnumerator;

			internal GameManager owner;

			public SimulateSpinsEnumerator(GameManager self_)
			{
				owner = self_;
			}

			/// <summary>
			/// State 0 resets the tallies. State 2 counts the previous spin, refreshes the stats
			/// text and reel visuals, then simulates the next spin.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						spins++;
						// Each rate is count / spins * 100, shown with two decimals; 37 wins in
						// 200 spins shows 18.50%.
						owner.gameGUI.statsCounter.text = "Spins: " + spins + "\nWins: " + wins + "\nRatio: " + (UnityBuiltins.parseFloat(wins) / UnityBuiltins.parseFloat(spins) * 100).ToString("n2") + "%\nBigWins: " + bigWins + " " + (UnityBuiltins.parseFloat(bigWins) / UnityBuiltins.parseFloat(spins) * 100).ToString("n2") + "%\nBonus: " + bonuses + " " + (UnityBuiltins.parseFloat(bonuses) / UnityBuiltins.parseFloat(spins) * 100).ToString("n2") + "%\nFree: " + freeSpins + " " + (UnityBuiltins.parseFloat(freeSpins) / UnityBuiltins.parseFloat(spins) * 100).ToString("n2") + "%";
						// Randomizing the visible reels only changes what is on screen; the
						// simulated draw below picks from reel.slots itself.
						spinReelEnumerator = UnityRuntimeServices.GetEnumerator(owner.reels);
						while (spinReelEnumerator.MoveNext())
						{
							spinReel = (Reel)RuntimeServices.Coerce(spinReelEnumerator.Current, typeof(Reel));
							spinReel.RandomizeReel();
							UnityRuntimeServices.Update(spinReelEnumerator, spinReel);
						}
						break;
					default:
						wins = 0;
						bigWins = 0;
						bonuses = 0;
						freeSpins = 0;
						spins = 0;
						break;
				}
				// spins is incremented on each resume, so simulations run for spins 0 to 10000 and
				// the final text covers all 10001.
				if (spins < 10001)
				{
					// Per-spin results on the owner and on each payline are cleared before the
					// draw, so CalculatePossibilities starts fresh.
					winningLines = 0;
					owner.globalResults = new System.Collections.Generic.List<Slot>();
					owner.player.multiplier = 0;
					owner.scatterCount = 0;
					resetEnumerator = UnityRuntimeServices.GetEnumerator(owner.paylines);
					while (resetEnumerator.MoveNext())
					{
						resetPayline = (Payline)RuntimeServices.Coerce(resetEnumerator.Current, typeof(Payline));
						resetPayline.fiveOfAKind = false;
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
						resetPayline.slots = new System.Collections.Generic.List<Slot>();
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
						resetPayline.possibility = new Possibility();
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
						resetPayline.possibility.slot = new Slot();
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
						resetPayline.possibility.slot.sprite = null;
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
						resetPayline.finalResults = new System.Collections.Generic.List<FinalResult>();
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
						resetPayline.lastWasWild = false;
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
						resetPayline.bonusCount = 0;
						UnityRuntimeServices.Update(resetEnumerator, resetPayline);
					}
					// For each reel, draws linesAmount distinct slots into globalResults and
					// counts scatters, then calls CalculatePossibilities once per reel.
					reelEnumerator = UnityRuntimeServices.GetEnumerator(owner.reels);
					while (reelEnumerator.MoveNext())
					{
						reel = (Reel)RuntimeServices.Coerce(reelEnumerator.Current, typeof(Reel));
						pickedSlots = new System.Collections.Generic.List<Slot>();
						lineIndex = 0;
						while (lineIndex < owner.linesAmount)
						{
							attempt = 0;
							// Up to ten random picks are tried per row. If all ten hit already
							// chosen slots, that row adds nothing.
							while (attempt < 10)
							{
								slotIndex = UnityEngine.Random.Range(0, reel.slots.Count);
								UnityRuntimeServices.Update(reelEnumerator, reel);
								if (!pickedSlots.Contains(reel.slots[slotIndex]))
								{
									pickedSlots.Add(reel.slots[slotIndex]);
									UnityRuntimeServices.Update(reelEnumerator, reel);
									owner.globalResults.Add(reel.slots[slotIndex]);
									UnityRuntimeServices.Update(reelEnumerator, reel);
									if (reel.slots[slotIndex].slotCategory == SlotCategory.Scatter)
									{
										owner.scatterCount = owner.scatterCount + 1;
									}
									break;
								}
								attempt++;
							}
							lineIndex++;
						}
						owner.CalculatePossibilities();
					}
					paylineEnumerator = UnityRuntimeServices.GetEnumerator(owner.paylines);
					while (paylineEnumerator.MoveNext())
					{
						payline = (Payline)RuntimeServices.Coerce(paylineEnumerator.Current, typeof(Payline));
						// Moves the final result with the largest totalMultiplier into index 0,
						// and bestResult tracks it.
						if (payline.finalResults.Count > 0)
						{
							bestResult = payline.finalResults[0];
							UnityRuntimeServices.Update(paylineEnumerator, payline);
							resultEnumerator = UnityRuntimeServices.GetEnumerator(payline.finalResults);
							UnityRuntimeServices.Update(paylineEnumerator, payline);
							while (resultEnumerator.MoveNext())
							{
								result = (FinalResult)RuntimeServices.Coerce(resultEnumerator.Current, typeof(FinalResult));
								if (result.totalMultiplier > bestResult.totalMultiplier)
								{
									bestResult = result;
									UnityRuntimeServices.Update(resultEnumerator, result);
									payline.finalResults[0] = result;
									UnityRuntimeServices.Update(paylineEnumerator, payline);
									UnityRuntimeServices.Update(resultEnumerator, result);
								}
							}
							multiplierEnumerator = UnityRuntimeServices.GetEnumerator(bestResult.slot.multipliers);
							while (multiplierEnumerator.MoveNext())
							{
								multiplier = (Vector2)multiplierEnumerator.Current;
								// Each multiplier is a pair of quantity (x) and payout (y). A
								// matching quantity sets the line's payout, adds it to the spin's
								// multiplier and counts a winning line.
								if (bestResult.quantity == multiplier.x)
								{
									payline.finalResults[0].totalMultiplier = (int)multiplier.y;
									UnityRuntimeServices.Update(paylineEnumerator, payline);
									UnityRuntimeServices.Update(multiplierEnumerator, multiplier);
									owner.player.multiplier = (int)(owner.player.multiplier + multiplier.y);
									UnityRuntimeServices.Update(multiplierEnumerator, multiplier);
									bestResult.valid = true;
									winningLines++;
								}
								slotNames = null;
								slotEnumerator = UnityRuntimeServices.GetEnumerator(payline.slots);
								UnityRuntimeServices.Update(paylineEnumerator, payline);
								while (slotEnumerator.MoveNext())
								{
									slot = (Slot)RuntimeServices.Coerce(slotEnumerator.Current, typeof(Slot));
									slotNames = slotNames + (", " + slot.sprite);
									UnityRuntimeServices.Update(slotEnumerator, slot);
								}
							}
						}
						// A payline with at least three bonus symbols counts as one bonus, so one
						// spin can add several.
						if (payline.bonusCount >= 3)
						{
							bonuses++;
						}
					}
					if (winningLines > 0)
					{
						wins++;
					}
					// A big win needs a summed multiplier above ten per betting line; with 20
					// lines that means more than 200.
					if (owner.player.multiplier > owner.bettingLines * 10)
					{
						bigWins++;
					}
					// Three or more scatters anywhere in the draw count as a free-spin trigger.
					if (owner.scatterCount >= 3)
					{
						freeSpins++;
					}
					owner.currentReel = 0;
					// Resets currentReel and waits 0.001 s so each spin takes its own frame and
					// the stats text updates.
					return Yield(2, new WaitForSeconds(0.001f));
				}
				// Reached once spins hits 10001; state 1 ends the simulation.
				YieldDefault(1);
				return false;
			}
		}
	}
}
