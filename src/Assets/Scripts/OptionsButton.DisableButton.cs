/*
 * Switches off this button's collider, which host clicks need enabled.
 */
using UnityEngine;

public partial class OptionsButton : MonoBehaviour
{
	public void DisableButton()
	{
		collider.enabled = false;
	}
}
