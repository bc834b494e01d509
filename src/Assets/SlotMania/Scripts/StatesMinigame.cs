/*
 * Runs a pick-one minigame that pays out a free-spins multiplier. Start shuffles the rewards and
 * deals one to each State, and then ChooseState animates the clicked state. After each animation
 * step, the coroutine reveals that state's reward sprite and hands the reward to the game manager
 * as the free-spins multiplier, along with ten extra free spins. hasPicked limits this to the
 * first click, and Start must run before any pick.
 */
using UnityScript.Lang;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hash = Boo.Lang.Hash;

/// <summary>
/// Pairs a clickable scene object with the reward dealt to it at Start.
/// </summary>
[Serializable]
public class State
{
	public Transform instance;

	public Reward reward;
}

[Serializable]
public class StatesMinigame : MonoBehaviour
{
	public List<Reward> rewards;

	public List<State> states;

	/// <summary>
	/// Set at the first pick and not reset here, so every later click does nothing.
	/// </summary>
	public bool hasPicked;

	public GameObject rewardPrefab;

	public AudioClip flipSFX;

	[HideInInspector]
	public GameManager gameManager;

	public virtual void Start()
	{
		gameManager = (GameManager)(GameObject.Find("_GameManager").GetComponent(typeof(GameManager)));
		// Swaps each position with a random index from 0 to Count-1, because the int Range
		// excludes its maximum. For example, with 3 rewards, i=0 may swap with 0, 1 or 2.
		for (var i = (int)0; i < rewards.Count; i++)
		{
			var val = rewards[i];
			var index = UnityEngine.Random.Range((int)0, rewards.Count);
			rewards[i] = rewards[index];
			rewards[index] = val;
		}
		// State j takes reward j, so rewards needs at least as many entries as states, or this
		// indexing throws.
		for (var j = (int)0; j < states.Count; j++)
		{
			states[j].reward = rewards[j];
		}
	}

	public virtual IEnumerator ChooseState(tk2dUIItem item)
	{
		if (!hasPicked)
		{
			if (((bool)flipSFX) && PlayerPrefsX.GetBool("Sound"))
			{
				AudioSource.PlayClipAtPoint(flipSFX, (Vector3)((Component)Camera.main).transform.position);
			}
			// Stays null if the clicked item matches no state, and the steps after the first wait
			// then fail on it.
			var chosenState = default(State);
			foreach (var current in states)
			{
				// Each state that was not clicked is squashed to zero width over 0.5 s, which
				// makes it appear to flip away.
				if (current.instance == (Transform)((Component)item).GetComponent(typeof(Transform)))
				{
					chosenState = current;
					continue;
				}
				var val = (Hash)new Hash();
				val.Add((object)"scale", (object)new Vector3((float)0, (float)1, (float)1));
				val.Add((object)"time", (object)0.5f);
				val.Add((object)"easetype", (object)"linear");
				iTween.ScaleTo(((Component)current.instance).gameObject, (Hashtable)val);
			}
			// Set before the first yield, so a second click during the animation finds hasPicked
			// true and exits at once.
			hasPicked = (bool)true;
			yield return (object)new WaitForSeconds(0.5f);
			var val2 = (Hash)new Hash();
			// Moves the chosen state to x 0, y -225 and keeps its z, then grows it by 0.3 on x and
			// y.
			val2.Add((object)"position", (object)new Vector3((int)0, (int)(-225), (float)chosenState.instance.position.z));
			iTween.MoveTo(((Component)chosenState.instance).gameObject, (Hashtable)val2);
			var val3 = (Hash)new Hash();
			val3.Add((object)"amount", (object)new Vector3((float)0.3f, (float)0.3f, (float)0));
			iTween.ScaleAdd(((Component)chosenState.instance).gameObject, (Hashtable)val3);
			yield return (object)new WaitForSeconds(1.5f);
			// Spawns the reward 0.1 behind the chosen state on z, parents it to this minigame and
			// shows the sprite named by the dealt reward.
			var rewardInstance = (Transform)(UnityEngine.Object.Instantiate((UnityEngine.Object)(GameObject)rewardPrefab, (Vector3)new Vector3((float)chosenState.instance.position.x, (float)chosenState.instance.position.y, (float)(chosenState.instance.position.z + 0.1f)), (Quaternion)Quaternion.identity) as GameObject).transform;
			rewardInstance.transform.parent = ((Component)this).transform;
			((tk2dSprite)rewardInstance.GetComponent(typeof(tk2dSprite))).SetSprite(chosenState.reward.spriteName);
			// Slides the state 200 left and the reward 200 right so the two separate side by side.
			var val4 = (Hash)new Hash();
			val4.Add((object)"amount", (object)new Vector3((float)-200, (float)0, (float)0));
			iTween.MoveBy(((Component)chosenState.instance).gameObject, (Hashtable)val4);
			var val5 = (Hash)new Hash();
			val5.Add((object)"amount", (object)new Vector3((float)200, (float)0, (float)0));
			iTween.MoveBy(((Component)rewardInstance).gameObject, (Hashtable)val5);
			yield return (object)new WaitForSeconds((float)2);
			var val6 = (Hash)new Hash();
			val6.Add((object)"scale", (object)new Vector3((float)0, (float)1, (float)1));
			val6.Add((object)"time", (object)0.5f);
			val6.Add((object)"easetype", (object)"linear");
			iTween.ScaleTo(((Component)chosenState.instance).gameObject, (Hashtable)val6);
			var val7 = (Hash)new Hash();
			// Sends the reward to a fixed screen spot and reparents it to the game manager, so it
			// outlives this minigame. Any earlier multiplier sprite is destroyed and replaced by
			// this one.
			val7.Add((object)"position", (object)new Vector3((float)893, (float)366, (float)(-50)));
			iTween.MoveTo(((Component)rewardInstance).gameObject, (Hashtable)val7);
			((TweenPosition)rewardInstance.GetComponent(typeof(TweenPosition))).enabled = (bool)true;
			rewardInstance.parent = ((Component)gameManager).transform;
			if ((bool)(UnityEngine.Object)gameManager.level.freeSpinsMultiplierInstance)
			{
				UnityEngine.Object.Destroy(gameManager.level.freeSpinsMultiplierInstance.gameObject);
			}
			gameManager.level.freeSpinsMultiplierInstance = (Transform)rewardInstance;
			yield return (object)new WaitForSeconds(0.5f);
			((Component)((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background).gameObject.layer = 8;
			var position = (Vector3)((Component)((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background).transform.position;
			position.z = 10;
			((Component)((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background).transform.position = position;
			// The reward value is cast to int, so a fractional value is truncated. scatterRound is
			// set only when free spins are not already running, and every pick adds 10 free spins.
			gameManager.level.freeSpinsMultiplier = (int)chosenState.reward.value;
			if (!gameManager.freeSpinning)
			{
				gameManager.scatterRound = (bool)true;
			}
			gameManager.player.freeSpins = gameManager.player.freeSpins + 10;
			gameManager.MinigameEnded(((Component)this).transform);
		}
	}
}
