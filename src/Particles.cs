/*
 * Holds particle GameObjects for bonus and scatter slots, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Particles {
	public GameObject bonusSlot; 
    public GameObject scatterSlot;
}
