/*
 * Runs the slot game's on-screen HUD. Start fetches the GameManager on the same GameObject and
 * sets click targets for the pay-table button and the pay table, then fills the labels once;
 * UpdateLabels rewrites cash, bet, lines, last win, level, gems and optional stats from
 * gameManager and PlayerPrefs. DisableGUIButtons and EnableGUIButtons toggle the spin and bet
 * buttons around play. SplashText shows one animated text at a time through splashTextInstance and
 * can fly it to a label, with Highlight flashing the cash label afterwards. FreeSpinsCounter
 * slides a counter in or out, with freeSpinsCounterVisible recording which.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public partial class GameGUI : MonoBehaviour {
    
    
    
    public tk2dTextMesh statsCounter;
    
    [HideInInspector]
    public Transform root;
    public Transform topBar;
    public Transform bottomBar;
	
	public tk2dTextMesh coinsLabel; 
	public tk2dTextMesh gemsLabel; 
	public tk2dTextMesh linesLabel; 
	public tk2dTextMesh totalBetLabel; 
	public tk2dTextMesh lastWinLabel; 
	public tk2dSprite lastWinLight; 
	public MessagePanel messagePanel;
	public Transform freeSpinsCounter; 
	public bool freeSpinsCounterVisible; 
	public Transform payTableButton;
    public Transform payTable;
    
	public tk2dTextMesh currentCashLabel;
	public tk2dTextMesh levelLabel;
    public tk2dSprite experienceLabel;
    public tk2dUIProgressBar experienceBar;
	public GameObject levelXPPinGenerator;
	public GameObject levelXPPinGeneratorParticle;
	public Transform freeSpinLeftTab; 
	public Transform freeSpinRightTab; 
	
	/// <summary>
	/// Set only in Start from a GameManager on this same GameObject; every other method reads it,
	/// so Start must have run before they are called.
	/// </summary>
	GameManager gameManager; 
	public Transform spinButton; 
	public Transform raiseBetButton; 
	public Transform lowerBetButton; 
	public Transform maxBetButton; 
	public tk2dSprite autoSpinMessage; 
	public GameObject splashParticle; 
	public GameObject splashTextPrefab; 
	[HideInInspector]
	public Transform splashTextInstance; 
	public GameObject startFreeSpinsMessagePrefab; 
	[HideInInspector]
	public Transform startFreeSpinsMessage; 
	public Transform background; 
	
	public void Start () {
		// Basic GUI Setup
    
        root = (Transform) GameObject.Find("_GameGUI").GetComponent(typeof(Transform));
        
        gameManager = (GameManager) GetComponent(typeof(GameManager));
        
        ((tk2dUIItem) payTableButton.GetComponent(typeof(tk2dUIItem))).sendMessageTarget = gameManager.gameObject; 
        ((tk2dUIItem) payTableButton.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "TogglePayTable";

        ((tk2dUIItem) payTable.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "CloseActiveInterface";
        ((tk2dUIItem) payTable.GetComponent(typeof(tk2dUIItem))).sendMessageTarget = gameObject; 
        
		// Called once here so the labels show the starting state before the first spin.
		UpdateLabels();
        
        
	}
	
	
	public void UpdateLabels () {
		// Highlight leaves a label close to black, so resetting these colors to white restores
		// normal display on each refresh.
		currentCashLabel.color = Color.white;
		gemsLabel.color = Color.white;
		levelLabel.color = Color.white;
		
		float currentCash = gameManager.player.currentCash;
		// Cash under 1000 keeps two decimals ("n2", 999.5 gives "999.50"); larger amounts drop
		// them ("n0", 1234.4 gives "1,234" in an English culture).
		if(currentCash < 1000)
			currentCashLabel.text = currentCash.ToString("n2");
		else
			currentCashLabel.text = currentCash.ToString("n0");
			
			
 		coinsLabel.text = string.Empty + gameManager.betPerLine;

 		linesLabel.text = "PAYING FOR " + gameManager.bettingLines + " LINES";

		// Same formatting as cash, but with a threshold of 10 for the total bet and 100 for the
		// last win.
		if(gameManager.currentBet < 10)
			totalBetLabel.text = gameManager.currentBet.ToString("n2");
		else
			totalBetLabel.text = gameManager.currentBet.ToString("n0");
		
		float lastWin = gameManager.player.lastWin;
		if(lastWin < 100)
			lastWinLabel.text = lastWin.ToString("n2");
		else
			lastWinLabel.text = lastWin.ToString("n0");
				
		
        // The last entry of level.bets is treated as the maximum bet for the button sprite; an
        // empty bets list makes the index -1 and throws.
        if (gameManager.currentBet == gameManager.level.bets[gameManager.level.bets.Count - 1])
			((tk2dSprite) maxBetButton.GetComponentInChildren(typeof(tk2dSprite))).SetSprite("max_bet_button_on");
		else			
			((tk2dSprite) maxBetButton.GetComponentInChildren(typeof(tk2dSprite))).SetSprite("max_bet_button_off");
        
        
        levelLabel.text = string.Empty + gameManager.player.level;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a new player shows "x0".
        gemsLabel.text = "x" + PlayerPrefs.GetInt("Player_Gems");
		
		// The stats label is optional. Every percentage divides by Mathf.Max(1, games played) for
		// this level, so zero games gives 0.00% instead of a division by zero; 7 wins in 20 games
		// gives "35.00%".
		if(statsCounter)
            statsCounter.text = "Spins: " + PlayerPrefs.GetInt(gameManager.level.Name + "Games_Played") + "\nWins: " + PlayerPrefs.GetInt(gameManager.level.Name + "Games_Won") + "\nRatio: " + ((float.Parse(PlayerPrefs.GetInt(gameManager.level.Name + "Games_Won").ToString())) / float.Parse(Mathf.Max(1, PlayerPrefs.GetInt(gameManager.level.Name + "Games_Played")).ToString()) * 100).ToString("n2") + "%" + "\nBigs: " + PlayerPrefs.GetInt("Player_" + gameManager.level.Name + "BigWins") + " " + ((float.Parse(PlayerPrefs.GetInt("Player_" + gameManager.level.Name + "BigWins").ToString())) / float.Parse(Mathf.Max(1, PlayerPrefs.GetInt(gameManager.level.Name + "Games_Played")).ToString()) * 100).ToString("n2") + "%" + "\nBonus: " + PlayerPrefs.GetInt("Player_" + gameManager.level.Name + "BonusWins") + " " + ((float.Parse(PlayerPrefs.GetInt("Player_" + gameManager.level.Name + "BonusWins").ToString())) / float.Parse(Mathf.Max(1, PlayerPrefs.GetInt(gameManager.level.Name + "Games_Played")).ToString()) * 100).ToString("n2") + "%" + "\nFree: " + PlayerPrefs.GetInt("Player_" + gameManager.level.Name + "ScatterWins") + " " + ((float.Parse(PlayerPrefs.GetInt("Player_" + gameManager.level.Name + "ScatterWins").ToString())) / float.Parse(Mathf.Max(1, PlayerPrefs.GetInt(gameManager.level.Name + "Games_Played")).ToString()) * 100).ToString("n2") + "%" + "\n";
					
	}
	
	
	public void DisableGUIButtons () {
 		// While autoSpin is on, the spin button keeps its state and only the three bet buttons are
 		// disabled.
 		if(!gameManager.autoSpin) {
            DisableButton(spinButton.gameObject);
		}

        DisableButton(raiseBetButton.gameObject);
        DisableButton(lowerBetButton.gameObject);
        DisableButton(maxBetButton.gameObject);
	}
    
    
	/// <summary>
	/// All four buttons are re-enabled regardless of autoSpin.
	/// </summary>
	public void EnableGUIButtons () {
        EnableButton(spinButton.gameObject);
        EnableButton(raiseBetButton.gameObject);
        EnableButton(lowerBetButton.gameObject);
        EnableButton(maxBetButton.gameObject);
	}
	
	/// <summary>
	/// Coroutine: timer is how long the text is held after it pops, size its starting scale and pos
	/// its local position under parent; an earlier splash still on screen is destroyed first.
	/// </summary>
	public IEnumerator SplashText (Transform parent, string textString, double timer, double size, Vector3 pos, bool goesToLastWin) {
		
		if(splashTextInstance)
			Destroy(splashTextInstance.gameObject); 
		
 		GameObject newGo = (GameObject) Instantiate(splashTextPrefab, Vector3.zero, Quaternion.identity);
		
		splashTextInstance = newGo.transform; 	
		
 		tk2dTextMesh textMesh = (tk2dTextMesh) newGo.GetComponent(typeof(tk2dTextMesh));
 		textMesh.text = textString;
 		textMesh.scale = new Vector3((float) size, (float) size, 1);

        // Add to relevant panel
 		newGo.transform.parent = parent;
 		newGo.transform.localPosition = pos;
		
		

		
		if (goesToLastWin) {
			

			
			// Fades the RGB channels by 0.05 per step, with a wait of at least 0.01 s, until red
			// reaches 0; from white this takes about 20 frames, and alpha is untouched. A particle
			// then spawns at a fixed world position.
			while (textMesh.color.r > 0) {
				textMesh.color = new Color (textMesh.color.r - 0.05f, textMesh.color.g, textMesh.color.b, textMesh.color.a); 
				textMesh.color = new Color (textMesh.color.r, textMesh.color.g - 0.05f, textMesh.color.b, textMesh.color.a); 
				textMesh.color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b - 0.05f, textMesh.color.a); 
				yield return new WaitForSeconds(0.01f);
			}
					
			if(splashParticle)
				Instantiate(splashParticle, new Vector3(-889, 662, -5), Quaternion.identity); 	
		}
		else {
			// Without the fly-to-label path the text turns black at once and its first child is
			// removed, so the prefab needs at least one child or GetChild(0) throws.
			textMesh.color = Color.black; 
			Destroy(splashTextInstance.GetChild(0).gameObject); 
		}
		
		// Both paths grow the text by 1.2 with an elastic ease over 0.7 s, then hold it for timer
		// seconds.
		iTween.ScaleBy(newGo, new Hashtable() { {"amount", new Vector3(1.2f, 1.2f, 1)}, {"time", 0.7f}, {"easeType", "easeOutElastic"}});
		yield return new WaitForSeconds((float) timer);
	
		if (goesToLastWin) {
			// The object may already be gone, for example when a newer SplashText call destroyed
			// splashTextInstance during the wait.
			if(newGo) {
                
				// During free spins the text flies to the last-win label, otherwise to 80 units
				// left of the cash label, at z -6; it is destroyed after 0.5 s, before the 0.8 s
				// move and shrink end.
				if(gameManager.freeSpinning)
					iTween.MoveTo(newGo, new Hashtable() { {"position", new Vector3(lastWinLabel.transform.position.x, lastWinLabel.transform.position.y, -6)}, {"time", 0.8f}});
				else 
					iTween.MoveTo(newGo, new Hashtable() { {"position", new Vector3(currentCashLabel.transform.position.x - 80, currentCashLabel.transform.position.y, -6)}, {"time", 0.8f}});

				iTween.ScaleTo(newGo, new Hashtable() { {"scale", new Vector3(0.4f, 0.4f, 1)}, {"time", 0.8f}});
				yield return new WaitForSeconds(0.5f);
				
				Destroy(newGo);
				
				if(!gameManager.freeSpinning)
                {
                    // Only outside free spins, where the text went to the cash label, is that
                    // label flashed.
                    StartCoroutine(Highlight(currentCashLabel));
                }
			}	
		} else {
			if(newGo) {
				// The text scales up then back down 
				iTween.ScaleBy(newGo, new Hashtable() { {"amount", new Vector3(0.8f, 0.8f, 1)}, {"time", 0.7f}, {"easeType", "easeInElastic"}});								
				// The wait matches the 0.7 s shrink so the text is destroyed once it has finished.
				yield return new WaitForSeconds(0.7f);
			    Destroy(newGo);
			}
		}
		
		
	}

	/// <summary>
	/// Raises RGB by 0.1 per step until red reaches 1, then lowers it by 0.05 until red reaches 0.
	/// A label that starts white skips the first loop and simply fades to black, to be reset to
	/// white by UpdateLabels.
	/// </summary>
	public IEnumerator Highlight(tk2dTextMesh textMesh) {
		while (textMesh.color.r < 1) {
			textMesh.color = new Color (textMesh.color.r + 0.1f, textMesh.color.g, textMesh.color.b, textMesh.color.a); 
			textMesh.color = new Color (textMesh.color.r, textMesh.color.g + 0.1f, textMesh.color.b, textMesh.color.a); 
			textMesh.color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b + 0.1f, textMesh.color.a); 
			yield return new WaitForSeconds(0.01f);
		} 
		
		while (textMesh.color.r > 0) {
			textMesh.color = new Color (textMesh.color.r - 0.05f, textMesh.color.g, textMesh.color.b, textMesh.color.a); 
			textMesh.color = new Color (textMesh.color.r, textMesh.color.g - 0.05f, textMesh.color.b, textMesh.color.a); 
			textMesh.color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b - 0.05f, textMesh.color.a); 
			yield return new WaitForSeconds(0.01f);
		} 
	}
	
	public void FreeSpinsCounter (int amt) {
 		float endpos = 80 * bottomBar.localScale.x; 
        
		// When shown, the text takes the new count and reaching 0 plays the TweenPosition with
		// false and marks it hidden; when hidden, any call, even with 0, plays it with true and
		// shows the count.
		if(freeSpinsCounterVisible) {
			((tk2dTextMesh) freeSpinsCounter.GetComponentInChildren(typeof(tk2dTextMesh))).text = string.Empty + amt; 
			if(amt == 0) {
				StartCoroutine(((TweenPosition) freeSpinsCounter.GetComponent(typeof(TweenPosition))).Play(false)); 
				freeSpinsCounterVisible = false; 
			}				
		}
		else {
                StartCoroutine(((TweenPosition) freeSpinsCounter.GetComponent(typeof(TweenPosition))).Play(true));
				freeSpinsCounterVisible = true; 
			((tk2dTextMesh) freeSpinsCounter.GetComponentInChildren(typeof(tk2dTextMesh))).text = string.Empty + amt; 
		}
	}
}
