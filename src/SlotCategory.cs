/*
 * Four slot categories: Normal is 0 and the default, Scatter is 3.
 */
using UnityEngine;

[System.Serializable]
public enum SlotCategory
{
	Normal,
	Wild,
	Bonus,
	Scatter
}
