/*
 * Two reward kinds: Gems is 0 and the default, Multiplier is 1.
 */
using UnityEngine;

[System.Serializable]
public enum RewardCategory
{
	Gems,
	Multiplier
}
