// Stand-in for the Unity engine's static services: time, random, logging, prefs, input, screen, application, gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public static class Time
	{
		public const float Step = 0.02f;
		/// <summary>
		/// Each frame lasts exactly 0.02 s, so after 50 Steps time is 1.0, whereas in Unity frame
		/// length varies.
		/// </summary>
		public static float deltaTime => Step;
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; time = frameCount * Step; }
		internal static void Reset() { frameCount = 0; time = 0; }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) => generator = new System.Random(seed);
		public static int Range(int min, int max) => min >= max ? min : generator.Next(min, max);
		/// <summary>
		/// NextDouble stays below 1, so max is never returned, whereas Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
		public static float value => (float)generator.NextDouble();
	}

	public static class Debug
	{
		/// Every line the stand-ins printed, "kind: text".
		public static readonly List<string> Lines = new List<string>();
		public static Action<string> Output = Console.WriteLine;
		public static void Write(string kind, string text)
		{
			var line = kind + ": " + text;
			Lines.Add(line);
			Output?.Invoke(line);
		}
		public static void Log(object message) => Write("log", message?.ToString() ?? "Null");
		public static void LogError(object message) => Write("error", message?.ToString());
		public static void LogException(Exception e) => Write("exception", e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at System.")));
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		/// The file Save() writes, set by the host.
		public static string FilePath;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Values live only in memory until Save or SaveTo writes them, and Save does nothing when
		/// FilePath is null, whereas Unity writes to the platform's store.
		/// </summary>
		public static void Save() { if (FilePath != null) SaveTo(FilePath); }

		/// Reads lines "int|float|string KEY VALUE".
		public static void LoadFrom(string path)
		{
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var parts = line.Split(' ', 3);
				if (parts.Length < 3) continue;
				if (parts[0] == "int") values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[0] == "float") values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				else values[parts[1]] = parts[2];
			}
		}
		public static void SaveTo(string path) => File.WriteAllLines(path, values.OrderBy(p => p.Key).Select(p =>
			(p.Value is int ? "int" : p.Value is float ? "float" : "string") + " " + p.Key + " " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>();
		/// Host: the key goes down and up during the next frame.
		public static void Press(KeyCode key) => pending.Add(key);
		internal static void BeginFrame() { pressed = pending; pending = new HashSet<KeyCode>(); }
		internal static void Reset() { pressed.Clear(); pending.Clear(); }
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetKeyUp(KeyCode key) => pressed.Contains(key);
	}

	public static class SleepTimeout { public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.RequestScene(name);
		public static void LoadLevel(int index) => Engine.RequestScene(index);
		public static void OpenURL(string url) => Debug.Write("url", url);
		public static void Quit() => Debug.Write("quit", "the application would quit here");
	}

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }
	public static class iPhoneSettings
	{
		/// A host setting: the Player's --offline makes it NotReachable.
		public static iPhoneNetworkReachability internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
	}

	public static class SystemInfo
	{
		public static string operatingSystem => "Stand-in OS";
		public static string deviceModel => "Stand-in device";
	}

	public class WWW
	{
		public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// Lines drawn since the host last cleared them: from, to, colour.
		public static readonly List<(Vector3 from, Vector3 to, Color color)> Lines = new List<(Vector3, Vector3, Color)>();
		public static void DrawLine(Vector3 from, Vector3 to) => Lines.Add((from, to, color));
	}
}
