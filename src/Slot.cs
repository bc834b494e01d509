/*
 * Serializable symbol definition: sprite name, category, multipliers, strength, id and scene
 * references; multipliers starts as an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Slot  
{ 

	public string sprite;
	public SlotCategory slotCategory; 
	public List<Vector2> multipliers;
	public float strength;     
	public int slotId; 
	public tk2dSprite instance;
	public Transform trans; 
	
	public Slot() {
		 multipliers = new List<Vector2>();	
    }
}
