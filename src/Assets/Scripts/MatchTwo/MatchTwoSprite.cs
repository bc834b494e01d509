/*
 * Five card faces; declared order fixes their integer values 0 to 4.
 */
using UnityEngine;

[System.Serializable]
public enum MatchTwoSprite
{
	card_anchor,
	card_compass,
	card_parrot,
	card_ship,
	card_treasure
}
