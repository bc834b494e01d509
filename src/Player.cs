/*
 * Serializable player progress for level, cash, XP and wins; a new player starts at level 1 with
 * 500 cash, 100 XP to next level.
 */
using UnityEngine;

[System.Serializable]
public class Player {
	public int level; 
	public int multiplier; 
	public float currentCash; 
  	public int currentXP; 
	public int XPToNextLevel; 
	public float XPMultiplier; 
	public float lastWin; 
	public int freeSpins; 
	public float freeSpinsCash; 
	public float allTimeCash; 
	public Player() { 
		level = 1;
		currentCash = 500; 
		XPToNextLevel = 100; 
		XPMultiplier = 1; 
		allTimeCash = 500; 
	}
} 
