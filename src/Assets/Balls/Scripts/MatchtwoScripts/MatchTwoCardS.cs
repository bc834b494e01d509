/*
 * Plain serializable record holding a card's sprite, value, scene instance and reward category.
 */
using UnityEngine;

[System.Serializable]
public class MatchTwoCardS {
	public MatchTwoSprite sprite;
	public int value;
	public Transform instance;
	public RewardCategory category;
}
