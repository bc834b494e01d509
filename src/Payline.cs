/*
 * Serializable payline data: the slot positions it covers and their slots, the matched
 * possibility, bonus slots and count, and its final results.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Payline {

	public List<int> positions;
	public List<Slot> slots;
	[HideInInspector]
	public Possibility possibility; 
	[HideInInspector]
	public bool lastWasWild; 
	public List<FinalResult> finalResults; 
	public List<Slot> bonusSlots; 
	[HideInInspector]
	public bool fiveOfAKind; 
    public int bonusCount; 
}
