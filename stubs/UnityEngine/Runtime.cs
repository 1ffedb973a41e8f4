// Stand-in for the Unity engine's static services: Time, Input, Application, Screen, Debug, PlayerPrefs,
// Resources, the attributes and enums the code names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Reset() { timeScale = 1f; deltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; }

		internal static void Advance(float frameTime)
		{
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			// realtimeSinceStartup adds the host's frame times and ignores timeScale, instead of
			// reading a wall clock as Unity does.
			realtimeSinceStartup += frameTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
		public int fingerId;
	}

	public enum KeyCode { None, Escape, P, UpArrow, DownArrow, LeftArrow, RightArrow }

	// The host sets what is pressed and touched for the coming frame.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly bool[] mouseHeld = new bool[3];
		public static readonly bool[] mouseDown = new bool[3];
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key) || keysDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button] || mouseDown[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static void ClearFrame()
		{
			keysHeld.Clear(); keysDown.Clear(); touches.Clear();
			Array.Clear(mouseHeld, 0, 3); Array.Clear(mouseDown, 0, 3);
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
		/// <summary>
		/// OpenURL only logs the address here, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes here, where Unity reports the real screen or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static readonly List<string> errors = new List<string>();
		public static Action<string> output = Console.WriteLine;
		/// <summary>
		/// This is always true here, where Unity gives false in a non-development player.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { output("Warning: " + message); }
		public static void LogError(object message) { errors.Add(message + ""); output("Error: " + message); }
	}

	// Kept in memory; Save writes them to the file the host names, which the next start reads back.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		// The file holds one JSON object; each value is its type's letter (i, f, s), a colon and the value.
		public static void Open(string path)
		{
			file = path;
			values = new Dictionary<string, object>();
			if (path == null || !File.Exists(path)) return;
			foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
			{
				string text = entry.Value.Substring(2);
				values[entry.Key] = entry.Value[0] == 'i' ? int.Parse(text, Invariant) : entry.Value[0] == 'f' ? float.Parse(text, Invariant) : (object)text;
			}
		}

		static readonly System.Globalization.CultureInfo Invariant = System.Globalization.CultureInfo.InvariantCulture;

		public static void Save()
		{
			if (file == null) return;
			var text = values.ToDictionary(v => v.Key, v => (v.Value is int ? "i:" : v.Value is float ? "f:" : "s:") + Convert.ToString(v.Value, Invariant));
			File.WriteAllText(file, JsonSerializer.Serialize(text));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Load(path); }
		public static Object[] LoadAll(string path) { return Engine.LoadAll(path); }
		/// <summary>
		/// UnloadUnusedAssets does nothing and returns nothing here, unlike Unity, which unloads
		/// unreferenced assets and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }
}

namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.SocialPlatforms.Impl { }
