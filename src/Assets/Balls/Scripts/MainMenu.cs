/*
 * Drives the main menu scene: it seeds default player data in PlayerPrefs, starts looping
 * background music, sizes the interface for wide screens and places the position marker on the
 * level map. PlayerPrefs is the shared state; UpdateLabels re-reads it after every change, and
 * AdjustGold, AdjustGems and GanhaGemas write to it before calling UpdateLabels. LoadLevel and
 * ToggleMainInterface are coroutines guarded by the adjusting and interfaceTweening flags. The
 * interfaceTweening flag is cleared only by TweenCompleteInterface, which iTween calls when the
 * bar background finishes moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MainMenu : MonoBehaviour {
	public tk2dTextMesh statsCounter;
	public tk2dTextMesh cashLabel;
	public tk2dTextMesh levelLabel;
	public tk2dTextMesh gemsLabel;
	public List<LevelPin> levelPins;
	public SlotMachine slotMachine;
	public Transform topInterface;
	public Transform bottomInterface;
	public Transform scrollableArea;
	public Transform youAreHere;
	public GameObject playButtonPrefab;
	public GameObject lockPrefab;
	public GameObject unlockGemsCost;
	public GameObject unlockParticle;
	public GameObject shotParticle;
	public GameObject payTable;
	public tk2dUIProgressBar experienceBar;
	public Transform backgroundSFXInstance;
	public AudioClip spinningSFX;
	public AudioClip stopSpinSFX;
	/// <summary>
	/// A single visibility flag shared by the top and bottom bar branches of ToggleMainInterface.
	/// </summary>
	private bool interfaceVisible;
	/// <summary>
	/// True while a bar tween runs, so ToggleMainInterface ignores further taps until
	/// TweenCompleteInterface clears it.
	/// </summary>
	private bool interfaceTweening;
	/// <summary>
	/// Set by AdjustGold while the cash counter animates; LoadLevel refuses to start while it is
	/// true.
	/// </summary>
	private bool adjusting;
	public AudioConfig audioConfig;
	public Transform bg;
	[HideInInspector]
	public GeneralGUI generalGUI;
	[System.NonSerialized]
	public static bool tablet = true;
	[System.NonSerialized]
	public static bool ParticlesEnabled = true;
	public virtual void MainMenuAd()
	{
		ParseSaver.UpsightAnnounceAds("main_menu", false);
	}
	
	public virtual void Start()
	{
		generalGUI = ((GeneralGUI)(GetComponent(typeof(GeneralGUI))));
		// A stored zero is treated the same as a missing key, so these defaults are also written
		// again if the saved value is exactly zero.
		if (PlayerPrefs.GetInt("Player_Level") == 0) PlayerPrefs.SetInt("Player_Level", 1);
		if (!PlayerPrefs.HasKey("Player_Gems")) PlayerPrefs.SetInt("Player_Gems", 10);
		if (PlayerPrefs.GetFloat("Player_Cash") == 0) PlayerPrefs.SetFloat("Player_Cash", 500);
		if (PlayerPrefs.GetFloat("Player_AllTimeCash") == 0) PlayerPrefs.SetFloat("Player_AllTimeCash", 500);
		if (PlayerPrefs.GetInt("Player_XPToNextLevel") == 0) PlayerPrefs.SetInt("Player_XPToNextLevel", 150);
		if (PlayerPrefs.GetFloat("DifficultyRatio") == 0) PlayerPrefs.SetFloat("DifficultyRatio", 1f);
		if (!PlayerPrefs.HasKey("UnlockedLevel0")) PlayerPrefsX.SetBool("UnlockedLevel0", true);
		if (!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefsX.SetBool("Music", true);
			PlayerPrefsX.SetBool("Sound", true);
		}
		if (!PlayerPrefs.HasKey("Facebook")) PlayerPrefsX.SetBool("Facebook", false);
		if (!PlayerPrefs.HasKey("Sessions")) PlayerPrefs.SetInt("Sessions", 1);
		// The music object is created only when a clip is configured and music is enabled, so
		// backgroundSFXInstance may stay unassigned and LoadLevel checks it before stopping it.
		if (audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music"))
		{
			backgroundSFXInstance = new GameObject().transform;
			backgroundSFXInstance.gameObject.AddComponent("AudioSource");
			backgroundSFXInstance.gameObject.audio.clip = audioConfig.backgroundMusic;
			backgroundSFXInstance.gameObject.audio.Play();
			backgroundSFXInstance.gameObject.audio.loop = true;
		}
		UpdateLabels();
		if (generalGUI.CheckForInternet(false)) 	StartCoroutine(ParseSaver.UpdateLevelStats());
		LocalyticsAndroid.tagScreen("Main Menu");
		if (PlayerPrefsX.GetBool("AdsMode")) MainMenuAd(); else MainMenuAd();
		generalGUI.mainMenu = this;
		float screenWidth  = Screen.width;
		float screenHeight  = Screen.height;
		float aspect  = (screenWidth / screenHeight);
		// For example, 1920x1080 gives 1.78, so the bars, background and black screen are scaled
		// up, while 1024x768 gives 1.33 and keeps the tablet layout.
		if (aspect > 1.5f)
		{
			tablet = false;
			tk2dCamera cam  = ((tk2dCamera)(Camera.main.GetComponent(typeof(tk2dCamera))));
			
			topInterface.localScale = new Vector3(1.3f, 1.3f, 1);
			bottomInterface.localScale = new Vector3(1.3f, 1.3f, 1);
			bg.localScale = new Vector3(1.2f, 1.2f, 1);
			generalGUI.blackScreen.localScale = new Vector3(1.34f, 1.34f, 1);
		}
		UpdateLabels();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		// Sessions is decremented only when AdsMode is on and IAPDollars is zero.
		if (PlayerPrefsX.GetBool("AdsMode") && PlayerPrefs.GetInt("IAPDollars") == 0) PlayerPrefs.SetInt("Sessions", PlayerPrefs.GetInt("Sessions") - 1);
		// The marker position comes from the level: level 23 gives pin set 2 and offset 3, so x =
		// levelPins[2].x + 3 * 45 - 264. Levels from 10 upward need enough entries in levelPins,
		// or the index throws.
		int levelSet  = (int)PlayerPrefs.GetInt("Player_Level") / 10;
		float level  = PlayerPrefs.GetInt("Player_Level") % 10;
		float xPosition  = levelPins[levelSet].transform.position.x + level * 45 - 264;
		Vector3 aux  = youAreHere.transform.position;
		aux.x = xPosition;
		youAreHere.transform.position = aux;
	}
	
	/// <summary>
	/// Runs only when no cash animation is active and the slot machine is not spinning, so a tap
	/// during either is ignored. The scene name comes from the LevelButton on the tapped item's
	/// parent.
	/// </summary>
	public virtual IEnumerator LoadLevel(tk2dUIItem uiitem)
	{
		if (!adjusting && slotMachine.spinning == 0)
		{
			((InApps)(GetComponent(typeof(InApps)))).UnsubscribeToEvents();
			string levelName  = ((LevelButton)uiitem.transform.parent.gameObject.GetComponent(typeof(LevelButton))).levelName;
			if (audioConfig.enterLevelSFX && PlayerPrefsX.GetBool("Sound")) AudioSource.PlayClipAtPoint(audioConfig.enterLevelSFX, Camera.main.transform.position);
			StartCoroutine(generalGUI.FadeIn(-15, 1));
			// The loading sprite is placed at z -15.1 next to the fade at -15, then faded in while
			// the three-second wait runs before the scene change.
			Transform loading  = ((Transform)((GameObject)Instantiate(generalGUI.loadingPrefab, Vector3.zero, Quaternion.identity)).transform);
			if (backgroundSFXInstance) backgroundSFXInstance.gameObject.audio.Stop();
			float loadingZ  = -15.1f;
			Vector3 fix  = loading.localPosition;
			fix.z = loadingZ;
			loading.localPosition = fix;
			StartCoroutine(generalGUI.ObjectFadeIn(((tk2dSprite)(loading.GetComponent(typeof(tk2dSprite)))), 1));
			yield return new WaitForSeconds(3);
			Application.LoadLevel(levelName);
		}
	}
	
	/// <summary>
	/// Wipes every saved value and reloads scene 0, so the next Start seeds all defaults again.
	/// </summary>
	public virtual void ClearPrefs()
	{
		PlayerPrefs.DeleteAll();
		((InApps)(GetComponent(typeof(InApps)))).UnsubscribeToEvents();
		Application.LoadLevel(0);
	}
	
	public virtual void Update()
	{
		// Escape closes the open interface first; only when none is open does it quit the game.
		if (Input.GetKeyUp(KeyCode.Escape)) if (generalGUI.activeInterface) generalGUI.CloseActiveInterface(); else generalGUI.QuitGame();
	}
	
	public virtual void UpdateLabels()
	{
		float cashAmt  = PlayerPrefs.GetFloat("Player_Cash");
		// Amounts below 1000 show two decimals (999.5 becomes "999.50"); larger ones are rounded
		// to whole numbers (1234.56 becomes "1,235", with the separator set by the current
		// culture).
		if (cashAmt < 1000) cashLabel.text = cashAmt.ToString("n2"); else cashLabel.text = cashAmt.ToString("n0");
		levelLabel.text = "" + PlayerPrefs.GetInt("Player_Level");
		gemsLabel.text = "x" + PlayerPrefs.GetInt("Player_Gems");
		// Fills the bar with the fraction of XP to the next level; at level 50 and above it is
		// always shown full.
		experienceBar.Value = PlayerPrefs.GetInt("Player_XP")/((float)(PlayerPrefs.GetInt("Player_XPToNextLevel")));
		if (PlayerPrefs.GetInt("Player_Level") >= 50) experienceBar.Value = 1;
		// Each percentage divides by at least 1 game, so with zero spins every ratio shows 0.00%;
		// for example, 3 wins in 12 spins shows 25.00%.
		statsCounter.text = "Spins: " + PlayerPrefs.GetInt("Games_Played") + "\n" + "Wins: " + PlayerPrefs.GetInt("Games_Won") + "\n" + "Ratio: " + ((float)(PlayerPrefs.GetInt("Games_Won")) / ((float)(Mathf.Max(1, PlayerPrefs.GetInt("Games_Played")))) * 100).ToString("n2") + "%\n" + "Bigs: " + PlayerPrefs.GetInt("Player_BigWins") + " " + ((float)(PlayerPrefs.GetInt("Player_BigWins")) / ((float)(Mathf.Max(1, PlayerPrefs.GetInt("Games_Played")))) * 100).ToString("n2") + "%\n" + "Bonus: " + PlayerPrefs.GetInt("Player_BonusWins") + " " + ((float)(PlayerPrefs.GetInt("Player_BonusWins")) / ((float)(Mathf.Max(1, PlayerPrefs.GetInt("Games_Played")))) * 100).ToString("n2") + "%\n" + "Free: " + PlayerPrefs.GetInt("Player_ScatterWins") + " " + ((float)(PlayerPrefs.GetInt("Player_ScatterWins")) / ((float)(Mathf.Max(1, PlayerPrefs.GetInt("Games_Played")))) * 100).ToString("n2") + "%\n";
	}
	
	public virtual IEnumerator AdjustGold(float amt)
	{
		float newAmt  = PlayerPrefs.GetFloat("Player_Cash") + amt;
		// The step is a hundredth of the amount, truncated, with magnitude at least 1: 250 gives
		// steps of 2, and 50 gives steps of 1.
		int speed  = (int)(amt / 100);
		if (amt > 0 && speed < 1) speed = 1;
		if (amt < 0 && speed > -1) speed = -1;
		adjusting = true;
		// Steps are added every 0.01 seconds only while cash is below the target, so the counter
		// animates increases; the final assignment then applies the exact total for any amount.
		while (PlayerPrefs.GetFloat("Player_Cash") < newAmt)
		{
			PlayerPrefs.SetFloat("Player_Cash", PlayerPrefs.GetFloat("Player_Cash") + speed);
			UpdateLabels();
			yield return new WaitForSeconds(0.01f);
		}
		adjusting = false;
		PlayerPrefs.SetFloat("Player_Cash", newAmt);
		// Only gains are added to the all-time total.
		if (amt > 0) PlayerPrefs.SetFloat("Player_AllTimeCash", PlayerPrefs.GetFloat("Player_AllTimeCash") + amt);
		UpdateLabels();
	}
	
	public virtual IEnumerator ToggleMainInterface(tk2dUIItem item)
	{
		float onPosition  = 0f;
		float offPosition  = 0f;
		// The tapped item's name picks the branch: "BottomBar" animates the bottom bar, and any
		// other name is treated as the top bar.
		if (item.name == "BottomBar")
		{
			tk2dSlicedSprite barBG  = ((tk2dSlicedSprite)(((tk2dUIItem)item).transform.Find("Bottom Bar Background").GetComponent(typeof(tk2dSlicedSprite))));
			tk2dBaseSprite[] barButtons  = ((tk2dBaseSprite[])(((tk2dUIItem)item).transform.Find("Buttons").GetComponentsInChildren(typeof(tk2dBaseSprite))));
			if (!interfaceTweening)
			{
				float totalTime  = 0.3f;
				if (!interfaceVisible)
				{
					int i = default(int);
					// The float cast keeps the fraction here: a 1080-pixel screen gives 16.875 -
					// 0.6. Elsewhere Screen.height/64 is integer division, so 1080 gives 16.
					onPosition = (float)Screen.height/64 - 0.6f;
					for (i = 0; i <= ((System.Array)barButtons).Length - 1; i++)
					{
						tk2dBaseSprite button  = barButtons[i];
						button.collider.enabled = true;
						// Each button is first placed below the bar, then moved up to local y 0.3
						// over the same 0.3 seconds as the background.
						button.transform.localPosition = new Vector3(button.transform.localPosition.x, -Screen.height/64 + 0.3f, button.transform.localPosition.z);
						iTween.MoveTo(((UnityEngine.GameObject)button.gameObject), iTween.Hash("position", new Vector3(button.transform.localPosition.x, 0.3f, button.transform.localPosition.z), "time", totalTime, "islocal", true));
					}
					// Only this background tween reports completion, so its end alone clears
					// interfaceTweening through TweenCompleteInterface.
					iTween.MoveTo(((UnityEngine.GameObject)((tk2dBaseSprite)barBG).gameObject), iTween.Hash("position", new Vector3(barBG.transform.localPosition.x, onPosition, barBG.transform.localPosition.z), "time", totalTime, "islocal", true, "onComplete", "TweenCompleteInterface", "onCompleteTarget", gameObject));
					// The black screen is moved only if it is not already at its target height.
					if (generalGUI.blackScreen.localPosition.y != Screen.height/64 - 1.25f) iTween.MoveTo(generalGUI.blackScreen.gameObject, iTween.Hash("position", new Vector3(generalGUI.blackScreen.localPosition.x, Screen.height/64 - 1.25f, generalGUI.blackScreen.localPosition.z), "time", totalTime, "islocal", true));
					interfaceVisible = true;
					Debug.Log("entrou agora");
				}
				else
				{
					int i = default(int);
					offPosition = -Screen.height/64 + 0.5f;
					for (i = 0; i <= ((System.Array)barButtons).Length - 1; i++)
					{
						tk2dBaseSprite button  = barButtons[i];
						// Colliders are disabled so hidden buttons cannot be tapped while they
						// slide away.
						button.collider.enabled = false;
						iTween.MoveTo(((UnityEngine.GameObject)button.gameObject), iTween.Hash("position", new Vector3(button.transform.localPosition.x, -Screen.height/64 + 0.3f, button.transform.localPosition.z), "time", totalTime, "islocal", true));
					}
					iTween.MoveTo(((UnityEngine.GameObject)((tk2dBaseSprite)barBG).gameObject), iTween.Hash("position", new Vector3(barBG.transform.localPosition.x, offPosition, barBG.transform.localPosition.z), "time", totalTime, "islocal", true, "onComplete", "TweenCompleteInterface", "onCompleteTarget", gameObject));
					interfaceTweening = true;
					// The black screen waits 0.2 seconds before it follows, and its target height
					// includes the bar's own height in units.
					yield return new WaitForSeconds(0.2f);
					if (generalGUI.blackScreen.localPosition.y != Screen.height/64 + barBG.dimensions.y/64 + 0.6f) iTween.MoveTo(generalGUI.blackScreen.gameObject, iTween.Hash("position", new Vector3(generalGUI.blackScreen.localPosition.x, Screen.height/64 + barBG.dimensions.y/64 + 0.6f, generalGUI.blackScreen.localPosition.z), "time", totalTime, "islocal", true));
					interfaceVisible = false;
					Debug.Log("saiu agora");
				}
				interfaceTweening = true;
			}
		}
		else
		{
			tk2dSlicedSprite barBG  = ((tk2dSlicedSprite)(((tk2dUIItem)item).transform.Find("Top Bar Background").GetComponent(typeof(tk2dSlicedSprite))));
			tk2dBaseSprite[] barButtons  = ((tk2dBaseSprite[])(((tk2dUIItem)item).transform.Find("Buttons").GetComponentsInChildren(typeof(tk2dBaseSprite))));
			if (!interfaceTweening)
			{
				float totalTime  = 0.3f;
				if (!interfaceVisible)
				{
					int i = default(int);
					onPosition = Screen.height/64 - 0.6f;
					for (i = 0; i <= ((System.Array)barButtons).Length - 1; i++)
					{
						tk2dBaseSprite button  = barButtons[i];
						button.collider.enabled = true;
						// The top bar mirrors the bottom one: buttons start at Screen.height/64 -
						// 0.3 and slide down to Screen.height/64 - 0.7.
						button.transform.localPosition = new Vector3(button.transform.localPosition.x, Screen.height/64 - 0.3f, button.transform.localPosition.z);
						iTween.MoveTo(((UnityEngine.GameObject)button.gameObject), iTween.Hash("position", new Vector3(button.transform.localPosition.x, Screen.height/64 - 0.7f, button.transform.localPosition.z), "time", totalTime, "islocal", true));
					}
					iTween.MoveTo(((UnityEngine.GameObject)((tk2dBaseSprite)barBG).gameObject), iTween.Hash("position", new Vector3(barBG.transform.localPosition.x, onPosition, barBG.transform.localPosition.z), "time", totalTime, "islocal", true, "onComplete", "TweenCompleteInterface", "onCompleteTarget", gameObject));
					if (generalGUI.blackScreen.localPosition.y != -Screen.height/64 + 1) iTween.MoveTo(generalGUI.blackScreen.gameObject, iTween.Hash("position", new Vector3(generalGUI.blackScreen.localPosition.x, -Screen.height/64 + 1, generalGUI.blackScreen.localPosition.z), "time", totalTime, "islocal", true));
					interfaceVisible = true;
				}
				else
				{
					int i = default(int);
					offPosition = -Screen.height/64 + 0.3f;
					for (i = 0; i <= ((System.Array)barButtons).Length - 1; i++)
					{
						tk2dBaseSprite button  = barButtons[i];
						button.collider.enabled = false;
						iTween.MoveTo(((UnityEngine.GameObject)button.gameObject), iTween.Hash("position", new Vector3(button.transform.localPosition.x, Screen.height/64 - 0.3f, button.transform.localPosition.z), "time", totalTime, "islocal", true));
					}
					iTween.MoveTo(((UnityEngine.GameObject)((tk2dBaseSprite)barBG).gameObject), iTween.Hash("position", new Vector3(barBG.transform.localPosition.x, offPosition, barBG.transform.localPosition.z), "time", totalTime, "islocal", true, "onComplete", "TweenCompleteInterface", "onCompleteTarget", gameObject));
					interfaceTweening = true;
					yield return new WaitForSeconds(0.2f);
					if (generalGUI.blackScreen.localPosition.y != -Screen.height/64 - barBG.dimensions.y/64 - 0.6f) iTween.MoveTo(generalGUI.blackScreen.gameObject, iTween.Hash("position", new Vector3(generalGUI.blackScreen.localPosition.x, -Screen.height/64 - barBG.dimensions.y/64 - 0.6f, generalGUI.blackScreen.localPosition.z), "time", totalTime, "islocal", true));
					interfaceVisible = false;
				}
				interfaceTweening = true;
			}
		}
		yield return new WaitForSeconds(0.2f);
	}
	
	public virtual void TweenCompleteInterface()
	{
		interfaceTweening = false;
	}
	
	public virtual void ToggleNotifications(tk2dUIItem uiitem)
	{
		// Flips the stored setting and recolors the button to match: red with "Notifications Off",
		// or green with "Notifications On".
		if (PlayerPrefsX.GetBool("Notifications"))
		{
			PlayerPrefsX.SetBool("Notifications", false);
			((tk2dSlicedSprite)uiitem.GetComponentInChildren(typeof(tk2dSlicedSprite))).color = Color.red;
			((tk2dTextMesh)uiitem.GetComponentInChildren(typeof(tk2dTextMesh))).text = "Notifications Off";
		}
		else
		{
			PlayerPrefsX.SetBool("Notifications", true);
			((tk2dSlicedSprite)uiitem.GetComponentInChildren(typeof(tk2dSlicedSprite))).color = Color.green;
			((tk2dTextMesh)uiitem.GetComponentInChildren(typeof(tk2dTextMesh))).text = "Notifications On";
		}
	}
	
	public virtual void OpenGameCenter()
	{
	}
	
	/// <summary>
	/// Adds amt with no clamp, so a negative amount can take the gem count below zero.
	/// </summary>
	public virtual void AdjustGems(int amt)
	{
		PlayerPrefs.SetInt("Player_Gems", PlayerPrefs.GetInt("Player_Gems") + amt);
		UpdateLabels();
	}
	
	public virtual void GanhaGemas()
	{
		// Adds a fixed 100 gems, then refreshes the labels.
		PlayerPrefs.SetInt("Player_Gems", PlayerPrefs.GetInt("Player_Gems") + 100);
		UpdateLabels();
	}
	
	public virtual void ChartboostTeste()
	{
		Application.LoadLevel("ChartboostTestScene");
	}
	
	public virtual void PayTable()
	{
		((GeneralGUI)(GetComponent(typeof(GeneralGUI)))).ToggleInterface(payTable.gameObject, true);
	}
	
	public virtual void Main()
	{
	}
	
}
