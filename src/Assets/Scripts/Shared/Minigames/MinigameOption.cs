/*
 * Inspector-editable data for one minigame choice: its sprite, selected-state sprite name and
 * reward, plus hidden instance and Name fields.
 */
using System;
using UnityEngine;

[Serializable]
public class MinigameOption
{
    public tk2dSprite sprite;
    public string selectedSprite;
    public Reward reward;

    // hidden internal variables
    [HideInInspector]
    public Transform instance;
    [HideInInspector]
    public string Name;
}
