/*
 * Five minigame kinds, numbered 0 to 4 in declared order.
 */
using UnityEngine;

[System.Serializable]
public enum MinigameType
{
	Chest,
	Wheel,
	MatchTwo,
	FreeSpinMultiplier,
	TakeItOrLeaveIt
}
