/*
 * Draws a random line from one of three Inspector-filled pools and shows it as splash text through
 * the GameGUI on the _GameManager object, waiting until that splash ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CharacterPopup : MonoBehaviour
{
	public List<string> randomLines = new List<string>();
	public List<string> epicLines = new List<string>();
	public List<string> nearCaptureLines = new List<string>();

	public string PickRandomLine(List<string> list)
	{
		// A null or empty pool gives null, which CharacterLine treats as nothing to show.
		if (list == null || list.Count == 0)
			return null;
		return list[Random.Range(0, list.Count)];
	}

	public IEnumerator CharacterLine(string line)
	{
		if (string.IsNullOrEmpty(line))
			yield break;
		GameGUI gameGUI = (GameGUI)GameObject.Find("_GameManager").GetComponent(typeof(GameGUI));
		yield return gameGUI.StartCoroutine(gameGUI.SplashText(gameGUI.root, line, 2, 0.6, new Vector3(0, -200, -6), false));
	}
}
