using UnityEngine;

namespace PlayerHost
{
	/// The build settings: scene 0 is the main menu, then the five levels.
	public static class Scenes
	{
		public static void Register()
		{
			Engine.AddScene("MainMenu", MainMenuScene.Build);
			for (int i = 1; i <= 5; i++) Engine.AddScene("Level" + i, LevelScene.Builder(i));
		}
	}
}
