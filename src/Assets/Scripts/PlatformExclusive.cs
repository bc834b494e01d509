/*
 * Destroys its GameObject on Awake unless showOnlyFor is Platform.Android.
 */
using UnityEngine;

[System.Serializable]
public class PlatformExclusive : MonoBehaviour
{
	public Platform showOnlyFor;

	public void Awake()
	{
		if (showOnlyFor != Platform.Android)
		{
			Destroy(gameObject);
		}
	}
}
