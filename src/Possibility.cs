/*
 * A candidate match: the slot symbol, how many appeared, and their transforms.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Possibility {
	public Slot slot; 
	public int quantity; 
	public List<Transform> instances; 
}
