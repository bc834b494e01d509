/*
 * Runs the slot machine's win celebrations as coroutines: big, epic and mega win banners, the
 * five-of-a-kind banner, the bonus win that leads into a minigame, the minigame start-up, and the
 * scatter win that grants free spins and highlights the scatter slots. Each generator only
 * captures its arguments and the GameManager, and each GetEnumerator call builds a new enumerator
 * whose MoveNext switches on _state. Yield stores the next state and the value handed to Unity's
 * coroutine runner, so any value needed after a wait is kept in a field. The sequences share
 * manager state: autoSpin, fixChance, onMinigame, minigameInstance, player.freeSpins and the saved
 * win counters. BonusWin yields the StartMinigame coroutine, so it cannot finish until the
 * minigame loop ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

public partial class GameManager : MonoBehaviour
{
    internal sealed partial class BigWinGenerator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// Win tier for this run. MoveNext compares it against MegaWin, EpicWin and BigWin, and any
        /// other value gets no sprite change, no star tween and no sound.
        /// </summary>
        internal Win win;
        internal GameManager manager;

        /// <summary>
        /// Only stores the arguments. Nothing runs until Unity starts a coroutine on the
        /// enumerator.
        /// </summary>
        public BigWinGenerator(Win win, GameManager self_)
        {
            this.win = win;
            manager = self_;
        }

        /// <summary>
        /// Returns a new enumerator at state 0 on every call, so two runs never share banner
        /// objects or progress.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new BigWinEnumerator(win, manager);
        }

        internal sealed partial class BigWinEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// The banner instance is kept as a field because state 0 creates it, state 2 moves it
            /// off screen and state 3 destroys it, each in a separate MoveNext call.
            /// </summary>
            internal GameObject bigWinObject;
            internal tk2dSprite bigWinSprite;
            internal Transform leftStars;
            internal Transform rightStars;
            internal Win win;
            internal GameManager manager;

            public BigWinEnumerator(Win win, GameManager self_)
            {
                this.win = win;
                manager = self_;
            }

            /// <summary>
            /// Steps are 0 (spawn, tier setup, shake, grow), then a 2 s wait, 2 (fly up), then a
            /// 0.5 s wait, 3 (destroy, stats, ads), and 4 (finish). Any other state, including 1,
            /// returns false.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    // Auto-spin is stopped first so another spin does not start while the banner
                    // is shown. StopAutoSpin runs as its own coroutine and is not waited on.
                    case 0:
                        if (manager.autoSpin) manager.StartCoroutine_Auto(manager.StopAutoSpin());
                        // The prefab is spawned at the world origin and then re-parented and
                        // placed in local space below, so the origin here does not matter.
                        bigWinObject = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.prefabs.bigWinPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        bigWinSprite = ((tk2dSprite)bigWinObject.GetComponent(typeof(tk2dSprite)));
                        // The prefab must have children named L_Stars and R_Stars, each with a
                        // TweenPosition, because every tier branch writes to those components.
                        leftStars = ((Component)bigWinSprite).transform.Find("L_Stars");
                        rightStars = ((Component)bigWinSprite).transform.Find("R_Stars");
                        // Star tweens per tier: mega runs from x 0 out to -540 and 540, epic runs
                        // from 277 and -277 out to -540 and 540, so the stars cross over, and big
                        // runs from 0 out to -340 and 340. Big keeps the prefab's own sprite.
                        if (win == Win.MegaWin)
                        {
                            ((tk2dBaseSprite)bigWinSprite).SetSprite("megaWin");
                            ((TweenPosition)((Component)leftStars).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)rightStars).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)leftStars).GetComponent(typeof(TweenPosition))).endPos.x = -540;
                            ((TweenPosition)((Component)rightStars).GetComponent(typeof(TweenPosition))).endPos.x = 540;
                            // The clip plays only if it is assigned, since Unity objects test
                            // false when null or destroyed, and if the saved "Sound" setting is
                            // true. It plays at the main camera's position.
                            if (manager.audioConfig.megaWinSFX && (PlayerPrefsX.GetBool("Sound")))
                                UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.megaWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        }
                        else if (win == Win.EpicWin)
                        {
                            ((tk2dBaseSprite)bigWinSprite).SetSprite("epicWin");
                            ((TweenPosition)((Component)leftStars).GetComponent(typeof(TweenPosition))).startPos.x = 277;
                            ((TweenPosition)((Component)rightStars).GetComponent(typeof(TweenPosition))).startPos.x = -277;
                            ((TweenPosition)((Component)leftStars).GetComponent(typeof(TweenPosition))).endPos.x = -540;
                            ((TweenPosition)((Component)rightStars).GetComponent(typeof(TweenPosition))).endPos.x = 540;
                            if (manager.audioConfig.epicWinSFX && (PlayerPrefsX.GetBool("Sound")))
                                UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.epicWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        }
                        else if (win == Win.BigWin)
                        {
                            ((TweenPosition)((Component)leftStars).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)rightStars).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)leftStars).GetComponent(typeof(TweenPosition))).endPos.x = -340;
                            ((TweenPosition)((Component)rightStars).GetComponent(typeof(TweenPosition))).endPos.x = 340;
                            if (manager.audioConfig.bigWinSFX && (PlayerPrefsX.GetBool("Sound")))
                                UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.bigWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        }
                        // The banner is parented to the GUI root and then the root is shaken by 15
                        // units in x and y for 0.5 s, so the banner shakes with the rest of the
                        // screen.
                        bigWinObject.transform.parent = manager.gameGUI.root;
                        iTween.ShakePosition(manager.gameGUI.root.gameObject, new Vector3(15, 15, 0), 0.5f);
                        // Local z of -3 puts the banner in front of the GUI. A scale of 0 in x and
                        // y hides it until ScaleTo grows it to 1 over 1 s with an elastic
                        // overshoot.
                        bigWinObject.transform.localPosition = new Vector3(0, 0, -3);
                        bigWinObject.transform.localScale = new Vector3(0, 0, 1);
                        iTween.ScaleTo(bigWinObject, (new Hash() { {"scale",new Vector3(1, 1, 1)}, {"time",1}, {"easetype","easeOutElastic"} }));
                        // The 2 s wait covers the 1 s grow plus about 1 s of hold before state 2
                        // runs.
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        // Moves the banner up 1500 units over 0.5 s. The 0.5 s wait that follows
                        // matches this, so the banner is off screen when state 3 destroys it.
                        iTween.MoveBy(bigWinObject, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(bigWinObject);
                        // Sends a "big_win" request for every tier, not only BigWin.
                        ParseSaver.PlayHavenCreateRequest("big_win");
                        if (win == Win.EpicWin)
                            manager.StartCoroutine_Auto(manager.CharacterLine(manager.characterPopup.epicLines));
                        // Both counters go up once per banner whatever the tier. The per-level key
                        // joins the level name and "BigWins", so a level named "Beach" uses the
                        // key "BeachBigWins".
                        GameManager.SavePlayerInfo("BigWins", GameManager.LoadPlayerInt("BigWins") + 1);
                        GameManager.SavePlayerInfo(RuntimeServices.op_Addition(manager.level.Name, "BigWins"), GameManager.LoadPlayerInt(RuntimeServices.op_Addition(manager.level.Name, "BigWins")) + 1);
                        // The ad announcement is chosen by tier. A Win value outside the three
                        // tiers announces nothing.
                        if (win == Win.MegaWin)
                            ParseSaver.UpsightAnnounceAds("mega_win", false);
                        else if (win == Win.EpicWin)
                            ParseSaver.UpsightAnnounceAds("epic_win", false);
                        else if (win == Win.BigWin)
                            ParseSaver.UpsightAnnounceAds("big_win", false);
                        // Yields one null frame, then state 4 ends the coroutine.
                        return YieldDefault(4);
                    case 4:
                        // Moving to state 1 makes any later MoveNext fall into the default branch
                        // and return false.
                        YieldDefault(1);
                        return false;
                    default:
                        return false;
                }
            }
        }
    }

    /// <summary>
    /// Five-of-a-kind banner. It follows the big win flow without tier handling, ads or a per-level
    /// counter.
    /// </summary>
    [Serializable]
    internal sealed class FiveOfAKindGenerator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The payline whose five-of-a-kind caused this banner. Its flag is cleared when the
        /// sequence starts.
        /// </summary>
        internal Payline payline;
        internal GameManager manager;

        public FiveOfAKindGenerator(Payline payline, GameManager self_)
        {
            this.payline = payline;
            manager = self_;
        }

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new FiveOfAKindEnumerator(payline, manager);
        }

        [Serializable]
        internal sealed class FiveOfAKindEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal GameObject winObject;
            internal tk2dSprite winSprite;
            internal Payline payline;
            internal GameManager manager;

            public FiveOfAKindEnumerator(Payline payline, GameManager self_)
            {
                this.payline = payline;
                manager = self_;
            }

            /// <summary>
            /// Steps are 0 (clear flag, spawn, grow, sound), then a 2 s wait, 2 (fly up), then a
            /// 0.5 s wait, 3 (destroy, count), and 4 (finish).
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        // Cleared on the first step, before any wait, so the flag is already false
                        // during the whole banner.
                        payline.fiveOfAKind = false;
                        if (manager.autoSpin) manager.StartCoroutine_Auto(manager.StopAutoSpin());
                        winObject = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.prefabs.fiveOfAKindPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        winSprite = ((tk2dSprite)winObject.GetComponent(typeof(tk2dSprite)));
                        winObject.transform.parent = manager.gameGUI.root;
                        winObject.transform.localPosition = new Vector3(0, 0, -3);
                        winObject.transform.localScale = new Vector3(0, 0, 1);
                        iTween.ScaleTo(winObject, (new Hash() { {"scale",new Vector3(1, 1, 1)}, {"time",1}, {"easetype","easeOutElastic"} }));
                        // This banner reuses the big win sound clip. It has no clip of its own.
                        if (manager.audioConfig.bigWinSFX && (PlayerPrefsX.GetBool("Sound")))
                            UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.bigWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        // The 2 s wait holds the banner after its 1 s elastic grow.
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        // Flies the banner up 1500 units over 0.5 s, matching the 0.5 s wait
                        // before destroy.
                        iTween.MoveBy(winObject, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(winObject);
                        // Only the global "FiveOfAKind" counter is kept. No per-level key is
                        // written.
                        GameManager.SavePlayerInfo("FiveOfAKind", GameManager.LoadPlayerInt("FiveOfAKind") + 1);
                        return YieldDefault(4);
                    case 4:
                        YieldDefault(1);
                        return false;
                    default:
                        return false;
                }
            }
        }
    }

    /// <summary>
    /// Typed as YieldInstruction, not WaitForSeconds, because the last wait yields a Coroutine.
    /// Both types derive from YieldInstruction.
    /// </summary>
    [Serializable]
    internal sealed class BonusWinGenerator : GenericGenerator<YieldInstruction>
    {
        /// <summary>
        /// Only the manager is captured. The bonus sequence takes no arguments.
        /// </summary>
        internal GameManager manager;

        /// <summary>
        /// Stores the manager only. The sequence starts when Unity runs the enumerator.
        /// </summary>
        public BonusWinGenerator(GameManager self_)
        {
            manager = self_;
        }

        /// <summary>
        /// Each call returns a new enumerator at state 0.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new BonusWinEnumerator(manager);
        }

        [Serializable]
        internal sealed class BonusWinEnumerator : GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            /// <summary>
            /// The banner is kept across MoveNext calls so that state 2 can move it and state 3 can
            /// destroy it.
            /// </summary>
            internal GameObject bonusObject;
            internal tk2dSprite bonusSprite;
            internal GameManager manager;

            public BonusWinEnumerator(GameManager self_)
            {
                manager = self_;
            }

            /// <summary>
            /// Steps are 0 (spawn, drop in), then a 2 s wait, 2 (fly up), then a 0.5 s wait, 3
            /// (destroy, count, start the minigame and wait on it), and 4 (finish).
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        // Stops auto-spin without waiting on it, so no new spin starts while the
                        // bonus runs.
                        if (manager.autoSpin) manager.StartCoroutine_Auto(manager.StopAutoSpin());
                        bonusObject = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.prefabs.bonusWinPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        // Sets the manager's fixChance to 0. The scatter sequence sets the same
                        // field to -40.
                        manager.fixChance = 0;
                        bonusSprite = ((tk2dSprite)bonusObject.GetComponent(typeof(tk2dSprite)));
                        bonusObject.transform.parent = manager.gameGUI.root;
                        // The banner starts 1500 units above its rest point. The -1500 MoveBy with
                        // a bounce over 1 s lands it at local y 0, in front at z -3.
                        bonusObject.transform.localPosition = new Vector3(0, 1500, -3);
                        iTween.MoveBy(bonusObject, (new Hash() { {"amount",new Vector3(0, -1500, 0)}, {"time",1}, {"easetype","easeOutBounce"} }));
                        // Plays only if the bonus clip is assigned and the "Sound" setting is on.
                        if (manager.audioConfig.bonusWinSFX && (PlayerPrefsX.GetBool("Sound")))
                            UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.bonusWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        // The 2 s wait covers the 1 s drop plus a short hold.
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        // Flies the banner back up 1500 units over 0.5 s. The matching 0.5 s wait
                        // leaves it off screen before destroy.
                        iTween.MoveBy(bonusObject, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(bonusObject);
                        // Updates the global and the per-level bonus counters. The per-level key
                        // is the level name followed by "BonusWins".
                        GameManager.SavePlayerInfo("BonusWins", GameManager.LoadPlayerInt("BonusWins") + 1);
                        GameManager.SavePlayerInfo(RuntimeServices.op_Addition(manager.level.Name, "BonusWins"), GameManager.LoadPlayerInt(RuntimeServices.op_Addition(manager.level.Name, "BonusWins")) + 1);
                        UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(manager.level.Name, "BonusWins"), UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(manager.level.Name, "BonusWins")) + 1);
                        // Yields the Coroutine from StartCoroutine_Auto, so Unity resumes this
                        // sequence only after StartMinigame has finished, that is after its
                        // onMinigame polling loop ends.
                        return Yield(4, manager.StartCoroutine_Auto(manager.StartMinigame()));
                    case 4:
                        // Moves to state 1 so any later MoveNext returns false.
                        YieldDefault(1);
                        return false;
                    default:
                        return false;
                }
            }
        }
    }

    /// <summary>
    /// Opens the configured minigame and keeps its coroutine running until the manager's onMinigame
    /// flag goes false.
    /// </summary>
    [Serializable]
    internal sealed class StartMinigameGenerator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// Only the manager is captured. The minigame type and prefab are read from it when the
        /// sequence runs.
        /// </summary>
        internal GameManager manager;

        public StartMinigameGenerator(GameManager self_)
        {
            manager = self_;
        }

        /// <summary>
        /// Each call returns a new enumerator at state 0.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new StartMinigameEnumerator(manager);
        }

        [Serializable]
        internal sealed class StartMinigameEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// The z values and positions are held as fields because Unity positions are struct
            /// properties: they are copied out, changed and assigned back.
            /// </summary>
            internal int backgroundZ;
            internal Vector3 backgroundPosition;
            internal int blackScreenZ;
            internal Vector3 blackScreenPosition;
            internal GameManager manager;

            public StartMinigameEnumerator(GameManager self_)
            {
                manager = self_;
            }

            /// <summary>
            /// State 0 tears down and waits 0.5 s, and state 2 sets up the scene. Both state 2 and
            /// state 3 break to the check after the switch, which yields null each frame while
            /// onMinigame is true and ends the first time it is false.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        // Destroys any minigame left from an earlier run before a new one is
                        // created, so at most one instance is referenced.
                        if (manager.minigameInstance) UnityEngine.Object.Destroy(manager.minigameInstance);
                        manager.ToggleMainInterface();
                        // The half second lets the interface toggle settle before the fade and
                        // scene changes.
                        return Yield(2, new WaitForSeconds(0.5f));
                    case 2:
                        // Starts the general GUI fade with arguments -3 and 0.7 without waiting on
                        // it.
                        manager.StartCoroutine_Auto(manager.generalGUI.FadeIn(-3, 0.7f));
                        ((Component)manager.gameGUI.background).gameObject.layer = 9;
                        // The background goes to layer 9 and z -3, and the black screen to layer 9
                        // and z -5, so the black screen sits in front of the background.
                        backgroundZ = -3;
                        backgroundPosition = ((Component)manager.gameGUI.background).transform.position;
                        // Example: a background at (0, 0, 5) becomes (0, 0, -3) and keeps its x
                        // and y.
                        backgroundPosition.z = ((float)backgroundZ);
                        ((Component)manager.gameGUI.background).transform.position = backgroundPosition;
                        ((Component)manager.generalGUI.blackScreen).gameObject.layer = 9;
                        blackScreenZ = -5;
                        // The black screen position is copied, changed in z only, and written
                        // back.
                        blackScreenPosition = manager.generalGUI.blackScreen.position;
                        blackScreenPosition.z = ((float)blackScreenZ);
                        manager.generalGUI.blackScreen.position = blackScreenPosition;
                        // Spawn points by type are Chest at the origin, MatchTwo at (0, 163, -10),
                        // and Wheel, FreeSpinMultiplier and TakeItOrLeaveIt at z -17. Any other
                        // type spawns nothing, yet onMinigame is still set below.
                        if (manager.minigameType == MinigameType.Chest)
                            manager.minigameInstance = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.minigame, new Vector3(0, 0, 0), UnityEngine.Quaternion.identity));
                        else if (manager.minigameType == MinigameType.Wheel)
                            manager.minigameInstance = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.minigame, new Vector3(0, 0, -17), UnityEngine.Quaternion.identity));
                        else if (manager.minigameType == MinigameType.MatchTwo)
                            manager.minigameInstance = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.minigame, new Vector3(0, 163, -10), UnityEngine.Quaternion.identity));
                        else if (manager.minigameType == MinigameType.FreeSpinMultiplier)
                            manager.minigameInstance = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.minigame, new Vector3(0, 0, -17), UnityEngine.Quaternion.identity));
                        else if (manager.minigameType == MinigameType.TakeItOrLeaveIt)
                            manager.minigameInstance = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.minigame, new Vector3(0, 0, -17), UnityEngine.Quaternion.identity));
                        // Setting this flag keeps the coroutine in its per-frame wait at state 3.
                        manager.onMinigame = true;
                        // Breaks to the shared check below rather than returning, so the first
                        // null frame is yielded at once.
                        break;
                    case 3:
                        // State 3 only re-runs the flag check on each frame.
                        break;
                    default:
                        return false;
                }
                // While the flag is true, the coroutine yields null and comes back to state 3 on
                // the next frame.
                if (manager.onMinigame)
                    return YieldDefault(3);
                // Once the flag is false, the state moves to 1 and MoveNext returns false, which
                // also resumes any coroutine waiting on this one.
                YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Scatter win: turns the spin button into a free-spin button, grants free spins by scatter
    /// count, shows a banner and highlights each scatter slot.
    /// </summary>
    [Serializable]
    internal sealed class ScatterWinGenerator : GenericGenerator<WaitForSeconds>
    {
        internal GameManager manager;

        public ScatterWinGenerator(GameManager self_)
        {
            manager = self_;
        }

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new ScatterWinEnumerator(manager);
        }

        [Serializable]
        internal sealed class ScatterWinEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal GameObject scatterObject;
            internal tk2dSprite scatterSprite;
            /// <summary>
            /// Set to the Scatter-category slot found in slotsConfig, or left null when there is
            /// none.
            /// </summary>
            internal Slot scatterSlot;
            internal Slot slot;
            /// <summary>
            /// The enumerators are fields because scatterEnumerator is advanced across several
            /// MoveNext calls, one slot per call.
            /// </summary>
            internal IEnumerator slotsEnumerator;
            internal Vector2 multiplier;
            internal IEnumerator multipliersEnumerator;
            internal Slot highlightSlot;
            internal IEnumerator scatterEnumerator;
            internal Slot resetSlot;
            internal IEnumerator resetEnumerator;
            /// <summary>
            /// highlightZ and resetZ hold the z values for raising a scatter slot and for putting
            /// it back.
            /// </summary>
            internal float highlightZ;
            internal Vector3 highlightPosition;
            internal int resetZ;
            internal Vector3 resetPosition;
            internal GameManager manager;

            public ScatterWinEnumerator(GameManager self_)
            {
                manager = self_;
            }

            /// <summary>
            /// Steps are 0 (button, free spins, banner), 2 (fly up), 3 (destroy and begin
            /// highlighting), 4 (next highlight), 5 (reset slots and count), and 6 (finish). States
            /// 3 and 4 fall through to the highlight code after the switch.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        if (manager.autoSpin) manager.StartCoroutine_Auto(manager.StopAutoSpin());
                        // Sets the manager's fixChance to -40. The bonus sequence sets it back to
                        // 0.
                        manager.fixChance = -40;
                        ((SpinButton)((Component)manager.gameGUI.spinButton).GetComponent(typeof(SpinButton))).ToggleGears();
                        manager.gameGUI.DisableGUIButtons();
                        ((tk2dBaseSprite)(tk2dSprite)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_free");
                        ((tk2dUIItem)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dUIItem))).SendMessageOnDownMethodName = string.Empty;
                        ((tk2dUIItem)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dUIItem))).SendMessageOnUpMethodName = string.Empty;
                        ((tk2dUIItem)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "FreeSpins";
                        // Without a scatter banner prefab, the sequence jumps to state 6 and ends.
                        // That skips the free-spin grant, the highlights and the counters.
                        if (!manager.prefabs.scatterWinPrefab)
                            return YieldDefault(6);
                        scatterObject = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.prefabs.scatterWinPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        scatterSprite = ((tk2dSprite)scatterObject.GetComponent(typeof(tk2dSprite)));
                        scatterObject.transform.parent = manager.gameGUI.root;
                        scatterSlot = null;
                        // The loop does not stop at the first match, so if several slots are
                        // Scatter, the last one in slotsConfig is used.
                        slotsEnumerator = UnityRuntimeServices.GetEnumerator(manager.slotsConfig);
                        while (slotsEnumerator.MoveNext())
                        {
                            object current = slotsEnumerator.Current;
                            // Items that are not already Slot are converted with
                            // RuntimeServices.Coerce before the cast.
                            if (!(current is Slot)) current = RuntimeServices.Coerce(current, typeof(Slot));
                            slot = (Slot)current;
                            if (slot.slotCategory == SlotCategory.Scatter)
                            {
                                scatterSlot = slot;
                                UnityRuntimeServices.Update(slotsEnumerator, ((object)slot));
                            }
                        }
                        // Each multiplier is a pair in which x is a scatter count and y is the
                        // number of free spins. With (3, 10) and scatterCount 3, the player gets
                        // 10 free spins. No match leaves freeSpins as it was, and with duplicates
                        // the last match wins.
                        if (scatterSlot != null)
                        {
                            multipliersEnumerator = UnityRuntimeServices.GetEnumerator(scatterSlot.multipliers);
                            while (multipliersEnumerator.MoveNext())
                            {
                                multiplier = ((Vector2)multipliersEnumerator.Current);
                                if (multiplier.x == manager.scatterCount)
                                {
                                    manager.player.freeSpins = (int)multiplier.y;
                                    UnityRuntimeServices.Update(multipliersEnumerator, ((object)multiplier));
                                }
                            }
                        }
                        // The counter shows player.freeSpins whether or not a multiplier matched.
                        manager.gameGUI.FreeSpinsCounter(manager.player.freeSpins);
                        // Starts the banner 1500 units up and drops it to local y 0 over 1 s with
                        // a bounce.
                        scatterObject.transform.localPosition = new Vector3(0, 1500, -3);
                        iTween.MoveBy(scatterObject, (new Hash() { {"amount",new Vector3(0, -1500, 0)}, {"time",1}, {"easetype","easeOutBounce"} }));
                        // Plays only if the scatter clip is assigned and the "Sound" setting is
                        // on.
                        if (manager.audioConfig.scatterWinSFX && (PlayerPrefsX.GetBool("Sound")))
                            UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.scatterWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        // Flies the banner up over 0.5 s, matching the following 0.5 s wait.
                        iTween.MoveBy(scatterObject, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(scatterObject);
                        // Highlighting starts here. The break leads to the code after the switch,
                        // which handles one slot per call.
                        scatterEnumerator = UnityRuntimeServices.GetEnumerator(manager.scatterSlots);
                        break;
                    case 4:
                        // State 4 returns after each 0.1 s wait to highlight the next slot.
                        break;
                    case 5:
                        // Slots are reset only when validResults is above 0. Otherwise they stay
                        // on layer 9 at the raised z.
                        if (manager.validResults > 0)
                        {
                            resetEnumerator = UnityRuntimeServices.GetEnumerator(manager.scatterSlots);
                            while (resetEnumerator.MoveNext())
                            {
                                object resetCurrent = resetEnumerator.Current;
                                if (!(resetCurrent is Slot)) resetCurrent = RuntimeServices.Coerce(resetCurrent, typeof(Slot));
                                resetSlot = (Slot)resetCurrent;
                                ((Component)resetSlot.trans).gameObject.layer = 8;
                                UnityRuntimeServices.Update(resetEnumerator, ((object)resetSlot));
                                resetZ = 0;
                                resetPosition = resetSlot.trans.localPosition;
                                resetPosition.z = ((float)resetZ);
                                resetSlot.trans.localPosition = resetPosition;
                                UnityRuntimeServices.Update(resetEnumerator, ((object)resetSlot));
                            }
                        }
                        // Updates the global and per-level scatter counters. The per-level key is
                        // the level name followed by "ScatterWins".
                        GameManager.SavePlayerInfo("ScatterWins", GameManager.LoadPlayerInt("ScatterWins") + 1);
                        UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(manager.level.Name, "ScatterWins"), UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(manager.level.Name, "ScatterWins")) + 1);
                        // Yields one null frame, then state 6 ends the coroutine.
                        return YieldDefault(6);
                    case 6:
                        // Moves to state 1 so later MoveNext calls return false.
                        YieldDefault(1);
                        return false;
                    default:
                        return false;
                }
                // Each call raises one scatter slot to layer 9 and local z -2.1, starts its
                // HighlightSlot coroutine and waits 0.1 s. For 3 scatter slots that is 0.3 s of
                // highlights, then 1.5 s before state 5.
                if (scatterEnumerator.MoveNext())
                {
                    object highlighted = scatterEnumerator.Current;
                    if (!(highlighted is Slot)) highlighted = RuntimeServices.Coerce(highlighted, typeof(Slot));
                    highlightSlot = (Slot)highlighted;
                    ((Component)highlightSlot.trans).gameObject.layer = 9;
                    UnityRuntimeServices.Update(scatterEnumerator, ((object)highlightSlot));
                    highlightZ = -2.1f;
                    highlightPosition = highlightSlot.trans.localPosition;
                    highlightPosition.z = highlightZ;
                    highlightSlot.trans.localPosition = highlightPosition;
                    UnityRuntimeServices.Update(scatterEnumerator, ((object)highlightSlot));
                    // HighlightSlot is started but not awaited, so slot highlights overlap.
                    manager.StartCoroutine_Auto(manager.HighlightSlot(highlightSlot));
                    UnityRuntimeServices.Update(scatterEnumerator, ((object)highlightSlot));
                    return Yield(4, new WaitForSeconds(0.1f));
                }
                // Reached once every scatter slot has been highlighted. It also runs at once when
                // scatterSlots is empty.
                return Yield(5, new WaitForSeconds(1.5f));
            }
        }
    }

    [Serializable]
    internal sealed partial class StartSpinningGenerator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// Reel and owner are passed into each new enumerator by GetEnumerator.
        /// </summary>
        internal Reel reel;
        internal GameManager owner;

        /// <summary>
        /// Stores the reel to spin and the owning manager.
        /// </summary>
        public StartSpinningGenerator(Reel reel, GameManager self_)
        {
            this.reel = reel;
            owner = self_;
        }

        /// <summary>
        /// Each call returns a new enumerator, so each spin of a reel keeps its own timing and
        /// positions.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new StartSpinningEnumerator(reel, owner);
        }

        [Serializable]
        internal sealed partial class StartSpinningEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Values a spin needs across yields are kept as fields, because locals would not
            /// survive between MoveNext calls.
            /// </summary>
            internal float startingTime;
            internal float distance;
            internal float speed;
            internal bool lastStep;
            internal int lineIndex;
            internal float droppedY;
            internal Vector3 droppedPosition;
            internal float lastStepY;
            internal Vector3 lastStepPosition;
            internal float stepY;
            internal Vector3 stepPosition;
            internal float wrappedY;
            internal Vector3 wrappedPosition;
            internal Reel reel;
            internal GameManager owner;

            /// <summary>
            /// Stores the reel and the manager for use by the spin steps.
            /// </summary>
            public StartSpinningEnumerator(Reel reel, GameManager self_)
            {
                this.reel = reel;
                owner = self_;
            }
        }
    }
}
