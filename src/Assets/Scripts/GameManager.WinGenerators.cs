using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

public partial class GameManager : MonoBehaviour
{
    internal sealed partial class ax : GenericGenerator<WaitForSeconds>
    {
        internal Win win;
        internal GameManager manager;

        public ax(Win win, GameManager self_)
        {
            this.win = win;
            manager = self_;
        }

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new ay(win, manager);
        }

        internal sealed partial class ay : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal GameObject pt;
            internal tk2dSprite pu;
            internal Transform pv;
            internal Transform pw;
            internal Win px;
            internal GameManager py;

            public ay(Win win, GameManager self_)
            {
                px = win;
                py = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        if (py.autoSpin) py.StartCoroutine_Auto(py.StopAutoSpin());
                        pt = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(py.prefabs.bigWinPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        pu = ((tk2dSprite)pt.GetComponent(typeof(tk2dSprite)));
                        pv = ((Component)pu).transform.Find("L_Stars");
                        pw = ((Component)pu).transform.Find("R_Stars");
                        if (px == Win.MegaWin)
                        {
                            ((tk2dBaseSprite)pu).SetSprite("megaWin");
                            ((TweenPosition)((Component)pv).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)pw).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)pv).GetComponent(typeof(TweenPosition))).endPos.x = -540;
                            ((TweenPosition)((Component)pw).GetComponent(typeof(TweenPosition))).endPos.x = 540;
                            if (py.audioConfig.megaWinSFX && (PlayerPrefsX.GetBool("Sound")))
                                UnityEngine.AudioSource.PlayClipAtPoint(py.audioConfig.megaWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        }
                        else if (px == Win.EpicWin)
                        {
                            ((tk2dBaseSprite)pu).SetSprite("epicWin");
                            ((TweenPosition)((Component)pv).GetComponent(typeof(TweenPosition))).startPos.x = 277;
                            ((TweenPosition)((Component)pw).GetComponent(typeof(TweenPosition))).startPos.x = -277;
                            ((TweenPosition)((Component)pv).GetComponent(typeof(TweenPosition))).endPos.x = -540;
                            ((TweenPosition)((Component)pw).GetComponent(typeof(TweenPosition))).endPos.x = 540;
                            if (py.audioConfig.epicWinSFX && (PlayerPrefsX.GetBool("Sound")))
                                UnityEngine.AudioSource.PlayClipAtPoint(py.audioConfig.epicWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        }
                        else if (px == Win.BigWin)
                        {
                            ((TweenPosition)((Component)pv).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)pw).GetComponent(typeof(TweenPosition))).startPos.x = 0;
                            ((TweenPosition)((Component)pv).GetComponent(typeof(TweenPosition))).endPos.x = -340;
                            ((TweenPosition)((Component)pw).GetComponent(typeof(TweenPosition))).endPos.x = 340;
                            if (py.audioConfig.bigWinSFX && (PlayerPrefsX.GetBool("Sound")))
                                UnityEngine.AudioSource.PlayClipAtPoint(py.audioConfig.bigWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        }
                        pt.transform.parent = py.gameGUI.root;
                        iTween.ShakePosition(py.gameGUI.root.gameObject, new Vector3(15, 15, 0), 0.5f);
                        pt.transform.localPosition = new Vector3(0, 0, -3);
                        pt.transform.localScale = new Vector3(0, 0, 1);
                        iTween.ScaleTo(pt, (new Hash() { {"scale",new Vector3(1, 1, 1)}, {"time",1}, {"easetype","easeOutElastic"} }));
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        iTween.MoveBy(pt, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(pt);
                        ParseSaver.PlayHavenCreateRequest("big_win");
                        if (px == Win.EpicWin)
                            py.StartCoroutine_Auto(py.CharacterLine(py.characterPopup.epicLines));
                        GameManager.SavePlayerInfo("BigWins", GameManager.LoadPlayerInt("BigWins") + 1);
                        GameManager.SavePlayerInfo(RuntimeServices.op_Addition(py.level.Name, "BigWins"), GameManager.LoadPlayerInt(RuntimeServices.op_Addition(py.level.Name, "BigWins")) + 1);
                        if (px == Win.MegaWin)
                            ParseSaver.UpsightAnnounceAds("mega_win", false);
                        else if (px == Win.EpicWin)
                            ParseSaver.UpsightAnnounceAds("epic_win", false);
                        else if (px == Win.BigWin)
                            ParseSaver.UpsightAnnounceAds("big_win", false);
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

    [Serializable]
    internal sealed class az : GenericGenerator<WaitForSeconds>
    {
        internal Payline payline;
        internal GameManager manager;

        public az(Payline payline, GameManager self_)
        {
            this.payline = payline;
            manager = self_;
        }

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new ba(payline, manager);
        }

        [Serializable]
        internal sealed class ba : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal GameObject winObject;
            internal tk2dSprite winSprite;
            internal Payline payline;
            internal GameManager manager;

            public ba(Payline payline, GameManager self_)
            {
                this.payline = payline;
                manager = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        payline.fiveOfAKind = false;
                        if (manager.autoSpin) manager.StartCoroutine_Auto(manager.StopAutoSpin());
                        winObject = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.prefabs.fiveOfAKindPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        winSprite = ((tk2dSprite)winObject.GetComponent(typeof(tk2dSprite)));
                        winObject.transform.parent = manager.gameGUI.root;
                        winObject.transform.localPosition = new Vector3(0, 0, -3);
                        winObject.transform.localScale = new Vector3(0, 0, 1);
                        iTween.ScaleTo(winObject, (new Hash() { {"scale",new Vector3(1, 1, 1)}, {"time",1}, {"easetype","easeOutElastic"} }));
                        if (manager.audioConfig.bigWinSFX && (PlayerPrefsX.GetBool("Sound")))
                            UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.bigWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        iTween.MoveBy(winObject, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(winObject);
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

    [Serializable]
    internal sealed class bb : GenericGenerator<YieldInstruction>
    {
        internal GameManager manager;

        public bb(GameManager self_)
        {
            manager = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new bc(manager);
        }

        [Serializable]
        internal sealed class bc : GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal GameObject bonusObject;
            internal tk2dSprite bonusSprite;
            internal GameManager manager;

            public bc(GameManager self_)
            {
                manager = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        if (manager.autoSpin) manager.StartCoroutine_Auto(manager.StopAutoSpin());
                        bonusObject = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.prefabs.bonusWinPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        manager.fixChance = 0;
                        bonusSprite = ((tk2dSprite)bonusObject.GetComponent(typeof(tk2dSprite)));
                        bonusObject.transform.parent = manager.gameGUI.root;
                        bonusObject.transform.localPosition = new Vector3(0, 1500, -3);
                        iTween.MoveBy(bonusObject, (new Hash() { {"amount",new Vector3(0, -1500, 0)}, {"time",1}, {"easetype","easeOutBounce"} }));
                        if (manager.audioConfig.bonusWinSFX && (PlayerPrefsX.GetBool("Sound")))
                            UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.bonusWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        iTween.MoveBy(bonusObject, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(bonusObject);
                        GameManager.SavePlayerInfo("BonusWins", GameManager.LoadPlayerInt("BonusWins") + 1);
                        GameManager.SavePlayerInfo(RuntimeServices.op_Addition(manager.level.Name, "BonusWins"), GameManager.LoadPlayerInt(RuntimeServices.op_Addition(manager.level.Name, "BonusWins")) + 1);
                        UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(manager.level.Name, "BonusWins"), UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(manager.level.Name, "BonusWins")) + 1);
                        return Yield(4, manager.StartCoroutine_Auto(manager.StartMinigame()));
                    case 4:
                        YieldDefault(1);
                        return false;
                    default:
                        return false;
                }
            }
        }
    }

    [Serializable]
    internal sealed class bd : GenericGenerator<WaitForSeconds>
    {
        internal GameManager manager;

        public bd(GameManager self_)
        {
            manager = self_;
        }

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new be(manager);
        }

        [Serializable]
        internal sealed class be : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal int backgroundZ;
            internal Vector3 backgroundPosition;
            internal int blackScreenZ;
            internal Vector3 blackScreenPosition;
            internal GameManager manager;

            public be(GameManager self_)
            {
                manager = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        if (manager.minigameInstance) UnityEngine.Object.Destroy(manager.minigameInstance);
                        manager.ToggleMainInterface();
                        return Yield(2, new WaitForSeconds(0.5f));
                    case 2:
                        manager.StartCoroutine_Auto(manager.generalGUI.FadeIn(-3, 0.7f));
                        ((Component)manager.gameGUI.background).gameObject.layer = 9;
                        backgroundZ = -3;
                        backgroundPosition = ((Component)manager.gameGUI.background).transform.position;
                        backgroundPosition.z = ((float)backgroundZ);
                        ((Component)manager.gameGUI.background).transform.position = backgroundPosition;
                        ((Component)manager.generalGUI.blackScreen).gameObject.layer = 9;
                        blackScreenZ = -5;
                        blackScreenPosition = manager.generalGUI.blackScreen.position;
                        blackScreenPosition.z = ((float)blackScreenZ);
                        manager.generalGUI.blackScreen.position = blackScreenPosition;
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
                        manager.onMinigame = true;
                        break;
                    case 3:
                        break;
                    default:
                        return false;
                }
                if (manager.onMinigame)
                    return YieldDefault(3);
                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class bf : GenericGenerator<WaitForSeconds>
    {
        internal GameManager manager;

        public bf(GameManager self_)
        {
            manager = self_;
        }

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new bh(manager);
        }

        [Serializable]
        internal sealed class bh : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal GameObject scatterObject;
            internal tk2dSprite scatterSprite;
            internal Slot scatterSlot;
            internal Slot slot;
            internal IEnumerator slotsEnumerator;
            internal Vector2 multiplier;
            internal IEnumerator multipliersEnumerator;
            internal Slot highlightSlot;
            internal IEnumerator scatterEnumerator;
            internal Slot resetSlot;
            internal IEnumerator resetEnumerator;
            internal float highlightZ;
            internal Vector3 highlightPosition;
            internal int resetZ;
            internal Vector3 resetPosition;
            internal GameManager manager;

            public bh(GameManager self_)
            {
                manager = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        if (manager.autoSpin) manager.StartCoroutine_Auto(manager.StopAutoSpin());
                        manager.fixChance = -40;
                        ((SpinButton)((Component)manager.gameGUI.spinButton).GetComponent(typeof(SpinButton))).ToggleGears();
                        manager.gameGUI.DisableGUIButtons();
                        ((tk2dBaseSprite)(tk2dSprite)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dSprite))).SetSprite("spin_button_free");
                        ((tk2dUIItem)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dUIItem))).SendMessageOnDownMethodName = string.Empty;
                        ((tk2dUIItem)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dUIItem))).SendMessageOnUpMethodName = string.Empty;
                        ((tk2dUIItem)((Component)manager.gameGUI.spinButton).GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "FreeSpins";
                        if (!manager.prefabs.scatterWinPrefab)
                            return YieldDefault(6);
                        scatterObject = ((GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(manager.prefabs.scatterWinPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
                        scatterSprite = ((tk2dSprite)scatterObject.GetComponent(typeof(tk2dSprite)));
                        scatterObject.transform.parent = manager.gameGUI.root;
                        scatterSlot = null;
                        slotsEnumerator = UnityRuntimeServices.GetEnumerator(manager.slotsConfig);
                        while (slotsEnumerator.MoveNext())
                        {
                            object current = slotsEnumerator.Current;
                            if (!(current is Slot)) current = RuntimeServices.Coerce(current, typeof(Slot));
                            slot = (Slot)current;
                            if (slot.slotCategory == SlotCategory.Scatter)
                            {
                                scatterSlot = slot;
                                UnityRuntimeServices.Update(slotsEnumerator, ((object)slot));
                            }
                        }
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
                        manager.gameGUI.FreeSpinsCounter(manager.player.freeSpins);
                        scatterObject.transform.localPosition = new Vector3(0, 1500, -3);
                        iTween.MoveBy(scatterObject, (new Hash() { {"amount",new Vector3(0, -1500, 0)}, {"time",1}, {"easetype","easeOutBounce"} }));
                        if (manager.audioConfig.scatterWinSFX && (PlayerPrefsX.GetBool("Sound")))
                            UnityEngine.AudioSource.PlayClipAtPoint(manager.audioConfig.scatterWinSFX, ((Component)UnityEngine.Camera.main).transform.position);
                        return Yield(2, new WaitForSeconds(2));
                    case 2:
                        iTween.MoveBy(scatterObject, (new Hash() { {"amount",new Vector3(0, 1500, 0)}, {"time",0.5f}, {"easetype","easeInCubic"} }));
                        return Yield(3, new WaitForSeconds(0.5f));
                    case 3:
                        UnityEngine.Object.Destroy(scatterObject);
                        scatterEnumerator = UnityRuntimeServices.GetEnumerator(manager.scatterSlots);
                        break;
                    case 4:
                        break;
                    case 5:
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
                        GameManager.SavePlayerInfo("ScatterWins", GameManager.LoadPlayerInt("ScatterWins") + 1);
                        UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(manager.level.Name, "ScatterWins"), UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(manager.level.Name, "ScatterWins")) + 1);
                        return YieldDefault(6);
                    case 6:
                        YieldDefault(1);
                        return false;
                    default:
                        return false;
                }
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
                    manager.StartCoroutine_Auto(manager.HighlightSlot(highlightSlot));
                    UnityRuntimeServices.Update(scatterEnumerator, ((object)highlightSlot));
                    return Yield(4, new WaitForSeconds(0.1f));
                }
                return Yield(5, new WaitForSeconds(1.5f));
            }
        }
    }

    [Serializable]
    internal sealed partial class bi : GenericGenerator<WaitForSeconds>
    {
        internal Reel rg;
        internal GameManager rh;

        public bi(Reel reel, GameManager self_)
        {
            rg = reel;
            rh = self_;
        }

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new bj(rg, rh);
        }

        [Serializable]
        internal sealed partial class bj : GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal float ri;
            internal float rj;
            internal float rk;
            internal bool rl;
            internal int rm;
            internal float rn;
            internal Vector3 ro;
            internal float rp;
            internal Vector3 rq;
            internal float rr;
            internal Vector3 rs;
            internal float rt;
            internal Vector3 ru;
            internal Reel rv;
            internal GameManager rw;

            public bj(Reel reel, GameManager self_)
            {
                rv = reel;
                rw = self_;
            }
        }
    }
}
