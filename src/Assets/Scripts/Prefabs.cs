/*
 * Groups the prefab references for win effects, XP pins, modals, reels and slot sprites into one
 * serializable object.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Lets Unity serialize this class inside a component's serialized field, so these references can
/// be assigned in the Inspector.
/// </summary>
[Serializable]
public class Prefabs
{
    public GameObject bigWinPrefab;
    public GameObject bonusWinPrefab;
    public GameObject CoinShower;
    public GameObject fiveOfAKindPrefab;
    public GameObject freeSpinsParticle;
    public GameObject levelUpPrefab;
    public GameObject levelXPPin;
    public GameObject levelXPPinParticle;
    public GameObject modalPrefab;
    public GameObject reelPrefab;
    public GameObject scatterWinPrefab;
    public GameObject slotPanelLinePrefab;
    public GameObject slotSpritePrefab;
}
