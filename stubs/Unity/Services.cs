/*
 * Stand-in for the Unity engine's services: Time, Input (set by the host from typed input),
 * Application, PlayerPrefs (kept in a file under persistentDataPath), Resources (a registry the
 * host fills), Screen, TouchScreenKeyboard, Handheld, Debug, Gizmos and SceneManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// deltaTime is unscaledDeltaTime times timeScale, a fixed step rather than Unity's measured
	/// frame time, so 0.02 at a timeScale of 0.5 gives 0.01. PlayerPrefs rereads its tab-separated
	/// file whenever persistentDataPath changes. Resources returns only the assets the host
	/// registered.
	/// </summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float unscaledDeltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public static class Input
	{
		private static HashSet<string> held = new HashSet<string>();
		private static HashSet<string> heldLastFrame = new HashSet<string>();

		public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;

		/// <summary>The host holds or lets go of a key ("KeyCode.X") or a virtual button ("Menu").</summary>
		public static void Hold(string keyOrButton, bool down)
		{
			if (down) held.Add(keyOrButton); else held.Remove(keyOrButton);
		}

		public static void Hold(KeyCode key, bool down) { Hold("KeyCode." + key, down); }

		public static void Release()
		{
			held.Clear();
			heldLastFrame.Clear();
		}

		internal static void EndFrame() { heldLastFrame = new HashSet<string>(held); }

		public static bool GetKey(KeyCode key) { return held.Contains("KeyCode." + key); }
		public static bool GetKeyDown(KeyCode key) { return GetKey(key) && !heldLastFrame.Contains("KeyCode." + key); }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) && !heldLastFrame.Contains(buttonName); }
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool quitRequested;

		/// <summary>
		/// This only logs the link, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>
		/// This only sets quitRequested and logs, whereas Unity's player stops.
		/// </summary>
		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity writes on Save or on quit.
		/// </summary>
		private static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string value;
			return Values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, List<Object>> registry = new Dictionary<string, List<Object>>();

		private static string Normalize(string path) { return path.Trim('/'); }

		/// <summary>The host registers assets under a path, as the project's Resources folders would hold them.</summary>
		public static void Register(string path, params Object[] assets)
		{
			List<Object> list;
			if (!registry.TryGetValue(Normalize(path), out list)) registry[Normalize(path)] = list = new List<Object>();
			list.AddRange(assets);
		}

		private static IEnumerable<T> As<T>(IEnumerable<Object> assets)
		{
			foreach (var asset in assets)
			{
				if (asset is T t) yield return t;
				else if (asset is GameObject go && go.GetComponent<T>() != null) yield return go.GetComponent<T>();
			}
		}

		public static Object Load(string path) { return Load<Object>(path); }

		public static T Load<T>(string path) where T : Object
		{
			List<Object> list;
			return registry.TryGetValue(Normalize(path), out list) ? As<T>(list).FirstOrDefault() : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Normalize(path);
			return As<T>(registry.Where(p => p.Key == folder || p.Key.StartsWith(folder + "/")).SelectMany(p => p.Value)).ToArray();
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class TouchScreenKeyboard
	{
		public static bool hideInput;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		/// <summary>
		/// This only logs the path, whereas Unity plays the movie full screen.
		/// </summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Playing movie: " + path);
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host may point it elsewhere.</summary>
		public static Action<string> output = Console.WriteLine;

		public static void Log(object message) { output("" + message); }
		public static void LogError(object message) { output("ERROR: " + message); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads a scene at the end of the frame, through the builder the host registered in Engine.scenes.</summary>
		public static void LoadScene(string sceneName)
		{
			Engine.LoadScene(sceneName);
		}
	}
}
