/*
 * Destroys its GameObject on Start unless MainMenu.ParticlesEnabled is true.
 */
using UnityEngine;

[System.Serializable]
public class ParticlesMode : MonoBehaviour
{
	public void Start()
	{
		if (MainMenu.ParticlesEnabled != true)
		{
			Destroy(gameObject);
		}
	}
}
