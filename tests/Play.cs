using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// Starts the Player as a test: fresh prefs (or the given "int|float|string KEY VALUE" lines), a fixed seed, typed commands.
static class Play
{
	/// <summary>
	/// Seed 7 unless a test picks another.
	/// </summary>
	public static void Start(params string[] prefs) => StartWith(new[] { "--seed", "7" }, prefs);

	public static void StartWith(string[] options, params string[] prefs)
	{
		// The same file is overwritten on every start, so only the given lines are in the prefs.
		var file = Path.Combine(Path.GetTempPath(), "slots-test-prefs.txt");
		File.WriteAllLines(file, prefs);
		// Drops any output hook a test set, so it does not reach the next start.
		Debug.Output = null;
		PlayerHost.Host.Start(options.Concat(new[] { "--prefs", file }).ToArray());
	}

	public static void Do(params string[] commands) { foreach (var c in commands) PlayerHost.Host.Execute(c); }

	public static GameObject Find(string path) => PlayerHost.Host.Find(path);
	public static string Text(string path) => Find(path).GetComponent<tk2dTextMesh>().text;
	public static string Sprite(string path) => Find(path).GetComponent<tk2dBaseSprite>().spriteName;
	/// <summary>
	/// Substring match, so a prefix such as "quit: " is enough.
	/// </summary>
	public static bool Printed(string line) => Debug.Lines.Any(l => l.Contains(line));

	/// Every test ends here: no exception was logged.
	public static void NoExceptions() => Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("exception") || l.StartsWith("error"));
}
