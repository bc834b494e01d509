/*
 * Holds one spawned card's sprite, reward value, category and picked flag. CloseCard hides the
 * card by squashing it to zero width over 0.5s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MatchTwoCard : MonoBehaviour
{
    public MatchTwoSprite sprite;
    public int value;
    public RewardCategory category;
    public Transform instance;
    public bool picked;

    public void CloseCard()
    {
        iTween.ScaleTo(gameObject, new Hashtable{
            {"scale", new Vector3(0, 1, 1)},
            {"time", 0.5f},
            {"easetype", "linear"}
        });
    }
}
