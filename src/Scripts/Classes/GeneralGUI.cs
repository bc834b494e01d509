/*
 * Drives the shared menu layer of the game: sliding windows in and out with a dimming overlay
 * behind them, popup messages, sound and music switches, the in-app purchase window, social and
 * store links, and quitting. ToggleInterface is the path for every window: it closes whatever
 * activeInterface holds, then opens or closes the target window's TweenPosition while FadeIn or
 * FadeOut moves and fades the shared blackScreen overlay. ShowMessage and CloseMessage share
 * activeMessage, so only one popup exists at a time. Settings and rewards live in PlayerPrefs, so
 * they persist between sessions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class GeneralGUI : MonoBehaviour{
	/// <summary>
	/// Private and not serialized by Unity, so the constructor values below are the ones used at
	/// run time.
	/// </summary>
	private  string Facebook_Url;
	private  string Twitter_Url;
	private  string Privacy_Url;
	private  string Support_Email;
	private  string Game_Name;
	private  string Store_Url;
	private  string Publisher_Name;
	public  Transform optionsMenu;
	public  Transform inAppsMenu;
	public  Transform needCoinsFacebook;
	public  Transform skipBonusWindow;
	public  Transform outOfCoinsWindow;
	public  Transform unlockWithGemsWindow;
	public  Transform blackScreen;
	public  GameObject messageTemplatePrefabSmall;
	public  GameObject messageTemplatePrefabMedium;
	/// <summary>
	/// The popup currently shown; ShowMessage waits until this becomes null.
	/// </summary>
	public  Transform activeMessage;
	public  GameObject loadingPrefab;
	/// <summary>
	/// The window currently slid in; null when none is open. FadeOut(Transform) watches it to know
	/// when a new window has taken over the overlay.
	/// </summary>
	public  Transform activeInterface;
	[HideInInspector]
	public  MainMenu mainMenu;
	public GeneralGUI () {
		Facebook_Url = "https://www.facebook.com/ExampleStudio";
		Twitter_Url = "https://twitter.com/examplestudio";
		Privacy_Url = "http://www.examplestudio.example/privacy.html";
		Support_Email = "support@examplestudio.example";
		Game_Name = "Pirates Chest";
		Store_Url = "market://details?id=com.examplestudio.pirateschest";
		Publisher_Name = "Example Studio";
	}
	
	/// <summary>
	/// Stores a flag in PlayerPrefs before opening or closing the options window.
	/// </summary>
	public virtual void ToggleOptions () {
		Debug.Log("Paused menu ");
		PlayerPrefs.SetInt("ShowCB", 1);
		ToggleInterface(optionsMenu.gameObject, true);
	}
	
	public virtual void ToggleNeedCoinsFacebook () {
		ToggleInterface(needCoinsFacebook.gameObject, true);
	}
	
	public virtual void ToggleOutOfCoins () {
		ToggleInterface(outOfCoinsWindow.gameObject, true);
	}
	
	public virtual void ToggleUnlockWithGems () {
		ToggleInterface(unlockWithGemsWindow.gameObject, true);
	}
	
	/// <summary>
	/// Plays the window's tween backward, fades the overlay, and clears the reference at once, so a
	/// window opened right afterward can claim activeInterface.
	/// </summary>
	public virtual void CloseActiveInterface () {
		if (activeInterface) {
			TweenPosition windowTween = (TweenPosition)activeInterface.GetComponent(typeof(TweenPosition));
			StartCoroutine(windowTween.Play(false));
			StartCoroutine(FadeOut(activeInterface));
			activeInterface = null;
		}
	}
	
	/// <summary>
	/// Always closes the current window first. A target whose tween has already played is open and
	/// gets closed; otherwise it becomes activeInterface, slides in, and, when fade is true, the
	/// overlay fades to alpha 0.8 just behind it.
	/// </summary>
	public virtual void ToggleInterface (GameObject go, bool fade) {
		CloseActiveInterface();
		TweenPosition windowTween = (TweenPosition)go.GetComponent(typeof(TweenPosition));
		if (windowTween.hasPlayed) {
			activeInterface = null;
			StartCoroutine(windowTween.Play(false));
			StartCoroutine(FadeOut(go.transform));
		}
		else {
			activeInterface = go.transform;
			StartCoroutine(windowTween.Play(true));
			if (fade)
			StartCoroutine(FadeIn(go.transform, 0.8f));
		}
	}
	
	public virtual void ToggleSound (tk2dUIItem uiitem) {
		// Flips the stored Sound flag and swaps the button's child sprite to the OptionsButton's
		// off or on image.
		if (PlayerPrefsX.GetBool("Sound")) {
			PlayerPrefsX.SetBool("Sound", false);
			((tk2dSprite)uiitem.GetComponentInChildren(typeof(tk2dSprite))).SetSprite(((OptionsButton)uiitem.GetComponent(typeof(OptionsButton))).spriteOff);
		}
		else {
			PlayerPrefsX.SetBool("Sound", true);
			((tk2dSprite)uiitem.GetComponentInChildren(typeof(tk2dSprite))).SetSprite(((OptionsButton)uiitem.GetComponent(typeof(OptionsButton))).spriteOn);
		}
	}
	
	/// <summary>
	/// Turning music off destroys the looping background audio object of the GameManager or
	/// MainMenu on this object, with GameManager checked first. Turning it on builds a new looping
	/// AudioSource object, but only when that component has a background clip configured.
	/// </summary>
	public virtual void ToggleMusic (tk2dUIItem uiitem) {
		if (PlayerPrefsX.GetBool("Music")) {
			PlayerPrefsX.SetBool("Music", false);
			((tk2dSprite)uiitem.GetComponentInChildren(typeof(tk2dSprite))).SetSprite("music_off");
			if (GetComponent(typeof(GameManager)))
				Destroy(((GameManager)GetComponent(typeof(GameManager))).backgroundSFXInstance.gameObject);
			else if (GetComponent(typeof(MainMenu)))
				Destroy(((MainMenu)GetComponent(typeof(MainMenu))).backgroundSFXInstance.gameObject);
		}
		else {
			PlayerPrefsX.SetBool("Music", true);
			((tk2dSprite)uiitem.GetComponentInChildren(typeof(tk2dSprite))).SetSprite(((OptionsButton)uiitem.GetComponent(typeof(OptionsButton))).spriteOn);
			if (GetComponent(typeof(GameManager))) {
				if (((GameManager)GetComponent(typeof(GameManager))).audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music")) {
					((GameManager)GetComponent(typeof(GameManager))).backgroundSFXInstance = new GameObject().transform;
					((GameManager)GetComponent(typeof(GameManager))).backgroundSFXInstance.gameObject.AddComponent("AudioSource");
					((GameManager)GetComponent(typeof(GameManager))).backgroundSFXInstance.gameObject.audio.clip = ((GameManager)GetComponent(typeof(GameManager))).audioConfig.backgroundMusic;
					((GameManager)GetComponent(typeof(GameManager))).backgroundSFXInstance.gameObject.audio.Play();
					((GameManager)GetComponent(typeof(GameManager))).backgroundSFXInstance.gameObject.audio.@loop = true;
				}
			}
			else if (GetComponent(typeof(MainMenu)) && ((MainMenu)GetComponent(typeof(MainMenu))).audioConfig.backgroundMusic && PlayerPrefsX.GetBool("Music")) {
				((MainMenu)GetComponent(typeof(MainMenu))).backgroundSFXInstance = new GameObject().transform;
				((MainMenu)GetComponent(typeof(MainMenu))).backgroundSFXInstance.gameObject.AddComponent("AudioSource");
				((MainMenu)GetComponent(typeof(MainMenu))).backgroundSFXInstance.gameObject.audio.clip = ((MainMenu)GetComponent(typeof(MainMenu))).audioConfig.backgroundMusic;
				((MainMenu)GetComponent(typeof(MainMenu))).backgroundSFXInstance.gameObject.audio.Play();
				((MainMenu)GetComponent(typeof(MainMenu))).backgroundSFXInstance.gameObject.audio.@loop = true;
			}
		}
	}
	
	/// <summary>
	/// The else belongs to the inner if, so with no connection nothing opens and CheckForInternet
	/// shows its error. A button named "BuyGems" selects the gems page; any other name selects
	/// coins.
	/// </summary>
	public virtual void ToggleInAppsWindow (tk2dUIItem item) {
		if (CheckForInternet()) if (item.gameObject.name == "BuyGems") {
			ToggleInterface(inAppsMenu.gameObject, true);
			// Pointing activeInterface at the in-app menu after the toggle makes the next
			// ToggleInterface or CloseActiveInterface slide it back out.
			activeInterface = inAppsMenu;
			((InApps)GetComponent(typeof(InApps))).ShowGemsMenu();
		}
		else {
			ToggleInterface(inAppsMenu.gameObject, true);
			activeInterface = inAppsMenu;
			((InApps)GetComponent(typeof(InApps))).ShowCoinsMenu();
		}
	}
	
	public virtual void ToggleInAppsWindow (bool showGems) {
		if (CheckForInternet()) if (showGems) {
			ToggleInterface(inAppsMenu.gameObject, true);
			activeInterface = inAppsMenu;
			((InApps)GetComponent(typeof(InApps))).ShowGemsMenu();
		}
		else {
			ToggleInterface(inAppsMenu.gameObject, true);
			activeInterface = inAppsMenu;
			((InApps)GetComponent(typeof(InApps))).ShowCoinsMenu();
		}
	}
	
	/// <summary>
	/// Raises alpha by 0.1 per step until it reaches at least threshold. WaitForSeconds resumes no
	/// sooner than the next frame, so each step lasts at least one frame.
	/// </summary>
	public virtual IEnumerator ObjectFadeIn (tk2dSprite sprite, float threshold) {
		while (sprite.color.a<threshold) {
			Color color = sprite.color;
			color.a = sprite.color.a+0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
	}
	
	public virtual IEnumerator ObjectFadeOut (tk2dSprite sprite) {
		while (sprite.color.a>0) {
			Color color = sprite.color;
			color.a = sprite.color.a-0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
	}
	
	/// <summary>
	/// Places the overlay at the given depth before fading it in, so it covers everything behind
	/// that depth.
	/// </summary>
	public virtual IEnumerator FadeIn (float z, float threshold) {
		tk2dSlicedSprite sprite = (tk2dSlicedSprite)blackScreen.GetComponent(typeof(tk2dSlicedSprite));
		Vector3 position = blackScreen.position;
		position.z = z;
		blackScreen.position = position;
		while (sprite.color.a<threshold) {
			Color color = sprite.color;
			color.a = sprite.color.a+0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
	}
	
	/// <summary>
	/// Fades the overlay out, then parks it at z 10 and forces alpha to exactly 0. Repeated 0.1
	/// steps can stop a float error away from zero.
	/// </summary>
	public virtual IEnumerator FadeOut () {
		tk2dSlicedSprite sprite = (tk2dSlicedSprite)blackScreen.GetComponent(typeof(tk2dSlicedSprite));
		while (sprite.color.a>0) {
			Color color = sprite.color;
			color.a = sprite.color.a-0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		Vector3 position = blackScreen.position;
		position.z = 10;
		blackScreen.position = position;
		Color endColor = sprite.color;
		endColor.a = 0;
		sprite.color = endColor;
		yield return null;
	}
	
	/// <summary>
	/// Puts the overlay 0.1 beyond the window's depth, so it dims the scene while the window stays
	/// visible in front of it.
	/// </summary>
	public virtual IEnumerator FadeIn (Transform trans, float threshold) {
		tk2dSlicedSprite sprite = (tk2dSlicedSprite)blackScreen.GetComponent(typeof(tk2dSlicedSprite));
		Vector3 position = blackScreen.position;
		position.z = trans.position.z+0.1f;
		blackScreen.position = position;
		while (sprite.color.a<threshold) {
			Color color = sprite.color;
			color.a = sprite.color.a+0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
	}
	
	public virtual IEnumerator FadeOut (Transform trans) {
		tk2dSlicedSprite sprite = (tk2dSlicedSprite)blackScreen.GetComponent(typeof(tk2dSlicedSprite));
		while (sprite.color.a>0) {
			Color color = sprite.color;
			color.a = sprite.color.a-0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
			// Stops as soon as another window has become active, leaving the overlay where it is
			// for that window's FadeIn. Otherwise a fade-out started by CloseActiveInterface would
			// dim away the new window's backdrop.
			if (activeInterface) yield break;
		}
		Vector3 position = blackScreen.position;
		position.z = 10;
		blackScreen.position = position;
		Color endColor = sprite.color;
		endColor.a = 0;
		sprite.color = endColor;
		yield return null;
	}
	
	public virtual IEnumerator ShowMessage (string title, string message) {
		yield return StartCoroutine(ShowMessage(title, message, false));
	}
	
	/// <summary>
	/// Any open popup is closed first. The small prefab is always used, and positive only picks the
	/// win sound over the open sound. Callers who yield on this coroutine resume only after the
	/// popup is dismissed.
	/// </summary>
	public virtual IEnumerator ShowMessage (string title, string message, bool positive) {
		if (activeMessage) yield return StartCoroutine(CloseMessage());
		GameObject messageTemplatePrefab = null;
		messageTemplatePrefab = messageTemplatePrefabSmall;
		GameObject msg = (GameObject)Instantiate(messageTemplatePrefab, Vector3.zero, Quaternion.identity);
		msg.collider.enabled = true;
		activeMessage = msg.transform;
		MessageTemplate msgTemplate = (MessageTemplate)msg.GetComponent(typeof(MessageTemplate));
		if (!MainMenu.tablet)
		msg.transform.localScale = new Vector3(1.34f, 1.34f, 1f);
		if (positive) {
			if (msgTemplate.winSFX && PlayerPrefsX.GetBool("Sound"))
			AudioSource.PlayClipAtPoint(msgTemplate.winSFX, Camera.main.transform.position);
		}
		else if (msgTemplate.openSFX && PlayerPrefsX.GetBool("Sound"))
		AudioSource.PlayClipAtPoint(msgTemplate.openSFX, Camera.main.transform.position);
		((MessageTemplate)msg.GetComponent(typeof(MessageTemplate))).titleMesh.text = title;
		((MessageTemplate)msg.GetComponent(typeof(MessageTemplate))).textMesh.text = message;
		Vector3 position = msg.transform.position;
		// Two units in front of the main camera puts the popup ahead of windows and the overlay.
		position.z = Camera.main.transform.position.z+2;
		msg.transform.position = position;
		while (activeMessage)
		yield return new WaitForSeconds(0.1f);
		yield return null;
	}
	
	public virtual IEnumerator CloseMessage () {
		if (activeMessage) {
			// Closing a popup resumes free spins that the GameManager on this object had paused.
			if (GetComponent(typeof(GameManager)) && ((GameManager)GetComponent(typeof(GameManager))).freeSpinsPaused)
			StartCoroutine(((GameManager)GetComponent(typeof(GameManager))).FreeSpins());
			Destroy(activeMessage.gameObject);
			activeMessage = null;
			yield return null;
		}
		yield break;
	}
	
	public virtual bool CheckForInternet () {
		return CheckForInternet(true);
	}
	
	/// <summary>
	/// Treats any reachability other than NotReachable as connected. With displayError, which the
	/// no-argument overload passes as true, it also shows an error popup.
	/// </summary>
	public virtual bool CheckForInternet (bool displayError) {
		bool connected = false;
		if (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
		connected = true;
		if (!connected) {
			if (displayError)
			StartCoroutine(ShowMessage("ERROR", "Could not estabilish a connection."));
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Connecting grants 500 coins. FacebookCoinsGiven is set only when the like flag is already
	/// stored; LikeFacebook sets it in the opposite order.
	/// </summary>
	public virtual IEnumerator SignInToFacebook (tk2dUIItem uiitem) {
		if (CheckForInternet()) {
			PlayerPrefsX.SetBool("Facebook", true);
			if (PlayerPrefsX.GetBool("FacebookLike"))
			PlayerPrefsX.SetBool("FacebookCoinsGiven", true);
			// Toggles the need-coins window, closing it if open, then waits half a second before
			// the reward popup appears.
			ToggleNeedCoinsFacebook();
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(ShowMessage("FACEBOOK SUCCESSFULLY CONNECTED", "You've just earned 500 coins!"));
			PlayerPrefs.SetFloat("Player_Cash", PlayerPrefs.GetFloat("Player_Cash")+500);
			// SendMessage reaches every component on this object that has an UpdateLabels method,
			// so the shown balances refresh.
			gameObject.SendMessage("UpdateLabels");
			((tk2dSprite)uiitem.GetComponent(typeof(tk2dSprite))).SetSprite("done");
			((OptionsButton)uiitem.GetComponent(typeof(OptionsButton))).DisableButton();
		}
		yield break;
	}
	
	public virtual IEnumerator LikeFacebook (tk2dUIItem uiitem) {
		// The page opens even when offline or already liked; only the reward below is gated.
		Application.OpenURL(Facebook_Url);
		if (!PlayerPrefsX.GetBool("FacebookLike") && CheckForInternet()) {
			// Liking lowers the stored Sessions count by one and marks the like, so this reward is
			// granted once.
			PlayerPrefs.SetInt("Sessions", PlayerPrefs.GetInt("Sessions")-1);
			PlayerPrefsX.SetBool("FacebookLike", true);
			if (PlayerPrefsX.GetBool("Facebook"))
			PlayerPrefsX.SetBool("FacebookCoinsGiven", true);
			// The two-second wait gives the external page time to open before the reward popup and
			// the 500 coins.
			yield return new WaitForSeconds(2f);
			StartCoroutine(ShowMessage(Publisher_Name+" SAYS THANK YOU!", "You've just earned 500 coins!", true));
			PlayerPrefs.SetFloat("Player_Cash", PlayerPrefs.GetFloat("Player_Cash")+500);
			gameObject.SendMessage("UpdateLabels");
			((tk2dSprite)uiitem.GetComponent(typeof(tk2dSprite))).SetSprite("done");
			((OptionsButton)uiitem.GetComponent(typeof(OptionsButton))).DisableButton();
		}
		yield break;
	}
	
	/// <summary>
	/// Brightens all three channels by 0.1 per step until red reaches amt, then dims by 0.05 per
	/// step until red drops to 0. From black with amt 0.5, that is 5 steps up and 10 down, ending
	/// opaque black.
	/// </summary>
	public virtual IEnumerator Glow (tk2dSprite sprite, float amt) {
		while (sprite.color.r<amt) {
			Color color = sprite.color;
			color.r += 0.1f;
			color.g += 0.1f;
			color.b += 0.1f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		while (sprite.color.r>0) {
			Color color = sprite.color;
			color.r -= 0.05f;
			color.g -= 0.05f;
			color.b -= 0.05f;
			sprite.color = color;
			yield return new WaitForSeconds(0.01f);
		}
		sprite.color = new Color(0f, 0f, 0f, 1f);
		yield break;
	}
	
	public virtual void OpenSkipWindow () {
		// Setting activeInterface first makes ToggleInterface's CloseActiveInterface play the skip
		// window's tween backward and start an overlay fade-out before it checks hasPlayed.
		activeInterface = skipBonusWindow;
		ToggleInterface(skipBonusWindow.gameObject, true);
	}
	
	public virtual void FollowTwitter () {
		if (CheckForInternet())
		Application.OpenURL(Twitter_Url);
	}
	
	public virtual void PrivacyPolicy () {
		if (CheckForInternet())
		Application.OpenURL(Privacy_Url);
	}
	
	public virtual void RateTheGame () {
		if (CheckForInternet())
		Application.OpenURL(Store_Url);
	}
	
	public virtual void ContactUs () {
		string email = Support_Email;
		// The OS string follows the game name with no space between them. The whole subject is
		// escaped so it survives inside the mailto link.
		string subject = MyEscapeURL("Support for "+Game_Name+SystemInfo.operatingSystem+" "+SystemInfo.deviceModel);
		Application.OpenURL("mailto:"+email+"?subject="+subject);
	}
	
	public virtual string MyEscapeURL (string url) {
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
	
	public virtual void ScrollBackground (float delta) {
		// Sets an absolute offset rather than adding to it: a delta of 50 puts the background at x
		// = -5. mainMenu must be assigned elsewhere, since it is hidden from the inspector.
		float x = -delta/10;
		Vector3 position = mainMenu.bg.transform.localPosition;
		position.x = x;
		mainMenu.bg.transform.localPosition = position;
	}
	
	public virtual void Update () {
		// Escape, which Unity also reports for the Android back button, dismisses the open popup.
		if (Input.GetKeyDown(KeyCode.Escape)) StartCoroutine(CloseMessage());
	}
	
	public virtual void QuitGame () {
		// Writes PlayerPrefs to disk before quitting, so the coins and flags are saved.
		PlayerPrefs.Save();
		Application.Quit();
	}
}
