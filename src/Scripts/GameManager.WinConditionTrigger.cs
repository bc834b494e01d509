/*
 * Coroutines that play the payline win sequence, which blocks GUI buttons while fading, drawing
 * and holding the lines, and show a character popup line picked from a list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{
	IEnumerator PaylinesWinSequence ()
	{
		gameGUI.DisableGUIButtons ();
		yield return StartCoroutine (FadeInReelScreen ());
		Payline line = null;
		// SetupLine sits in the increment clause, so it runs on paylines[i] right after the body
		// assigns it, once for each betting line.
		for (int i = 0; i < bettingLines; SetupLine(line), i++) {
			line = paylines [i];
		}
		yield return StartCoroutine (DrawLines ());
		yield return new WaitForSeconds (3);
		yield return StartCoroutine (FadeOutReelScreen ());
		gameGUI.EnableGUIButtons ();
	}

	public IEnumerator WinConditionTrigger(List<string> list)
	{
		// Without a popup, nothing is shown.
		if (characterPopup)
			yield return StartCoroutine (characterPopup.CharacterLine(characterPopup.PickRandomLine(list)));
	}
}
