/*
 * Lets the player reroll a random coin prize between 0 and currentBet times maxMultiplier a
 * limited number of times. Start shows the range and runs the first draw, so the default 5 chances
 * leaves 4 rerolls. Each RandomizeNumber call spends one chance, shows the new amount and updates
 * the chance label. When no chances are left, it waits 3 s, shows a message and calls TakeWin.
 * TakeWin pays the last amount and ShutDownMinigame ends the game.
 */
using UnityScript.Lang;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hash = Boo.Lang.Hash;
[Serializable]
public class TakeItOrLeaveIt : MonoBehaviour
{
	public int maxMultiplier;

	public int chances;

	public GameObject fxParticle;

	public Transform retry;

	public Transform leave;

	public AudioClip reloadSFX;

	public AudioClip takeWinSFX;

	[HideInInspector]
	public tk2dTextMesh instructions;

	[HideInInspector]
	public tk2dTextMesh amountLabel;

	[HideInInspector]
	public tk2dTextMesh chancesLabel;

	[HideInInspector]
	public GameManager gameManager;

	/// <summary>
	/// The amount from the latest draw, which is what TakeWin pays.
	/// </summary>
	[HideInInspector]
	public float randomAmt;

	public TakeItOrLeaveIt()
	{
		maxMultiplier = (int)3;
		chances = (int)5;
	}

	public virtual void Start()
	{
		gameManager = (GameManager)(GameObject.Find("_GameManager").GetComponent(typeof(GameManager)));
		// For example, a bet of 10 with maxMultiplier 3 reads "0 AND 30".
		instructions.text = "WIN BETWEEN\n0 AND " + (gameManager.currentBet * maxMultiplier);
		StartCoroutine_Auto(RandomizeNumber());
	}

	public virtual IEnumerator RandomizeNumber()
	{
		// A call with 1 chance left draws once, drops to 0, and then falls through to the payout
		// block in the same call.
		if (chances > 0)
		{
			chances = (int)(chances - 1);
			if (((bool)reloadSFX) && PlayerPrefsX.GetBool("Sound"))
			{
				AudioSource.PlayClipAtPoint(reloadSFX, (Vector3)((Component)Camera.main).transform.position);
			}
			UnityEngine.Object.Instantiate((UnityEngine.Object)(GameObject)fxParticle, (Vector3)((Transform)((Component)amountLabel).GetComponent(typeof(Transform))).position, (Quaternion)Quaternion.identity);
			amountLabel.color = (Color)Color.black;
			yield return (object)new WaitForSeconds(0.2f);
			randomAmt = UnityEngine.Random.Range((float)0, gameManager.currentBet * maxMultiplier);
			// Amounts above 100 show no decimals and smaller ones show two. For example, 250.4
			// shows "$250" and 42.567 shows "$42.57".
			if (!(randomAmt <= 100f))
			{
				amountLabel.text = "$" + randomAmt.ToString((string)"n0");
			}
			else
			{
				amountLabel.text = "$" + randomAmt.ToString((string)"n2");
			}
			if (chances > 1)
			{
				chancesLabel.text = chances + " CHANCES LEFT";
			}
			else if (chances == 1)
			{
				chancesLabel.text = (string)"LAST CHANCE!";
			}
			else if (chances <= 0)
			{
				chancesLabel.text = (string)"NO CHANCES LEFT";
			}
			// Pulses the chance label to 1.05 with an elastic ease over 0.7 s, then scales it back
			// to 1.
			var val = (Hash)new Hash();
			val.Add((object)"scale", (object)new Vector3(1.05f, 1.05f, (float)1));
			val.Add((object)"time", (object)0.7f);
			val.Add((object)"easeType", (object)"easeOutElastic");
			iTween.ScaleTo(((Component)chancesLabel).gameObject, (Hashtable)val);
			yield return (object)new WaitForSeconds(0.7f);
			var val2 = (Hash)new Hash();
			val2.Add((object)"scale", (object)new Vector3((float)1, (float)1, (float)1));
			val2.Add((object)"time", (object)0.7f);
			iTween.ScaleTo(((Component)chancesLabel).gameObject, (Hashtable)val2);
		}
		if (chances <= 0)
		{
			yield return (object)new WaitForSeconds((float)3);
			if (!(randomAmt <= 100f))
			{
				StartCoroutine_Auto(((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).ShowMessage((string)"YOUR CHANCES ARE OVER", "You have gained " + randomAmt.ToString((string)"n0") + " coins!"));
			}
			else
			{
				StartCoroutine_Auto(((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).ShowMessage((string)"YOUR CHANCES ARE OVER", "You have gained " + randomAmt.ToString((string)"n2") + " coins!"));
			}
			TakeWin();
		}
	}

	/// <summary>
	/// Passes randomAmt to AdjustGold unrounded, so it can differ from the rounded value shown on
	/// screen.
	/// </summary>
	public virtual void TakeWin()
	{
		if (((bool)takeWinSFX) && PlayerPrefsX.GetBool("Sound"))
		{
			AudioSource.PlayClipAtPoint(takeWinSFX, (Vector3)((Component)Camera.main).transform.position);
		}
		gameManager.AdjustGold(randomAmt);
		ShutDownMinigame();
	}

	public virtual void ShutDownMinigame()
	{
		((Component)((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background).gameObject.layer = 8;
		var position = (Vector3)((Component)((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background).transform.position;
		position.z = 10;
		((Component)((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background).transform.position = position;
		((Component)((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).blackScreen).gameObject.layer = 8;
		Vector3 position2 = ((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).blackScreen.position;
		position2.z = 10;
		((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).blackScreen.position = position2;
		// chances above 0 means the payout came before every chance was used, so a congratulation
		// message with two decimals is shown. Otherwise RandomizeNumber has already shown its
		// message, and the plain call just ends the minigame.
		if (chances > 0)
		{
			StartCoroutine_Auto(gameManager.MinigameEnded(((Component)this).transform, (string)"CONGRATULATIONS!", "You have gained " + randomAmt.ToString((string)"n2") + " coins!"));
		}
		else
		{
			gameManager.MinigameEnded(((Component)this).transform);
		}
	}
}
