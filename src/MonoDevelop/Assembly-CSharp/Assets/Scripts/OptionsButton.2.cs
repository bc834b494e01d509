using UnityEngine;

public partial class OptionsButton : MonoBehaviour
{
	public void DisableButton()
	{
		if (collider)
			collider.enabled = false;
	}
}
