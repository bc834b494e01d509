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
		var go = smallGear.gameObject;
		var val = (Hash)new Hash();
		val.Add((object)"amount", (object)new Vector3((float)0, (float)0, (float)90));
		iTween.RotateAdd(go, (Hashtable)val);
		var go2 = bigGear.gameObject;
		var val2 = (Hash)new Hash();
		val2.Add((object)"amount", (object)new Vector3((float)0, (float)0, (float)-90));
		iTween.RotateAdd(go2, (Hashtable)val2);
		yield return (object)new WaitForSeconds((float)1);
		var go3 = smallGear.gameObject;
		var val3 = (Hash)new Hash();
		val3.Add((object)"amount", (object)new Vector3((float)0, (float)0, (float)-90));
		iTween.RotateAdd(go3, (Hashtable)val3);
		var go4 = bigGear.gameObject;
		var val4 = (Hash)new Hash();
		val4.Add((object)"amount", (object)new Vector3((float)0, (float)0, (float)90));
		iTween.RotateAdd(go4, (Hashtable)val4);
	}

	public virtual void ToggleGears()
	{
		if ((bool)gearsVisible)
		{
			var go = gears.gameObject;
			var val = (Hash)new Hash();
			val.Add((object)"amount", (object)new Vector3((float)-30, (float)0, (float)0));
			iTween.MoveBy(go, (Hashtable)val);
			gearsVisible = (bool)false;
			return;
		}
		var go2 = gears.gameObject;
		var val2 = (Hash)new Hash();
		val2.Add((object)"amount", (object)new Vector3((float)30, (float)0, (float)0));
		iTween.MoveBy(go2, (Hashtable)val2);
		gearsVisible = (bool)true;
	}

	public SpinButton()
	{
		gearsVisible = (bool)true;
	}
}
