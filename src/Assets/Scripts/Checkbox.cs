/*
 * Holds a checked flag, a product code and two sprite names.
 */
using UnityEngine;

[System.Serializable]
public class Checkbox : MonoBehaviour
{
	public bool @checked;
	public string productCode;
	public string checkedSprite;
	public string uncheckedSprite;
}
