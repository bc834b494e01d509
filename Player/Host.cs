/*
 * Starts a headless player from command-line options, then runs typed commands against it and
 * prints every answer through Debug.Output. Start applies the options over fixed defaults, loads
 * the prefs, registers the scenes and steps MainMenu's first frame, so it must run before Execute.
 * Each command advances time itself, by one Engine.Step or an Engine.Run of some seconds, so the
 * game's reactions are visible when it returns. prefsFile ties Quit's save to the file Start
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Vectrosity;

namespace PlayerHost
{
	/// Options, start and the typed commands (click, hold, key, wait, show, gizmos, quit).
	public static class Host
	{
		static string prefsFile = "PlayerPrefs.txt";

		public static void Start(params string[] args)
		{
			Engine.Reset();
			// The defaults come before the option loop so that --offline and --screen can override
			// them.
			iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
			Screen.width = 1024; Screen.height = 768;
			for (int i = 0; i < args.Length; i++)
			{
				// Unknown words are skipped silently. An option takes its value with ++i, so a
				// missing value or a non-number throws.
				switch (args[i])
				{
					case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
					case "--prefs": prefsFile = args[++i]; break;
					case "--screen": var size = args[++i].Split('x'); Screen.width = int.Parse(size[0]); Screen.height = int.Parse(size[1]); break;
					case "--offline": iPhoneSettings.internetReachability = iPhoneNetworkReachability.NotReachable; break;
				}
			}
			PlayerPrefs.FilePath = prefsFile;
			PlayerPrefs.LoadFrom(prefsFile);
			Scenes.Register();
			Engine.LoadScene("MainMenu");
			Engine.Step();
		}

		public static void Quit() => PlayerPrefs.SaveTo(prefsFile);

		/// Runs one command; false when the player quits.
		public static bool Execute(string line)
		{
			// Runs of spaces collapse, so a path cannot contain a space. Arg gives "" past the
			// last word.
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			string Arg(int i) => i < words.Length ? words[i] : "";
			bool Seconds(int i, out float seconds)
			{
				// The invariant culture makes "0.5" parse the same under any locale. A bad number
				// prints the usage for hold or wait.
				if (float.TryParse(Arg(i), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return true;
				Say("usage: " + (words[0] == "hold" ? "hold PATH SECONDS" : "wait SECONDS"));
				return false;
			}
			switch (words[0])
			{
				case "click": Press(Arg(1), 0); break;
				case "hold": if (Seconds(2, out var held)) Press(Arg(1), held); break;
				case "key":
					// Key names ignore case, so "escape" gives KeyCode.Escape. The Step lets the
					// game read the press.
					if (Enum.TryParse<KeyCode>(Arg(1), true, out var key)) { Input.Press(key); Engine.Step(); }
					else Say("no such key: " + Arg(1));
					break;
				case "wait": if (Seconds(1, out var waited)) Engine.Run(waited); break;
				case "show": Show(); break;
				case "gizmos":
					Gizmos.Lines.Clear();
					Engine.DrawGizmos();
					foreach (var (from, to, color) in Gizmos.Lines) Say($"gizmo {from} -> {to} {color}");
					break;
				case "quit": return false;
				default: Say("unknown command: " + words[0]); break;
			}
			return true;
		}

		static void Say(string text) => Debug.Output?.Invoke(text);

		/// The live object a name or a path of names ends at; an active one first; "PATH#N" the Nth of those (same-named objects, in scene order).
		public static GameObject Find(string path)
		{
			int at = path.LastIndexOf('#'), nth = 1;
			// "SpinButton#2" gives path SpinButton and nth 2. A failed TryParse leaves nth at 0,
			// so the else restores 1 and keeps the whole path. A '#' at index 0 is never treated
			// as a suffix.
			if (at > 0 && int.TryParse(path.Substring(at + 1), out nth)) path = path.Substring(0, at); else nth = 1;
			// A match is the full path or a suffix after a slash, so "Button" never matches
			// "SpinButton". OrderBy is stable, so ties keep scene order.
			return Objects().Where(g => Engine.PathOf(g) == path || Engine.PathOf(g).EndsWith("/" + path))
				.OrderBy(g => g.activeInHierarchy ? 0 : 1).ThenBy(g => g.collider && g.collider.enabled ? 0 : 1).Skip(nth - 1).FirstOrDefault();
		}

		/// Every scene object, in hierarchy order.
		static IEnumerable<GameObject> Objects() => Engine.Roots().SelectMany(r => r.GetComponentsInChildren(typeof(Transform))).Select(t => t.gameObject);

		static void Press(string path, float seconds)
		{
			var go = Find(path);
			if (go == null) { Say("no such object: " + path); return; }
			if (!go.activeInHierarchy || !(go.collider && go.collider.enabled)) { Say(path + " is disabled"); return; }
			var item = go.GetComponent<tk2dUIItem>();
			item?.Press();
			if (seconds > 0) Engine.Run(seconds); else Engine.Step();
			item?.Release();
			// The click may have destroyed or disabled the object, so OnMouseUpAsButton is sent
			// only to one still live and enabled.
			if (go && go.activeInHierarchy && go.collider && go.collider.enabled) go.SendMessage("OnMouseUpAsButton");
			Engine.Step();
		}

		static void Show()
		{
			foreach (var g in Objects().Where(g => g.activeInHierarchy))
			{
				var text = g.GetComponent<tk2dTextMesh>();
				if (text) Say($"text {Engine.PathOf(g)}: {text.text?.Replace("\n", "\\n")}");
				var sprite = g.GetComponent<tk2dBaseSprite>();
				if (sprite) Say($"sprite {Engine.PathOf(g)}: {sprite.spriteName}");
			}
			foreach (var l in VectorLine.Lines.ToList()) Say($"line {l.name}: {l.points3.Length} points");
		}
	}
}
