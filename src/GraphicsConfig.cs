/*
 * Serializable layout settings: slot dimensions, a global size factor and margins.
 */
using UnityEngine;

[System.Serializable]
public class GraphicsConfig {
	public Vector2 slotDimensions;
	public float globalSize;
	public Vector2 margins;
}
