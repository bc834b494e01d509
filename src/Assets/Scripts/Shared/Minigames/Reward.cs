/*
 * Inspector-editable reward: amount, category and the sprite name that shows it.
 */
using System;
using UnityEngine;

[Serializable]
public class Reward
{
    public int value;
    public RewardCategory category;
    public string spriteName;
}
