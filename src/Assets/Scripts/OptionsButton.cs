/*
 * Reflects a saved on/off preference on a button. On Start, if prefsString is stored, the button
 * shows spriteOn or spriteOff according to the saved bool. When the saved value is true, the
 * object is destroyed if autoDestroy is set and DisableButton runs if autoDisable is set.
 */
using UnityEngine;

[System.Serializable]
public partial class OptionsButton : MonoBehaviour
{
	public string prefsString;

	public string spriteOn;
	public string spriteOff;

	public bool autoDisable;
	public bool autoDestroy;

	public OptionsButton()
	{
		// These defaults make an unconfigured button a sound toggle.
		this.prefsString= "Sound";

		this.spriteOn= "Sound On";
		this.spriteOff= "Sound Off";
	}

	public void Start()
	{
		if (PlayerPrefs.HasKey(prefsString))
		{
			if (PlayerPrefsX.GetBool(prefsString))
			{
				// The button's own tk2dSprite is preferred; if it has none, the first sprite among
				// its children is used.
				if (!(tk2dSprite)GetComponent(typeof(tk2dSprite)))
				{
					((tk2dSprite)GetComponentInChildren(typeof(tk2dSprite))).SetSprite(spriteOn);
				}
				else
				{
					((tk2dSprite)GetComponent(typeof(tk2dSprite))).SetSprite(spriteOn);
				}
				
				// Destruction happens only when the stored value is true.
				if (autoDestroy)
				{		
					Destroy(gameObject );
				}
			}
			else
			{
				if (!(tk2dSprite)GetComponent(typeof(tk2dSprite)))
				{
					((tk2dSprite)GetComponentInChildren(typeof(tk2dSprite))).SetSprite(spriteOff);
				}
				else
				{
					((tk2dSprite)GetComponent(typeof(tk2dSprite))).SetSprite(spriteOff);
				}
			}
		}

		if (autoDisable)
		{
			if (PlayerPrefs.HasKey(prefsString) && PlayerPrefsX.GetBool(prefsString) == true)
			{
				DisableButton();
			}
		}
	}
}
