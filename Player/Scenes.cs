using UnityEngine;

namespace PlayerHost
{
	/// The build settings: scene 0 is the main menu, then the five levels.
	public static class Scenes
	{
		public static void Register()
		{
			Engine.AddScene("MainMenu", MainMenuScene.Build);
		}
	}
}
