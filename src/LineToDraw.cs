/*
 * Pairs a payline with its point positions and a Vectrosity VectorLine.
 */
using UnityEngine;
using Vectrosity;

[System.Serializable]
public class LineToDraw {
    public Vector3[] positions; 
	public Payline payline; 
	public VectorLine line;
}
