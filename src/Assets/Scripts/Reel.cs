/*
 * Builds and orders one column of slot symbols. FillReel expands reelSetup into the slots list.
 * SetupReel then creates a sprite object for each slot, copies its id and category from the
 * matching config entry, places it, and builds the glow and panel. The RandomizeReel overloads
 * reorder the slots and reposition those above the visible lines. Rows below linesAmount step
 * downward from 0 by one slot height, and later rows stack above them. nextSlotIndex is reset to
 * the last visible row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SlotSetup
{
	public Slot slot;
	public int quantity;
}

[System.Serializable]
public class Reel : MonoBehaviour
{
	[SerializeField]
	public List<Slot> slots= new List<Slot>();

	public Slot nextSlot;
	public int nextSlotIndex;

	public List<Slot> results = new List<Slot>();

	public float time= 1.5f;

	[HideInInspector]
	public float startPositionY;
	[HideInInspector]
	public GameObject copy;

	[HideInInspector]
	public int rolls;
	[HideInInspector]
	public int slotsMoved;
	
	[HideInInspector]
	public GameManager gameManager;

	public float targetDistance;

	public List<SlotSetup> reelSetup= new List<SlotSetup>();

	public GameObject gridGlowPrefab;
	public Transform gridGlow;

	public bool waiting = false;

	public void FillReel()
	{
		foreach(Slot slot in slots)
		{
			// Every slot already in the list must have trans assigned, or this fails.
			Destroy(slot.trans.gameObject);
		}

		slots = new List<Slot>();

		for(int i = 0; i < reelSetup.Count; i++)
		{
			SlotSetup slotSetup = reelSetup[i];
			for(int z = 0; z < slotSetup.quantity; z++)
			{
				// The new slots have no trans or instance until SetupReel assigns them.
				slots.Add(new Slot { sprite = slotSetup.slot.sprite, slotCategory = slotSetup.slot.slotCategory, multipliers = slotSetup.slot.multipliers, strength = slotSetup.slot.strength, slotId = slotSetup.slot.slotId });
			}
		}
	}

	public void RandomizeReel(bool preserve)
	{
		// randomize the reel via Fisher-Yates shuffle
		for (int i = 0; i < slots.Count; i++)
		{
			Slot tmp = slots[i];
			// The integer Random.Range excludes its upper bound, so j falls in [i, Count-1].
			int j = Random.Range(i, slots.Count);
			slots[i] = slots[j];
			slots[j] = tmp;
		}
		
		// relocate
		for (int i = 0; i < slots.Count; i++)
		{
			if (i >= gameManager.linesAmount)
			{
				// For example, with linesAmount 3, 10 slots and a height of 100, index 3 goes to
				// 700 and index 9 goes to 100. The hidden slots stack downward toward the top
				// visible row.
				float posY = (gameManager.graphics.slotDimensions.y*slots.Count)-(i*gameManager.graphics.slotDimensions.y);
			
				slots[i].trans.localPosition = new Vector3(slots[i].trans.localPosition.x, posY, slots[i].trans.localPosition.z);
			}
			else
			{ 
				// Visible rows get x and z set to 0 and sit at 0, -100, -200 for a height of 100.
				slots[i].trans.localPosition = new Vector3(0, (-i*gameManager.graphics.slotDimensions.y));
			}
			
		}
		
		// With linesAmount 3, this points at index 2, the lowest visible row.
		nextSlotIndex = gameManager.linesAmount-1;
		
		nextSlot = slots[nextSlotIndex];
	}
	
	public void RandomizeReel() // RANDOMIIIISE!
	{
		// The new order starts with the results in their current order. After that come the slots
		// placed at each index that did not hold a result, each swapped with a random later slot.
		List<Slot> resultsAux = new List<Slot>();

		List<Slot> slotsX = new List<Slot>();
		
		for (int i = 0; i < results.Count; i++)
		{
			resultsAux.Add(results[i]);
			slotsX.Add(results[i]);
		}
		
		for (int i = 0; i < slots.Count; i++)
		{
			if (!resultsAux.Contains(slots[i]))
			{
				Slot tmp = slots[i];
				
				int j = Random.Range(i, slots.Count);
				
				// The draw is repeated up to 100 times to avoid taking a result slot. If every
				// draw hits a result, that result is swapped anyway.
				for (int k = 0; k < 100; k++)
				{
					if (resultsAux.Contains(slots[j]))
					{
						j = Random.Range(i, slots.Count);
					}
					else
					{
						break;
					}
				}

				slots[i] = slots[j];
				slots[j] = tmp;
				
				slotsX.Add(slots[i]);
			}
		}
		
		// The slots list is replaced by the results followed by the swapped-in slots.
		slots = slotsX;
		
		for (int i = 0; i < slots.Count; i++)
		{
			// Only slots above the visible lines move; visible rows keep their current positions.
			if (i >= gameManager.linesAmount)
			{
				float posY = (gameManager.graphics.slotDimensions.y*slots.Count)-(i*gameManager.graphics.slotDimensions.y);
			
				slots[i].trans.localPosition = new Vector3(slots[i].trans.localPosition.x, posY, slots[i].trans.localPosition.z);
			}
		}
		
		nextSlotIndex = gameManager.linesAmount-1;
	}

	public IEnumerator InstantiateSlots()
	{
		for(int i = 0; i < slots.Count; i++)
		{
			slots[i].trans = ((GameObject)Instantiate(gameManager.prefabs.slotSpritePrefab, Vector3.zero, Quaternion.identity)).transform;
			// Each sprite is created five seconds after the previous one and is not parented to
			// the reel.
			yield return new WaitForSeconds(5);
		}
	}

	public void SetupReel()
	{
		// setup the origin reel
		for (int i = 0; i < slots.Count; i++)
		{ 
			Slot slot = slots[i];
			GameObject go = (GameObject)Instantiate(gameManager.prefabs.slotSpritePrefab, Vector3.zero, Quaternion.identity);
		 	tk2dSprite s = (tk2dSprite)go.GetComponent(typeof(tk2dSprite));

			for (int j = 0; j < gameManager.slotsConfig.Count; j++)
			{
				// The loop has no break, so the last matching config entry wins. If nothing
				// matches, the slot keeps its own values.
				if(slot.sprite == gameManager.slotsConfig[j].sprite)
				{
					Slot slotConfig = gameManager.slotsConfig[j];

					slot.slotId = slotConfig.slotId;
					slot.slotCategory = slotConfig.slotCategory;
					slot.multipliers = slotConfig.multipliers;
				}
			}
			go.transform.parent = transform;
			slot.instance = s;
			slot.trans = go.transform;
		 	s.SetSprite (slot.sprite);
			
			if (i >= gameManager.linesAmount)
			{
				s.transform.localPosition = new Vector3(0, ( gameManager.graphics.slotDimensions.y*slots.Count )-( i*gameManager.graphics.slotDimensions.y ));
			}
			else
			{ 
				s.transform.localPosition = new Vector3(0, -i * gameManager.graphics.slotDimensions.y );
			}
		}
		
		// The reel needs at least linesAmount slots for this index to exist.
		nextSlot = slots[gameManager.linesAmount-1];
		
		nextSlotIndex = gameManager.linesAmount-1;
		
		this.BuildGridGlow ();
	}

	public void UpdateSlot (Slot slot)
	{
		// slotId is passed as a sprite id, so it must be valid in the sprite's collection.
		slot.instance.SetSprite (slot.slotId);
	}

	/// <summary>
	/// This overload copies no multipliers. It lays slots upward and scales them by dimensions.z;
	/// with y 100 and z 0.5, index 2 sits at 100 with scale 0.5.
	/// </summary>
	public void SetupReel(SlotMachine slotMachine)
	{
		for (int i = 0; i < slots.Count; i++)
		{ 
			Slot slot = slots[i];
			GameObject go = (GameObject)Instantiate(slotMachine.slotSpritePrefab, Vector3.zero, Quaternion.identity);
		 	tk2dSprite s = (tk2dSprite)go.GetComponent(typeof(tk2dSprite));

			for (int j = 0; j < slotMachine.slotsConfig.Count; j++)
			{
				if(slot.sprite == slotMachine.slotsConfig[j].sprite)
				{
					Slot slotConfig = slotMachine.slotsConfig[j];

					slot.slotId = slotConfig.slotId;
					slot.slotCategory = slotConfig.slotCategory;
				}
			}
			go.transform.parent = transform;
			slot.instance = s;
			slot.trans = go.transform;
		 	s.SetSprite (slotMachine.collection, slot.sprite);
			
			s.transform.localPosition = new Vector3(0, (i * slotMachine.dimensions.y)*slotMachine.dimensions.z);
			s.transform.localScale = new Vector3(slotMachine.dimensions.z, slotMachine.dimensions.z, 1);
		}
	}

	// build grid container
	public void BuildGridGlow()
	{
		// glow
		GameObject glow = (GameObject)Instantiate(gridGlowPrefab, Vector3.zero, Quaternion.identity);
		// The glow is placed relative to the reel, then moved under the root. Setting
		// transform.parent keeps the world position, so the glow stays in place.
		glow.transform.parent = transform;
		
		glow.transform.localScale = new Vector3(1f, 1f, 1f);
		// The offset is half a scaled slot width to the left and half a scaled slot height up.
		glow.transform.localPosition = new Vector3((0 - gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize) / 2, 0 + (gameManager.graphics.slotDimensions.y * gameManager.graphics.globalSize) / 2, 0);
		
		glow.transform.parent = transform.root;
		
		((tk2dSlicedSprite)glow.GetComponent(typeof(tk2dSlicedSprite))).dimensions = new Vector2(gameManager.graphics.slotDimensions.x * gameManager.graphics.globalSize, gameManager.graphics.slotDimensions.y * gameManager.linesAmount * gameManager.graphics.globalSize);
		
		gridGlow = glow.transform;

		// The glow starts hidden; gridGlow keeps a reference so it can be shown later.
		glow.SetActive(false);

		// panel
		GameObject panel = (GameObject)Instantiate(gameManager.prefabs.slotPanelLinePrefab, Vector3.zero, Quaternion.identity);
		panel.transform.parent = transform;
		
		panel.transform.localPosition = new Vector3((0- gameManager.graphics.slotDimensions.x*gameManager.graphics.globalSize) /2, 0 + (gameManager.graphics.slotDimensions.y*gameManager.graphics.globalSize)/2);

		panel.transform.parent = transform.root;

		((tk2dTiledSprite)panel.GetComponent(typeof(tk2dTiledSprite))).dimensions = new Vector2(((tk2dTiledSprite)panel.GetComponent(typeof(tk2dTiledSprite))).dimensions.x, gameManager.graphics.slotDimensions.y*gameManager.linesAmount*gameManager.graphics.globalSize);
	}
}
