// Stand-in for the Unity engine (not Unity itself): time, input, the application, the screen, logging,
// resources and player preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Each frame moves time on by exactly this step times timeScale, so deltaTime is fixed
		/// rather than measured as in Unity. Here fixedDeltaTime is a constant, not a settable
		/// property.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }

		internal static void Advance() { time += deltaTime; }
		internal static void Reset() { timeScale = 1f; time = 0f; }
	}

	public enum KeyCode { None = 0, Escape = 27, C = 99, R = 114, X = 120, Z = 122 }

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		static bool mouse, wasMouse, nextMouse;
		internal static Vector3 nextMousePosition;
		internal static int nextTouchCount;

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get; private set; }
		public static bool anyKey { get { return held.Count > 0 || mouse; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !wasHeld.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && wasHeld.Contains(key); }
		/// <summary>
		/// Only button 0 is modelled, so other buttons always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !wasMouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && wasMouse; }

		internal static void SetKey(KeyCode key, bool isHeld) { if (isHeld) next.Add(key); else next.Remove(key); }
		internal static void SetMouse(bool isHeld) { nextMouse = isHeld; }

		internal static void NextFrame()
		{
			wasHeld = held;
			held = new HashSet<KeyCode>(next);
			wasMouse = mouse;
			mouse = nextMouse;
			mousePosition = nextMousePosition;
			touchCount = nextTouchCount;
		}

		internal static void Reset()
		{
			held.Clear(); wasHeld.Clear(); next.Clear();
			mouse = wasMouse = nextMouse = false;
			nextMousePosition = Vector3.zero;
			nextTouchCount = 0;
			NextFrame();
			multiTouchEnabled = false;
		}
	}

	public enum SystemLanguage { English, Japanese, Russian, Ukrainian, Chinese, Korean, French, German, Spanish, Unknown }

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; }
		public static string loadedLevelName { get { return Host.levelName; } }
		public static int loadedLevel { get { return Host.levelIndex; } }

		// The load happens at the end of the current frame.
		public static void LoadLevel(string name) { Host.RequestLoad(name); }

		/// <summary>
		/// Prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Both stay 0 until SetResolution is called, while Unity reports the real screen size.
		/// </summary>
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Folder of the project's resources: src/Resources, copied beside the game's assembly.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type type)
		{
			// Only TextAsset loads here, and any other type gives null.
			if (type != typeof(TextAsset)) return null;
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	/// <summary>Values kept in one file, PlayerPrefs.txt, in a folder the host sets, so that a second start sees them.</summary>
	public static class PlayerPrefs
	{
		public static string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs");
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath { get { return Path.Combine(Folder, "PlayerPrefs.txt"); } }

		internal static void Reload()
		{
			values = File.Exists(FilePath)
				? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v;
			return values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static void Save()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
