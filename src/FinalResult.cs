/*
 * One serializable win result for a slot symbol; a new result starts with quantity 1 and an empty
 * instances list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FinalResult{ 

	public bool valid;
	public Slot slot; 
	public int slotId; 
	public int quantity; 
	public int totalMultiplier; 
	public List<Transform> instances;
	public FinalResult() { 
		 quantity = 1; 
		 instances = new List<Transform>(); 
	}
}
