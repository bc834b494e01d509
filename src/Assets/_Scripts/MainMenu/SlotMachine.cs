/*
 * Runs a timed bonus slot machine on the main menu, paying gems for a matching line and coins
 * otherwise. Start restores the next allowed spin time from PlayerPrefs and lays the reels out
 * side by side. FixedUpdate switches the spin button each tick between countdown/skip mode and
 * ready mode. Spin stamps a new wait, gives each reel a roll count and starts StartSpinning for
 * it; each reel ends in StopSpin, which lowers the shared spinning counter, and when it reaches
 * zero Spin runs WinCheck. SkipBonus spends gems to clear the wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = Boo.Lang.Hash;
using System;

[System.Serializable]
public class SlotMachine : MonoBehaviour {
	public List<Reel> reels = new List<Reel>();
	public GameObject slotSpritePrefab;
	public int slotsCount;
	public List<Slot> slotsConfig = new List<Slot>();
	public tk2dSpriteCollectionData collection;
	public Vector3 dimensions;
	public int spinAmount = 1;
	public AudioConfig audioConfig;
	public List<FinalResult> finalResults;
	public List<Slot> globalResults;
	public GameObject spinButton;
	public int spinning;
	public bool flashing;
	public TimeSpan timeLeft;
	public bool canSpin = true;
	public tk2dTextMesh timeCounter;
	public float timeInterval;
	public tk2dUIProgressBar progressBar;
	public Transform lamp;
	
	private DateTime nextSpinTime;
	private MainMenu mainMenu;
	private tk2dUIItem item;
	private GeneralGUI generalGUI;
	
	 public virtual void Start () {		
		item = (tk2dUIItem)spinButton.GetComponent(typeof(tk2dUIItem)); 
		mainMenu = (MainMenu)GameObject.Find("_MainMenu").GetComponent(typeof(MainMenu));
		generalGUI = (GeneralGUI)mainMenu.GetComponent(typeof(GeneralGUI));
		
		// The saved value is a DateTime.ToBinary string; with none saved, the spin is available at
		// once.
		if(!string.IsNullOrEmpty(PlayerPrefs.GetString("NextSpinTime"))){
			long temp = Convert.ToInt64(PlayerPrefs.GetString("NextSpinTime"));
			nextSpinTime = DateTime.FromBinary(temp);
		}
		else {
			nextSpinTime = DateTime.Now;
		}
		
		for (int i = 0; i < reels.Count; i++) {
			Reel reel = reels[i];
			// Reels are spaced one scaled slot width apart: with dimensions.x 100 and z 1, reels
			// sit at x 0, 100 and 200.
			reel.transform.localPosition = new Vector3((i * dimensions.x * dimensions.z), reel.transform.localPosition.y, reel.transform.localPosition.z);
			reel.SetupReel(this);
			reel.transform.localScale = new Vector3(1, 1, 1);

			// The first slot of each reel is the one tracked for wrapping and for the result.
			reel.nextSlot = reel.slots[0];
		}
	}
	 public virtual void FixedUpdate () {
		// While the wait runs, a click goes to the main menu's skip window, but not while reels
		// are still turning (spinning above zero).
		if(DateTime.Now.CompareTo(nextSpinTime) < 0){
			canSpin = false;
			item.sendMessageTarget = mainMenu.gameObject;
			if(spinning == 0){
				item.SendMessageOnClickMethodName = "OpenSkipWindow";
			}
			else {
				item.SendMessageOnClickMethodName = string.Empty;
			}
			spinButton.GetComponent<tk2dSprite>().SetSprite("cover-button-skip");
			timeLeft = nextSpinTime.Subtract(DateTime.Now);
			timeCounter.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
			
			// Days are not counted, and the seconds left are divided by the full interval: with
			// timeInterval 3600 and 45:00 left, 2700/3600 = 0.75, so the bar shows 0.25.
			float elapsedFraction = 1 - ((timeLeft.Seconds + (timeLeft.Minutes * 60) + (timeLeft.Hours * 3600))/timeInterval);
			
			progressBar.Value = elapsedFraction;
			lamp.GetComponent<tk2dSprite>().SetSprite("lamp_red");
			int xpos = 187;
			lamp.localPosition = lamp.localPosition = new Vector3(xpos, lamp.localPosition.y, lamp.localPosition.z);
		}
		else {
			canSpin = true;
			GameGUI.EnableButton(spinButton, true);
			spinButton.GetComponent<tk2dSprite>().SetSprite("cover-button-spin");
			// Started on every ready tick; the flashing flag inside FlashSpinButton keeps only one
			// running.
			StartCoroutine(FlashSpinButton());
			item.sendMessageTarget = this.gameObject;
			item.SendMessageOnClickMethodName = "Spin";
			timeCounter.text = "READY!";
			lamp.GetComponent<tk2dSprite>().SetSprite("lamp_green");
			int xpos = 226;
			lamp.localPosition = lamp.localPosition = new Vector3(xpos, lamp.localPosition.y, lamp.localPosition.z);
		}
	}
	
	 /// <summary>
	 /// Pulses the button by raising r, g and b by 0.05 every 0.05 s until red reaches 0.3, then
	 /// lowering them to 0. It repeats while canSpin is true.
	 /// </summary>
	 public virtual IEnumerator FlashSpinButton () {
		if(flashing){
			yield break;
		}
		flashing = true;
		tk2dSprite sprite = (tk2dSprite)spinButton.GetComponent(typeof(tk2dSprite));
		
		while(canSpin){
			while(sprite.color.r < 0.3f){
				Color color = sprite.color;
				color.r = sprite.color.r + 0.05f;
				sprite.color = color;
				color = sprite.color;
				color.g = sprite.color.g + 0.05f;
				sprite.color = color;
				color = sprite.color;
				color.b = sprite.color.b + 0.05f;
				sprite.color = color;
				yield return new WaitForSeconds(0.05f);
			}	
			
			while(sprite.color.r > 0){
				Color color = sprite.color;
				color.r = sprite.color.r - 0.05f;
				sprite.color = color;
				color = sprite.color;
				color.g = sprite.color.g - 0.05f;
				sprite.color = color;
				color = sprite.color;
				color.b = sprite.color.b - 0.05f;
				sprite.color = color;
				yield return new WaitForSeconds(0.05f);
			}
			yield return null;
		}
	}

	 public virtual IEnumerator Spin () {
		// Clears the guard so FlashSpinButton can start again on the next ready period.
		flashing = false;
		
		// The wait is saved before the reels move, so leaving the menu mid-spin still keeps the
		// countdown.
		nextSpinTime = DateTime.Now.AddSeconds(timeInterval);
		PlayerPrefs.SetString("NextSpinTime", nextSpinTime.ToBinary().ToString());
		
		spinAmount = spinAmount - 1;
		if(audioConfig.spinButtonSFX && PlayerPrefsX.GetBool("Sound")){
			AudioSource.PlayClipAtPoint(audioConfig.spinButtonSFX, Camera.main.transform.position);
		}
		
		GameManager.SavePlayerInfo("MainMenu_Spins", GameManager.LoadPlayerInt("MainMenu_Spins") + 1);
		
		finalResults = new List<FinalResult>();
		// Counts reels still in motion; StopSpin decrements it, and the wait loop below depends on
		// it reaching zero.
		spinning = 0;
		for(int i = reels.Count - 1; i >= 0; i--){
			spinning = spinning + 1;
			Reel reel = reels[i];
			reel.startPositionY = reel.transform.position.y;
			if(i < reels.Count - 1){
				// Rolls add up from the last reel leftward. For example, 12 for the last, 12+10 =
				// 22 for the middle and 22+15 = 37 for the first. All reels move at the same
				// speed, so they stop from right to left. Random.Range on ints gives 9 to 19.
				reel.rolls = reels[i + 1].rolls + UnityEngine.Random.Range(9,20);
			}
			else {
				reel.rolls = UnityEngine.Random.Range(9,20);
			}
			StartCoroutine(StartSpinning(reel));
		}

		while(spinning > 0){
			yield return null;
		}
		
		StartCoroutine(WinCheck());
		ParseSaver.UpsightAnnounceAds("hourly_spin", false);
		if(PlayerPrefs.HasKey("SpecialBonusTimer")){
			long temp = Convert.ToInt64(PlayerPrefs.GetString("SpecialBonusTimer"));
			DateTime oldDate = DateTime.FromBinary(temp);
			DateTime currentDate = System.DateTime.Now;
			TimeSpan difference = currentDate.Subtract(oldDate);
			if((difference.Days >= 1)){
				PlayerPrefs.SetString("SpecialBonusTimer", System.DateTime.Now.ToBinary().ToString());
				PlayerPrefs.SetInt("SpecialBonusInADay", 1);
			}
			else {
				PlayerPrefs.SetInt("SpecialBonusInADay", PlayerPrefs.GetInt("SpecialBonusInADay") + 1);
			}
		}
		else{
			PlayerPrefs.SetString("SpecialBonusTimer", System.DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetInt("SpecialBonusInADay", 1);
		}
		
		yield return null;
	}
	
	 public virtual IEnumerator WinCheck () {
		globalResults = new List<Slot>();
		foreach (Reel reel in reels) {
			globalResults.Add(reel.nextSlot);
		}
		// Reads indices 0 to 2, so it needs at least three reels; any reels after the third do not
		// count.
		if(globalResults[0].sprite == globalResults[1].sprite && globalResults[1].sprite == globalResults[2].sprite){
			int premioEmGemas = PayReward(globalResults[0].slotId);
			
			StartCoroutine(generalGUI.ShowMessage("SPECIAL BONUS", "You have earned " + premioEmGemas + " gems.\nPlay again in an hour!", true));
			mainMenu.AdjustGems(premioEmGemas);
		}
		else {
			// Slot ids are read as decimal digits: ids 3, 1 and 4 pay 314 coins.
			float premio = (globalResults[0].slotId * 100) + (globalResults[1].slotId * 10) + (globalResults[2].slotId);
			
			StartCoroutine(generalGUI.ShowMessage("SPECIAL BONUS", "You have earned " + premio + " coins.\nPlay again in an hour!", true));
			StartCoroutine(mainMenu.AdjustGold(premio));
		}
		yield return null;
		
	}
	
	 public virtual IEnumerator StartSpinning (Reel reel) {
		float startingTime = 0.3f;
		// The scroll length is the roll count times one slot height, scaled by the bottom
		// interface's y scale.
		reel.targetDistance = reel.rolls * dimensions.y * dimensions.z * mainMenu.bottomInterface.localScale.y;
		float distance = 0;
		float speed = 20;
		reel.slotsMoved = 0;
		reel.results = new List<Slot>();
		
		// A 10-unit upward wind-up; the line after the wait snaps the reel back down before the
		// steady descent.
		iTween.MoveBy(reel.gameObject, new Hashtable(){{"amount", new Vector3(0, 10, 0)},{"time", startingTime}, {"easetype", "easeOutCirc"}});
		yield return new WaitForSeconds(startingTime);
		reel.transform.position = new Vector3(reel.transform.position.x, reel.transform.position.y - 10, reel.transform.position.z);
		bool stopping = false;
		int linesAmount = 1;
		// The reel moves 20 units each step. The last step is cut to the remainder, so it ends
		// exactly on target: for 250, twelve steps of 20 reach 240, then one step of 10.
		while(distance < reel.targetDistance){
				if(reel.targetDistance - distance < speed){
					speed = reel.targetDistance - distance;
					stopping = true;
					reel.transform.position = new Vector3(reel.transform.position.x, reel.transform.position.y - speed, reel.transform.position.z);
					distance = distance + speed;
				}
				else {
					reel.transform.position = new Vector3(reel.transform.position.x, reel.transform.position.y - speed, reel.transform.position.z);
					distance = distance + speed;
				}
			// Once the tracked slot falls half a slot below the reel's start height, it moves up
			// by the height of the whole strip. This lets the strip loop forever, and the tracking
			// moves cyclically to the next slot.
			if(reel.nextSlot.trans.position.y <= reel.startPositionY - (dimensions.y * 0.5f * dimensions.z)){		
				reel.nextSlot.trans.localPosition = new Vector3(reel.nextSlot.trans.localPosition.x, reel.nextSlot.trans.localPosition.y + ((float)reel.slots.Count * dimensions.y * dimensions.z), reel.nextSlot.trans.localPosition.z);
				reel.nextSlotIndex = reel.nextSlotIndex + 1;
				if(reel.nextSlotIndex > reel.slots.Count - 1){
					reel.nextSlotIndex = 0;
				}
				reel.nextSlot = reel.slots[reel.nextSlotIndex];
				
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		// With one line, only slots[nextSlotIndex] is recorded; a negative offset wraps to the end
		// of the list.
		for(int i = linesAmount - 1; i >= 0; i--){
			if(reel.nextSlotIndex - i >= 0){
				reel.results.Add(reel.slots[reel.nextSlotIndex - i]);
			}
			else {
				reel.results.Add(reel.slots[reel.slots.Count + reel.nextSlotIndex - i]);
			}
		}
		StartCoroutine(StopSpin(reel));
	}
	
	 public virtual void AnimateSpin (Reel reel) {
		if(audioConfig.spinningSFX && PlayerPrefsX.GetBool("Sound")){
			AudioSource.PlayClipAtPoint(audioConfig.spinningSFX, Camera.main.transform.position);
		}
		
		iTween.MoveBy(reel.gameObject, new Hashtable(){{"amount", new Vector3(0, -reel.rolls * dimensions.y * dimensions.z, 0)},{"time", reel.time}, {"easetype", "linear"},{"onupdate", "SpinUpdate"}, {"onupdatetarget", this.gameObject}, {"onupdateparams", reel}, {"oncomplete", "StopSpin"}, {"oncompletetarget", this.gameObject}, {"oncompleteparams", reel}});
	}
	
	 public virtual IEnumerator StopSpin (Reel reel) {
		// Decremented before the brake animation, so Spin may go on to WinCheck while this reel is
		// still settling.
		spinning = spinning - 1;
		float brakeTime = 0.3f;
		reel.transform.position = new Vector3(reel.transform.position.x, reel.transform.position.y - 10, reel.transform.position.z);
		//Pequeno delay para o reel não parar bruscamente
		iTween.MoveBy(reel.gameObject, new Hashtable(){{"amount", new Vector3(0, 10, 0)},{"time", brakeTime}, {"easetype", "easeOutCirc"}});
		yield return new WaitForSeconds(brakeTime);
		
		// The reel's offset is moved into its slots and local y is rounded to whole units. The
		// reel then resets to local y 0, so the next spin starts from the origin without drift.
		float reelStoppedOn = reel.gameObject.transform.localPosition.y * mainMenu.bottomInterface.localScale.y;
		foreach (Slot slot in reel.slots) {
			slot.trans.position = new Vector3(slot.trans.position.x, slot.trans.position.y + reelStoppedOn, slot.trans.position.z);
			slot.trans.localPosition = new Vector3(slot.trans.localPosition.x, Mathf.RoundToInt(slot.trans.localPosition.y), slot.trans.localPosition.z);
		}
		reel.transform.localPosition = new Vector3(reel.transform.localPosition.x, 0, reel.transform.localPosition.z);
		if(audioConfig.slotStoppedSFX && PlayerPrefsX.GetBool("Sound")){
			AudioSource.PlayClipAtPoint(audioConfig.slotStoppedSFX, Camera.main.transform.position);
		}
	}
    public virtual int PayReward (int id) {
		// Ids 0 and 7 pay 28 gems; every other matching id pays 14.
		return ((id == 0) || (id == 7))? 28 : 14;
	}
	 public virtual void SpecialBonusLocalNotification () {
		UnityScript.Lang.Array messages = new UnityScript.Lang.Array(new object[]{"Your Special Bonus is ready!", "Time to Spin your Special Bonus!", "There are some free coins waiting for you!"});
	}
	 public virtual void SkipBonus () {
		// Skipping costs 4 gems. Without enough gems, the in-app purchase window opens instead.
		if(PlayerPrefs.GetInt("Player_Gems") >= 4){
			PlayerPrefs.SetInt("Player_Gems", PlayerPrefs.GetInt("Player_Gems") - 4);
			nextSpinTime = DateTime.Now;
			PlayerPrefs.SetString("NextSpinTime", nextSpinTime.ToBinary().ToString());
			mainMenu.UpdateLabels();
			generalGUI.CloseActiveInterface();
			progressBar.Value = 1f;
		}
		else {
			generalGUI.CloseActiveInterface();
			generalGUI.ToggleInAppsWindow(true);
		}
	}
}
