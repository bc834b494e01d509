/*
 * Serializable set of audio clips filled in through the Unity inspector: background music plus
 * sound effects for the spin button, spinning, slot stops, win tiers, bonus, scatter and wild
 * slots, free spins, entering a level, level-up, shots and positive messages.
 */
using UnityEngine;

[System.Serializable]
public class AudioConfig {
	public AudioClip backgroundMusic;
    public AudioClip spinButtonSFX;
    public AudioClip spinningSFX; 
	public AudioClip slotStoppedSFX; 
	public AudioClip winSFX; 
	public AudioClip expectationSFX;
	public AudioClip fineWinSFX; 
	public AudioClip bigWinSFX; 
	public AudioClip megaWinSFX; 
	public AudioClip epicWinSFX; 
	public AudioClip bonusWinSFX; 
	public AudioClip freeSpinSFX; 
	public AudioClip scatterWinSFX; 
	public AudioClip bonusSlotSFX; 
    public AudioClip scatterSlotSFX; 
	public AudioClip wildSlotSFX; 
	public AudioClip enterLevelSFX; 
	public AudioClip levelUpSFX;
	public AudioClip shotSFX; 
	public AudioClip positiveMessageSFX;
}
