/*
 * Turns a button's collider on or off; both instance methods forward to the static one.
 */
using UnityEngine;

public partial class GameGUI : MonoBehaviour
{
	public void EnableButton(GameObject go)
	{
		EnableButton(go, true);
	}

	public void DisableButton(GameObject go)
	{
		EnableButton(go, false);
	}

	public static void EnableButton(GameObject go, bool enable)
	{
		go.collider.enabled = enable;
	}
}
