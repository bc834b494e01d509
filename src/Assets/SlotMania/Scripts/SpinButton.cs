/*
 * Turns two gear sprites in opposite directions and slides the gear group sideways. AnimateGears
 * turns the small gear +90 and the big gear -90 degrees about z, waits one second, then reverses
 * both so they end where they began. ToggleGears moves the group by 30 units on x and flips
 * gearsVisible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
[Serializable]
public class SpinButton : MonoBehaviour
{
	public Transform gears;

	public tk2dSprite smallGear;

	public tk2dSprite bigGear;

	public bool gearsVisible;

	public virtual IEnumerator AnimateGears()
	{
		iTween.RotateAdd(smallGear.gameObject, new Hash() { {"amount", new Vector3(0, 0, 90)} });
		iTween.RotateAdd(bigGear.gameObject, new Hash() { {"amount", new Vector3(0, 0, -90)} });
		yield return new WaitForSeconds(1);
		iTween.RotateAdd(smallGear.gameObject, new Hash() { {"amount", new Vector3(0, 0, -90)} });
		iTween.RotateAdd(bigGear.gameObject, new Hash() { {"amount", new Vector3(0, 0, 90)} });
	}

	public virtual void ToggleGears()
	{
		// gearsVisible starts true (set in the constructor), so the first toggle moves the group
		// 30 left, the next one 30 right, and so on.
		if (gearsVisible)
		{
			iTween.MoveBy(gears.gameObject, new Hash() { {"amount", new Vector3(-30, 0, 0)} });
			gearsVisible = false;
			return;
		}
		iTween.MoveBy(gears.gameObject, new Hash() { {"amount", new Vector3(30, 0, 0)} });
		gearsVisible = true;
	}

	public SpinButton()
	{
		gearsVisible = true;
	}
}
