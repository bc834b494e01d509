/*
 * Runs a pick-a-chest bonus round. Start finds the _GameManager, spawns the bonus sprite, makes
 * each chest clickable through a tk2dUIItem that sends Clicked to this object, and starts a
 * bobbing coroutine for each chest. Clicked matches the clicked item to a chest by name and starts
 * OpenChest. OpenChest locks all chests and sets hasOpened, which ends the bobbing loops. It then
 * plays effects, draws a random reward, waits one second, credits currentBet times the reward
 * value, and calls ShutDownMinigame. ShutDownMinigame restores the GUI background and black screen
 * and hands control back through GameManager.MinigameEnded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Minigame : MonoBehaviour
{
	public GameObject optionPrefab;

	public GameObject bonusRewardSprite;

	public List<Reward> rewards;
	public GameObject rewardPrefab;
	[HideInInspector]
	public Reward randomReward;

	public List<Transform> chestOptions;
	public List<MinigameOption> options;

	public GameObject resultPrefab;

	[HideInInspector]
	public GameManager gameManager;

	[HideInInspector]
	public bool hasOpened;
	
	public GameObject shotParticle;
	public AudioClip shotSFX;

	public GameObject lockPrefab;
	public GameObject prizeMesh;

	public void Start()
	{
		// The lookup is by scene object name, so the manager object must be named exactly
		// _GameManager.
		gameManager = (GameManager)GameObject.Find("_GameManager").GetComponent(typeof(GameManager));

		// After this line the field holds the spawned instance instead of the prefab.
		bonusRewardSprite = (GameObject)Instantiate(bonusRewardSprite, new Vector3(0, 458, -5.1f), Quaternion.identity);
		bonusRewardSprite.transform.parent = transform;

		Transform parente = new GameObject().transform;
		parente.parent = transform;
		parente.position = new Vector3(parente.position.x, parente.position.y, -5.1f);
		parente.gameObject.name = "parente";

		foreach (Transform go in chestOptions)
		{
			// The handler is added at runtime, so the chest objects need no click component of
			// their own.
			tk2dUIItem tk = (tk2dUIItem)go.gameObject.AddComponent("tk2dUIItem");

			tk.sendMessageTarget = gameObject;
			tk.SendMessageOnClickMethodName = "Clicked";
			StartCoroutine(AnimateFloat(go.gameObject));
		}
	}

	public void Clicked(tk2dUIItem tk)
	{
		foreach (Transform chest in chestOptions)
		{
			// Chests are matched by GameObject name, so chest names must be unique; with duplicate
			// names the first listed chest opens.
			if (tk.gameObject.name == chest.name)
			{
				StartCoroutine(OpenChest(chest));
				break;
			}
		}
	}

	public IEnumerator OpenChest(Transform chest)
	{
		foreach (Transform eachChest in chestOptions)
		{
			// Disabling every collider during the one-second wait stops a second chest from being
			// opened.
			eachChest.collider.enabled = false;
		}

		// Each AnimateFloat loop checks this flag only after finishing its current two-second
		// cycle.
		hasOpened = true;

		((tk2dSprite)chest.GetComponent(typeof(tk2dSprite))).SetSprite("chest_selected");

		Instantiate(shotParticle, new Vector3(chest.position.x, chest.position.y+150, chest.position.z-50), Quaternion.identity);

		if (shotSFX && PlayerPrefsX.GetBool("Sound"))
			AudioSource.PlayClipAtPoint(shotSFX, Camera.main.transform.position);

		Transform @lock = ((GameObject)Instantiate(lockPrefab, new Vector3(chest.position.x, chest.position.y+200, chest.position.z-1), Quaternion.identity)).transform;
		@lock.parent = transform;
		iTween.MoveBy(@lock.gameObject, iTween.Hash("amount", new Vector3(0, -1000, 0), "time", 1,"easetype", "easeInQuad"));

		Transform rewardInstance = ((GameObject)Instantiate(rewardPrefab, new Vector3(chest.position.x, chest.position.y+170, chest.position.z+0.1f), Quaternion.identity)).transform;
		rewardInstance.transform.parent = transform;

		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
		// An empty rewards list fails here.
		randomReward = rewards[Random.Range(0, rewards.Count)];

		((tk2dSprite)rewardInstance.GetComponent(typeof(tk2dSprite))).SetSprite(randomReward.spriteName);

		iTween.MoveBy(rewardInstance.gameObject, iTween.Hash("amount", new Vector3(0, 150, 0)));

		yield return new WaitForSeconds(1);

		// For example, a currentBet of 10 and a reward value of 5 credit 50 gold.
		gameManager.AdjustGold(gameManager.currentBet*randomReward.value);

		ShutDownMinigame();
	}

	public void ShutDownMinigame()
	{
		((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background.gameObject.layer = 8;
		((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background.transform.position = new Vector3(((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background.transform.position.x, ((GameGUI)gameManager.GetComponent(typeof(GameGUI))).background.transform.position.y, 10);

		((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).blackScreen.gameObject.layer = 8;
		((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).blackScreen.position = new Vector3(((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).blackScreen.position.x, ((GeneralGUI)gameManager.GetComponent(typeof(GeneralGUI))).blackScreen.position.y, 10);

		// The message recomputes the same bet times value product that was credited.
		StartCoroutine(gameManager.MinigameEnded(transform, "YOU FOUND SOME LOOT!", "You have won " + (gameManager.currentBet * randomReward.value) + " coins!"));
	}

	public IEnumerator AnimateFloat(GameObject go)
	{
		// The random start delay keeps the chests from bobbing in unison.
		yield return new WaitForSeconds(Random.Range(0.2f, 0.8f));

		// Each cycle moves up 30 and back down 30, so a chest ends where it started once iTween
		// finishes the moves.
		while (!hasOpened)
		{
			iTween.MoveBy(go, iTween.Hash("amount", new Vector3(0, 30, 0), "time", 1, "easetype", "easeInOutQuad"));
			yield return new WaitForSeconds(1);
			iTween.MoveBy(go, iTween.Hash("amount", new Vector3(0, -30, 0), "time", 1, "easetype", "easeInOutQuad"));
			yield return new WaitForSeconds(1);
		}
	}
}
