// Stand-in for the Unity engine (not the engine itself): time, input, screen, prefs, resources,
// coroutines and scenes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Always one frame of 0.02 s, where Unity gives the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Q, E, W, A, D, Escape, Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static List<Touch> held = new List<Touch>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Touch[] touches { get { return held.ToArray(); } }
		public static int touchCount { get { return held.Count; } }

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size; Unity reports the real window.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			// A key set by SetString is parsed here and throws if it is not a number; Unity's
			// GetInt gives the default for a key of another type.
			return values.ContainsKey(key) ? int.Parse(values[key]) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.ContainsKey(key) ? values[key] : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}
	}

	public static class Resources
	{
		internal static List<GameObject> prefabs = new List<GameObject>();

		public static Object Load(string path)
		{
			foreach (GameObject prefab in prefabs)
				if (prefab.path == path)
					return prefab;
			return null;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			// The type argument is ignored and every prefab whose path starts with the folder is
			// returned; Unity gives only assets of that type.
			return prefabs.FindAll(delegate (GameObject prefab) { return prefab.path.StartsWith(path + "/"); }).ToArray();
		}
	}

	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			Console.WriteLine("Screenshot: " + filename);
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int steppedFrame;
		internal double resumeAt;
		internal object waitingOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready
		{
			get
			{
				Coroutine inner = waitingOn as Coroutine;
				AsyncOperation load = waitingOn as AsyncOperation;
				return Engine.time + 1e-6 >= resumeAt && (inner == null || inner.done) && (load == null || load.isDone);
			}
		}

		internal void Step()
		{
			steppedFrame = Engine.frames;
			if (!Engine.Safely(owner, delegate { done = !routine.MoveNext(); }))
				done = true;
			if (done)
				return;
			object current = routine.Current;
			WaitForSeconds wait = current as WaitForSeconds;
			resumeAt = Engine.time + (wait == null ? 0 : wait.seconds);
			endOfFrame = current is WaitForEndOfFrame;
			waitingOn = current;
		}
	}

	namespace SceneManagement
	{
		public struct Scene
		{
			public string name;
			public int buildIndex;
		}

		public static class SceneManager
		{
			public static AsyncOperation LoadSceneAsync(string sceneName)
			{
				AsyncOperation load = new AsyncOperation();
				// An unknown scene gives an operation already done; Unity logs an error and
				// returns null.
				load.isDone = Engine.sceneNames.IndexOf(sceneName) < 0;
				if (load.isDone)
					Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
				else
					Engine.pendingLoads.Add(new KeyValuePair<int, AsyncOperation>(Engine.sceneNames.IndexOf(sceneName), load));
				return load;
			}

			public static Scene GetActiveScene()
			{
				Scene scene = new Scene();
				scene.buildIndex = Engine.activeScene;
				scene.name = Engine.sceneNames[Engine.activeScene];
				return scene;
			}
		}
	}
}
