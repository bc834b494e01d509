/*
 * Drives one level tile on the main menu. At Start it reads the saved player level and the unlock
 * flags to pick one of three faces: a locked tile, a free "now" lock, or a play button. Every
 * saved key ends in levelRequired / 10. Clicks reach these methods by SendMessage from tk2dUIItem
 * components that the code adds and retargets at runtime. CreateLock routes a purchase through the
 * gems window to GemsUnlockOffer, which calls Unlock; Unlock animates the tile open and then
 * builds the play button. All of these rely on mainMenu, which is set in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class LevelButton : MonoBehaviour
{
    public string levelName;
    /// <summary>
    /// Divided by 10 to form the key suffix: with 30, the keys are "UnlockedLevel3" and
    /// "CollectedLevel3".
    /// </summary>
    public int levelRequired;
    /// <summary>
    /// Coins added by CollectReward and shown in its message.
    /// </summary>
    public int levelReward = 1000;
    /// <summary>
    /// Player_Level must be at least this before the play button turns into a collect button.
    /// </summary>
    public int levelToReward = 10;
    public string enabledSpriteName;
    public string disabledSpriteName;

    public Transform playButton;
    /// <summary>
    /// Local position of the play button under this tile.
    /// </summary>
    public Vector3 playButtonCoords;
    public Transform @lock;
    public Vector3 lockCoords;
    /// <summary>
    /// Set to black while locked; Unlock fades it out and back in.
    /// </summary>
    public tk2dSprite banditSprite;
    public tk2dSprite textSprite;
    public AudioClip collectSFX;
    /// <summary>
    /// Reverse face of the tile, shown and hidden by TurnAround.
    /// </summary>
    public GameObject back;

    /// <summary>
    /// Looked up in Start; it supplies the prefabs, the gold and gem changes and the GeneralGUI
    /// used by every other method.
    /// </summary>
    MainMenu mainMenu;

    public virtual void Start()
    {
        string unlockedKey = null;
        if (back)
        {
            // Sets x scale to zero so the back is edge-on until TurnAround scales it to 1.
            back.transform.localScale = new Vector3(0, back.transform.localScale.y, back.transform.localScale.z);
        }
        // Needs a scene object named "_MainMenu" that has a MainMenu component.
        mainMenu = (MainMenu)GameObject.Find("_MainMenu").GetComponent(typeof(MainMenu));
        if (transform.GetChild(0))
        {
            // Locked only when both tests fail: with levelRequired 20, Player_Level 15 and
            // "UnlockedLevel2" unset, the tile gets a lock.
            if (PlayerPrefs.GetInt("Player_Level") < levelRequired && !PlayerPrefsX.GetBool((("UnlockedLevel" + (levelRequired / 10)))))
            {
                CreateLock();
                Debug.Log("criando lock");
            }
            else
            {
                unlockedKey = null;
                // A tile with levelRequired 0 always gets a play button. Otherwise a reached level
                // without the saved flag gets the free "now" lock instead.
                if (levelRequired > 0)
                {
                    unlockedKey = "UnlockedLevel" + (levelRequired / 10);
                    if (PlayerPrefsX.GetBool((("UnlockedLevel" + (levelRequired / 10)))))
                        StartCoroutine(CreatePlayButton());
                    else
                        CreateUnlockNow();
                }
                else
                    StartCoroutine(CreatePlayButton());
            }
        }
    }

    public virtual IEnumerator CreatePlayButton()
    {
        tk2dSprite levelSprite = (tk2dSprite)transform.GetChild(0).GetComponent(typeof(tk2dSprite));
        tk2dUIItem uiitem = null;
        // Collect mode needs the reward not yet taken and the level reached: with levelToReward
        // 10, Player_Level 12 and "CollectedLevel2" unset, the collect button is built.
        if (PlayerPrefsX.GetBool(("CollectedLevel" + (levelRequired / 10))) || PlayerPrefs.GetInt("Player_Level") < levelToReward)
        {
            playButton = ((GameObject)Instantiate(mainMenu.playButtonPrefab, Vector3.zero, Quaternion.identity)).transform;
            playButton.parent = transform;
            playButton.localPosition = playButtonCoords;
            // The click sends "LoadLevel" to the MainMenu object, not to this tile.
            uiitem = (tk2dUIItem)playButton.gameObject.AddComponent("tk2dUIItem");
            uiitem.sendMessageTarget = mainMenu.gameObject;
            uiitem.SendMessageOnClickMethodName = "LoadLevel";
            if (textSprite)
            {
                // Raises alpha and colour by 0.02 every 0.01 s, so fading from 0 takes about 50
                // steps.
                while (textSprite.color.a < 1)
                {
                    textSprite.color = new Color(textSprite.color.r + 0.02f, textSprite.color.g + 0.02f, textSprite.color.b + 0.02f, textSprite.color.a + 0.02f);
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
        else
        {
            playButton = ((GameObject)Instantiate(mainMenu.playButtonPrefab, Vector3.zero, Quaternion.identity)).transform;
            playButton.parent = transform;
            playButton.localPosition = playButtonCoords;
            ((tk2dSprite)playButton.GetComponent(typeof(tk2dSprite))).SetSprite("button_collect");
            uiitem = (tk2dUIItem)playButton.gameObject.AddComponent("tk2dUIItem");
            uiitem.sendMessageTarget = gameObject;
            uiitem.SendMessageOnClickMethodName = "CollectReward";
            if (textSprite)
            {
                while (textSprite.color.a < 1)
                {
                    textSprite.color = new Color(textSprite.color.r + 0.02f, textSprite.color.g + 0.02f, textSprite.color.b + 0.02f, textSprite.color.a + 0.02f);
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
    }

    /// <summary>
    /// Clears the click method first, so further taps do nothing until the button is rewired after
    /// the wait.
    /// </summary>
    public virtual IEnumerator CollectReward()
    {
        ((tk2dUIItem)playButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = string.Empty;
        // Placed at world y -113 and 250 units nearer on z, the same spot Unlock uses.
        Transform particle = ((GameObject)Instantiate(mainMenu.unlockParticle, new Vector3(transform.position.x, -113, transform.position.z - 250), Quaternion.identity)).transform;
        StartCoroutine(mainMenu.AdjustGold(levelReward));
        StartCoroutine(((GeneralGUI)mainMenu.GetComponent(typeof(GeneralGUI))).ShowMessage("CONGRATULATIONS! YOU GOT YOUR REWARD!", "You've won " + levelReward + " coins.", true));
        // Saved so that the next Start builds a plain play button.
        PlayerPrefsX.SetBool(("CollectedLevel" + (levelRequired / 10)), true);
        ParseSaver.UpsightAnnounceAds("level_up_" + (levelRequired / 10), true);

        // After the delay, the button gets the play art back and its click goes to LoadLevel.
        yield return new WaitForSeconds(0.5f);

        ((tk2dSprite)playButton.GetComponent(typeof(tk2dSprite))).SetSprite("play_button");
        ((tk2dUIItem)playButton.GetComponent(typeof(tk2dUIItem))).sendMessageTarget = mainMenu.gameObject;
        ((tk2dUIItem)playButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "LoadLevel";
    }

    /// <summary>
    /// Covers a tile whose level is reached but whose flag is unset. Its click calls Unlock
    /// directly, with no gem charge.
    /// </summary>
    public virtual void CreateUnlockNow()
    {
        if (textSprite)
            textSprite.color = new Color(textSprite.color.r, textSprite.color.g, textSprite.color.b, 0);
        banditSprite.color = Color.black;

        @lock = ((GameObject)Instantiate(mainMenu.lockPrefab, Vector3.zero, Quaternion.identity)).transform;
        @lock.parent = transform;
        @lock.localPosition = lockCoords;
        // The collider lets the added tk2dUIItem receive clicks.
        @lock.collider.enabled = true;

        tk2dSprite levelSprite = null;
        levelSprite = (tk2dSprite)@lock.GetChild(0).GetComponent(typeof(tk2dSprite));
        levelSprite.SetSprite("now");
        levelSprite.transform.localPosition = new Vector3(levelSprite.transform.localPosition.x, levelSprite.transform.localPosition.y, -0.1f);
        // Lifts the "now" label to local y 22.
        levelSprite.transform.localPosition = new Vector3(levelSprite.transform.localPosition.x, 22, levelSprite.transform.localPosition.z);

        // The free lock has no price, so the gem cost child is removed.
        Transform gemsCost = @lock.Find("GemsCost");
        Destroy(gemsCost.gameObject);

        tk2dUIItem uiitem = (tk2dUIItem)@lock.gameObject.AddComponent("tk2dUIItem");
        uiitem.sendMessageTarget = gameObject;
        uiitem.SendMessageOnClickMethodName = "Unlock";
    }

    public virtual void CreateLock()
    {
        // Builds nothing when levelRequired is 50 or more.
        if (levelRequired < 50)
        {
            if (textSprite)
                textSprite.color = new Color(textSprite.color.r, textSprite.color.g, textSprite.color.b, 0);
            banditSprite.color = Color.black;

            @lock = ((GameObject)Instantiate(mainMenu.lockPrefab, Vector3.zero, Quaternion.identity)).transform;
            @lock.parent = transform;
            @lock.localPosition = lockCoords;
            string lockSpriteName = null;

            // Picks the label art from the exact tier value.
            if (levelRequired == 10)
                lockSpriteName = "level10";
            else if (levelRequired == 20)
                lockSpriteName = "level20";
            else if (levelRequired == 30)
                lockSpriteName = "level30";
            else if (levelRequired == 40)
                lockSpriteName = "level40";
            else if (levelRequired == 50)
                lockSpriteName = "level50";

            tk2dSprite levelSprite = null;
            levelSprite = (tk2dSprite)@lock.Find("Level").GetComponent(typeof(tk2dSprite));
            levelSprite.SetSprite(lockSpriteName);
            levelSprite.transform.localPosition = new Vector3(levelSprite.transform.localPosition.x, levelSprite.transform.localPosition.y, -0.1f);
            // Moves the label 15 units down.
            levelSprite.transform.localPosition = new Vector3(levelSprite.transform.localPosition.x, levelSprite.transform.localPosition.y - 15, levelSprite.transform.localPosition.z);
            Transform gemsCost = @lock.Find("GemsCost");
            // Can be bought only when the previous tier is unlocked, or for the first tier: tier
            // 30 needs "UnlockedLevel2". Otherwise the price is hidden and no click item is added.
            if (PlayerPrefsX.GetBool(("UnlockedLevel" + (levelRequired / 10 - 1))) || levelRequired == 10)
            {
                gemsCost.gameObject.SetActive(true);
                @lock.collider.enabled = true;
                tk2dUIItem uiitem = (tk2dUIItem)@lock.gameObject.AddComponent("tk2dUIItem");
                uiitem.sendMessageTarget = mainMenu.gameObject;
                uiitem.SendMessageOnClickMethodName = "ToggleUnlockWithGems";
                // The gems window is shared, so its Unlock button sends GemsUnlockOffer to the
                // last tile that ran this branch.
                Transform buyButton = ((GeneralGUI)mainMenu.GetComponent(typeof(GeneralGUI))).unlockWithGemsWindow.Find("Unlock");
                ((tk2dUIItem)buyButton.GetComponent(typeof(tk2dUIItem))).sendMessageTarget = gameObject;
                ((tk2dUIItem)buyButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "GemsUnlockOffer";
            }
            else
                gemsCost.gameObject.SetActive(false);
        }
    }

    public virtual void GemsUnlockOffer()
    {
        // Closes the gems window before either outcome.
        GeneralGUI generalGui = (GeneralGUI)mainMenu.GetComponent(typeof(GeneralGUI));
        generalGui.CloseActiveInterface();

        // The unlock costs 28 gems. With fewer, the store window opens and a message is shown
        // instead.
        if (PlayerPrefs.GetInt("Player_Gems") >= 28)
        {
            mainMenu.AdjustGems(-28);
            StartCoroutine(Unlock());
        }
        else
        {
            generalGui.ToggleInAppsWindow(true);
            StartCoroutine(generalGui.ShowMessage("NOT ENOUGH GEMS", "You can buy more at our store, or earn some\nyourself playing the hourly Special Bonus!"));
        }
    }

    public virtual IEnumerator Unlock()
    {
        // Saves the flag before the animation, so a later Start treats this tile as unlocked.
        PlayerPrefsX.SetBool(("UnlockedLevel" + (levelRequired / 10)), true);
        // Disables menu scrolling for the animation; it is turned back on after the play button is
        // started.
        mainMenu.scrollableArea.collider.enabled = false;
        Instantiate(mainMenu.shotParticle, new Vector3(transform.position.x, -113, transform.position.z - 250), Quaternion.identity);
        // Plays the shot sound only when the "Sound" setting is on.
        if (mainMenu.audioConfig.shotSFX && PlayerPrefsX.GetBool("Sound"))
            AudioSource.PlayClipAtPoint(mainMenu.audioConfig.shotSFX, Camera.main.transform.position);
        ((tk2dSprite)@lock.GetComponent(typeof(tk2dSprite))).SetSprite("open_lock");
        // Removes the lock's label, moves the lock 88 down and 10 right, then tweens it 1000 units
        // down over 1.3 s.
        Destroy(@lock.GetChild(0).gameObject);
        @lock.transform.localPosition = new Vector3(@lock.transform.localPosition.x, @lock.transform.localPosition.y - 88, @lock.transform.localPosition.z);
        @lock.transform.localPosition = new Vector3(@lock.transform.localPosition.x + 10, @lock.transform.localPosition.y, @lock.transform.localPosition.z);
        iTween.MoveBy(@lock.gameObject, new Hashtable() { { "amount", new Vector3(0, -1000, 0) }, { "time", 1.3f }, { "easetype", "linear" } });
        tk2dSprite bgSprite = (tk2dSprite)GetComponent(typeof(tk2dSprite));
        // Brightens the background by 0.08 per step while the bandit's alpha drops by 0.14. From
        // red 0 this takes 9 steps, ending at 0.72.
        while (bgSprite.color.r < 0.7f)
        {
            bgSprite.color = new Color(bgSprite.color.r + 0.08f, bgSprite.color.g + 0.08f, bgSprite.color.b + 0.08f, bgSprite.color.a);
            banditSprite.color = new Color(banditSprite.color.r, banditSprite.color.g, banditSprite.color.b, banditSprite.color.a - 0.14f);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);

        // Fades the bandit back in by 0.02 per step until its alpha reaches 1, and darkens the
        // background by 0.08 per step.
        while (banditSprite.color.a < 1)
        {
            banditSprite.color = new Color(banditSprite.color.r + 0.02f, banditSprite.color.g + 0.02f, banditSprite.color.b + 0.02f, banditSprite.color.a + 0.02f);
            bgSprite.color = new Color(bgSprite.color.r - 0.08f, bgSprite.color.g - 0.08f, bgSprite.color.b - 0.08f, bgSprite.color.a);
            yield return new WaitForSeconds(0.01f);
        }

        Transform particle = ((GameObject)Instantiate(mainMenu.unlockParticle, new Vector3(transform.position.x, -113, transform.position.z - 250), Quaternion.identity)).transform;
        particle.parent = @lock.transform;
        yield return new WaitForSeconds(0.2f);
        // The play button fades in its text on its own coroutine.
        StartCoroutine(CreatePlayButton());
        mainMenu.scrollableArea.collider.enabled = true;
    }

    /// <summary>
    /// Flips the tile: one face is scaled to zero x over 0.15 s, then swapped for the other, which
    /// is scaled back to 1.
    /// </summary>
    public virtual IEnumerator TurnAround()
    {
        if (back.active)
        {
            iTween.ScaleTo(back, new Hashtable() { { "scale", new Vector3(0, 1, 1) }, { "time", 0.15f }, { "easetype", "linear" } });
            yield return new WaitForSeconds(0.15f);
            back.SetActive(false);
            iTween.ScaleTo(gameObject, new Hashtable() { { "scale", new Vector3(1, 1, 1) }, { "time", 0.15f }, { "easetype", "linear" } });
        }
        else
        {
            iTween.ScaleTo(gameObject, new Hashtable() { { "scale", new Vector3(0, 1, 1) }, { "time", 0.15f }, { "easetype", "linear" } });
            yield return new WaitForSeconds(0.15f);
            back.SetActive(true);
            iTween.ScaleTo(back, new Hashtable() { { "scale", new Vector3(1, 1, 1) }, { "time", 0.15f }, { "easetype", "linear" } });
        }
    }
}
