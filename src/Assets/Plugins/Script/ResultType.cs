/*
 * Names the categories of spin result, from Win50 to BonusWin.
 */
using UnityEngine;

[System.Serializable]
public enum ResultType
{
	Win50,
	BigWin,
	EpicWin,
	ScatterWin,
	BonusWin
}
