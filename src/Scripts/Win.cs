/*
 * Win tiers from None (0, the default) up to EpicWin (3).
 */
using UnityEngine;

[System.Serializable]
public enum Win
{
	None,
	BigWin,
	MegaWin,
	EpicWin
}
