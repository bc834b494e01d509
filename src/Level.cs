/*
 * Per-level settings: name, minigame type, line and bet limits, big-win line minimum, free-spin
 * award and multiplier, plus a bets list that starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Level {
	
	public string Name;
	public MinigameType minigameType; 
	public int maxBettingLines = 5;
	public float maxBet = 250; 
	public int bigWinMinimumLines = 3; 
	public int freeSpinsAward = 3; 
	public int freeSpinsMultiplier = 1;	
	public Transform freeSpinsMultiplierInstance;
    public List<float> bets;
    
	public Level() {
		this.bets = new List<float>();
    }
}
