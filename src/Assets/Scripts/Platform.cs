/*
 * Lists the two mobile platforms, marked serializable for Unity.
 */
using UnityEngine;

[System.Serializable]
public enum Platform
{
	Android,
	iOS
}
