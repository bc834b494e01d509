// The Player: does the Unity player's part for the game in src/ - builds the scenes, runs the frame loop, reads typed input.
// dotnet run --project Player -- [--seed N] [--prefs FILE] [--screen WxH] [--offline]
namespace PlayerHost
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Host.Start(args);
			string line;
			while ((line = System.Console.ReadLine()) != null && Host.Execute(line)) { }
			Host.Quit();
		}
	}
}
