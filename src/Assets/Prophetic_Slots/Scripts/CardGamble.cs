/*
 * Runs a double-or-nothing pick. PickRed or PickBlack starts one round, and an even random draw
 * picks the card's colour. A match passes twice the player's last win to AdjustGold and shows a
 * message. After closeDelay seconds the object destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CardGamble : MonoBehaviour
{
	public GameManager gameManager;
	public tk2dSprite card;
	public float closeDelay = 2;
	public bool picked;

	public IEnumerator PickRed()
	{
		return Pick(true);
	}

	public IEnumerator PickBlack()
	{
		return Pick(false);
	}

	private IEnumerator Pick(bool red)
	{
		// picked lets only the first pick count; later clicks during the delay end at once.
		if (picked)
			yield break;
		picked = true;
		bool cardIsRed = Random.Range(0, 2) == 0;
		card.SetSprite(cardIsRed ? "card_red" : "card_black");
		float lastWin = gameManager.player.lastWin;
		GeneralGUI generalGUI = (GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI));
		if (red == cardIsRed)
		{
			gameManager.AdjustGold(2 * lastWin);
			generalGUI.StartCoroutine(generalGUI.ShowMessage("YOU DOUBLED YOUR WIN!", "You've just won " + (2 * lastWin).ToString("n2") + " coins!", true));
		}
		else
			generalGUI.StartCoroutine(generalGUI.ShowMessage("YOU LOST THE GAMBLE", "Better luck next time!", false));
		yield return new WaitForSeconds(closeDelay);
		Destroy(gameObject);
	}
}
