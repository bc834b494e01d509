/*
 * Holds a Wish (amount, default 3, and sprite name) and a ResultType.
 */
using UnityEngine;

[System.Serializable]
public class Wish
{
    public int amount = 3;
    public string slotSprite;
}

[System.Serializable]
public class ResultsManager : MonoBehaviour {

    public Wish wish;
    public ResultType resultType;
}
