/*
 * Shows a level-progress row on the main menu. Each pin finds its own index in MainMenu.levelPins
 * and turns the saved Player_Level into a count of lights, capped at 10. BuildPins then slides the
 * pointer along and spawns the lights one by one, flashing each, and shows the green arrow at
 * index 9.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random=UnityEngine.Random;

[Serializable]
public class LevelPin : MonoBehaviour
{
	public GameObject lightPrefab;
	public List<Transform> lights = new List<Transform>();
	public GameObject greenArrow;
	public Transform pointer;
	private MainMenu mainMenu;

	public virtual System.Collections.IEnumerator Start()
	{
		mainMenu = (MainMenu) GameObject.Find("_MainMenu").GetComponent(typeof(MainMenu));
		// Each pass waits 1.5 s, so the pin at index i starts building about i*1.5 s after Start.
		// For example, with Player_Level 23, pin 1 gets 10 lights (13 capped) and pin 2 gets 3.
		for (var i = 0; i < mainMenu.levelPins.Count; i++)
		{
			if (this == mainMenu.levelPins[i])
			if (PlayerPrefs.GetInt("Player_Level") -(i*10) < 10)
			{
				StartCoroutine(BuildPins(PlayerPrefs.GetInt("Player_Level") - (i*10)));
			}
			else
			{
				StartCoroutine(BuildPins(10));
			}
			yield return new WaitForSeconds(1.5f);
		}
	}

	public virtual System.Collections.IEnumerator BuildPins(int amt)
	{
		if (amt >= 0)
		{
			// fade in and move
			var arrowSprite = (tk2dSprite)greenArrow.GetComponent(typeof(tk2dSprite));
			var arrowColor = arrowSprite.color;
			arrowColor.a = 0;
			arrowSprite.color = arrowColor;
			// The pointer travels (amt-1)*45 units, matching the 45-unit light spacing, taking
			// 0.17 s per light.
			iTween.MoveBy(((Component)this.pointer).gameObject, new Boo.Lang.Hash { { "amount", new Vector3((amt - 1) * 45, 0, 0) }, { "time", amt * 0.17f }, { "easeType", "linear" } });
			tk2dSprite lightSprite = null;
			for (var i = 0; i < amt; i++)
			{
				// These indices show the green arrow instead of a new light and re-flash the light
				// built on the previous pass, so lightSprite is already set here.
				if (i == 9 || i == 18 || i == 27 || i == 36)
				{
					// green arrow fade in
					var sprite = (tk2dSprite)greenArrow.GetComponent(typeof(tk2dSprite));
					var spriteColor = sprite.color;
					spriteColor.a = 1;
					sprite.color = spriteColor;
					while (lightSprite.color.r < 0.8f)
					{
						var color = lightSprite.color;
						color.r = (lightSprite.color.r + 0.2f);
						color.g = (lightSprite.color.g + 0.2f);
						color.b = (lightSprite.color.b + 0.2f);
						lightSprite.color = color;
						yield return new WaitForSeconds(0.01f);
					}
					while (lightSprite.color.r > 0)
					{
						var color = lightSprite.color;
						color.r = (lightSprite.color.r - 0.05f);
						color.g = (lightSprite.color.g - 0.05f);
						color.b = (lightSprite.color.b - 0.05f);
						lightSprite.color = color;
						yield return new WaitForSeconds(0.01f);
					}
					continue;
				}
				var lightObject = ((GameObject) GameObject.Instantiate(this.lightPrefab, Vector3.zero, Quaternion.identity));
				lightObject.transform.parent = this.transform;
				// Lights start at x = -240 and step 45 per index, so index 8 sits at 120.
				lightObject.transform.localPosition = new Vector3(-240 + i * 45, -32, -0.1f);
				this.lights.Add(lightObject.transform);
				lightSprite = (tk2dSprite)lightObject.GetComponent(typeof(tk2dSprite));
				while (lightSprite.color.r < 0.8f)
				{
					var color = lightSprite.color;
					color.r = (lightSprite.color.r + 0.2f);
					color.g = (lightSprite.color.g + 0.2f);
					color.b = (lightSprite.color.b + 0.2f);
					lightSprite.color = color;
					yield return new WaitForSeconds(0.01f);
				}
				while (lightSprite.color.r > 0)
				{
					var color = lightSprite.color;
					color.r = (lightSprite.color.r - 0.2f);
					color.g = (lightSprite.color.g - 0.2f);
					color.b = (lightSprite.color.b - 0.2f);
					lightSprite.color = color;
					yield return new WaitForSeconds(0.01f);
				}
				// Leaves each finished light opaque black after its flash.
				lightSprite.color = new Color(0, 0, 0, 1);
			}
		}
		yield break;
	}

	public virtual void Main()
	{
	}
}
