// Stand-in for the Unity engine (not the engine itself): the driver that the host calls to run
// frames of 0.02 s, register scenes and prefab builders, feed input and report contacts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		internal static double time;
		internal static int frames;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invoke> invokes = new List<Invoke>();
		internal static List<string> sceneNames = new List<string>();
		internal static int activeScene;
		internal static List<KeyValuePair<int, AsyncOperation>> pendingLoads = new List<KeyValuePair<int, AsyncOperation>>();
		static List<Action> sceneBuilders = new List<Action>();
		static List<Action> nextFrame = new List<Action>();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
		}

		/// <summary>Every live object, in the order of creation.</summary>
		public static GameObject[] Objects
		{
			get { return objects.ToArray(); }
		}

		/// <summary>Forgets every object, scene, prefab, pref and input, as a new start would.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			pendingLoads.Clear();
			nextFrame.Clear();
			Resources.prefabs.Clear();
			PlayerPrefs.values.Clear();
			Input.held.Clear();
			Input.keys.Clear();
			Input.keysDown.Clear();
			time = frames = activeScene = 0;
		}

		public static void RegisterScene(string name, Action builder)
		{
			sceneNames.Add(name);
			sceneBuilders.Add(builder);
		}

		public static void RegisterPrefab(string path, Func<GameObject> builder)
		{
			Resources.prefabs.Add(new GameObject(path, builder));
		}

		/// <summary>Loads the first scene: no OnLevelWasLoaded, as in the engine.</summary>
		public static void LoadFirstScene()
		{
			Load(0, false);
		}

		/// <summary>Runs the action at the start of the next frame.</summary>
		public static void Later(Action action)
		{
			nextFrame.Add(action);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
				Frame();
		}

		public static void Frame()
		{
			frames++;
			time = frames * (double)FrameTime;
			// A scene load asked for in one frame happens whole at the start of the next,
			// OnLevelWasLoaded included; in Unity an async load can span several frames.
			foreach (KeyValuePair<int, AsyncOperation> load in pendingLoads.ToArray())
			{
				pendingLoads.Remove(load);
				Load(load.Key, true);
				load.Value.isDone = true;
			}
			foreach (Action action in nextFrame.ToArray())
			{
				nextFrame.Remove(action);
				action();
			}
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.started && Runs(b))
				{
					b.started = true;
					Send(b, "Start", null);
				}
			}
			// FixedUpdate is sent exactly once a frame, just before Update; Unity calls it on its
			// own fixed step, which may give none or several calls in a frame. LateUpdate is never
			// sent here.
			foreach (string message in new string[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.started && Runs(b))
						Send(b, message, null);
			foreach (Coroutine c in coroutines.ToArray())
				if (Alive(c) && !c.endOfFrame && c.Ready && c.steppedFrame < frames)
					c.Step();
			foreach (Invoke invoke in invokes.ToArray())
			{
				while (!invoke.owner.destroyed && time + 1e-6 >= invoke.next)
				{
					invoke.next += invoke.rate;
					Send(invoke.owner, invoke.method, null);
				}
			}
			invokes.RemoveAll(delegate (Invoke invoke) { return invoke.owner.destroyed; });
			foreach (Coroutine c in coroutines.ToArray())
				if (Alive(c) && c.endOfFrame)
					c.Step();
			coroutines.RemoveAll(delegate (Coroutine c) { return !Alive(c); });
			FlushDestroys();
			Input.held.RemoveAll(delegate (Touch touch) { return touch.phase == TouchPhase.Ended; });
			for (int i = 0; i < Input.held.Count; i++)
				Input.held[i] = Pressed(Input.held[i].position, TouchPhase.Stationary);
			Input.keysDown.Clear();
		}

		public static void Touch(float x, float y)
		{
			Input.held.Clear();
			Input.held.Add(Pressed(new Vector2(x, y), TouchPhase.Began));
		}

		public static void Release()
		{
			for (int i = 0; i < Input.held.Count; i++)
				Input.held[i] = Pressed(Input.held[i].position, TouchPhase.Ended);
		}

		static Touch Pressed(Vector2 position, TouchPhase phase)
		{
			Touch touch = new Touch();
			touch.position = position;
			touch.phase = phase;
			return touch;
		}

		public static void KeyDown(KeyCode key)
		{
			Input.keys.Add(key);
			Input.keysDown.Add(key);
		}

		public static void KeyUp(KeyCode key)
		{
			Input.keys.Remove(key);
		}

		/// <summary>A and B collide; each gets a contact whose normal points from the other to it.</summary>
		public static void Collide(GameObject a, GameObject b)
		{
			// Only OnCollisionEnter2D is sent, since no physics runs; OnCollisionStay2D and
			// OnCollisionExit2D, which Unity sends as contact goes on and ends, never come.
			Vector3 normal = (a.transform.position - b.transform.position).normalized;
			Deliver(b, "OnCollisionEnter2D", Contact(a, -normal));
			Deliver(a, "OnCollisionEnter2D", Contact(b, normal));
			FlushDestroys();
		}

		/// <summary>A enters the trigger B.</summary>
		public static void Enter(GameObject a, GameObject b)
		{
			Deliver(a, "OnTriggerEnter2D", ColliderOf(b));
			Deliver(b, "OnTriggerEnter2D", ColliderOf(a));
			FlushDestroys();
		}

		/// <summary>Carries out the destroys asked for so far, as the end of a frame does.</summary>
		public static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			behaviours.RemoveAll(delegate (MonoBehaviour b) { return b.destroyed; });
		}

		static Collision2D Contact(GameObject other, Vector3 normal)
		{
			Collision2D collision = new Collision2D();
			collision.gameObject = other;
			collision.contacts = new ContactPoint2D[1];
			collision.contacts[0].normal = normal;
			return collision;
		}

		static Collider2D ColliderOf(GameObject go)
		{
			Collider2D collider = go.GetComponent<Collider2D>();
			if (collider == null)
			{
				collider = new Collider2D();
				collider.owner = go;
			}
			return collider;
		}

		static void Deliver(GameObject go, string message, object argument)
		{
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				Send(b, message, argument);
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static bool Alive(Coroutine c)
		{
			return !c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy;
		}

		static void Load(int index, bool sendLoaded)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept)
					DestroyNow(go);
			behaviours.RemoveAll(delegate (MonoBehaviour b) { return b.destroyed; });
			activeScene = index;
			sceneBuilders[index]();
			if (sendLoaded)
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (Runs(b))
						Send(b, "OnLevelWasLoaded", index);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake", null);
			}
			if (Runs(b))
				Send(b, "OnEnable", null);
		}

		internal static void Activate(GameObject go, bool on)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (on)
					Wake(c);
				else if (b != null && b.awoken && b.enabled)
					Send(b, "OnDisable", null);
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					Activate(child.gameObject, on);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy)
					Activate(go, false);
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken)
						Send(b, "OnDestroy", null);
					c.destroyed = true;
				}
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			Component component = (Component)o;
			MonoBehaviour behaviour = component as MonoBehaviour;
			// A destroyed component gets OnDisable but never OnDestroy here, while Unity also
			// sends OnDestroy to a destroyed script that has awoken.
			if (behaviour != null && Runs(behaviour))
				Send(behaviour, "OnDisable", null);
			component.destroyed = true;
			component.gameObject.components.Remove(component);
		}

		/// <summary>
		/// Sends a message: the most derived method of that name, private ones included; it may omit
		/// its parameter.
		/// </summary>
		internal static void Send(MonoBehaviour b, string message, object argument)
		{
			string key = b.GetType().FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method))
			{
				for (Type type = b.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
					method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[key] = method;
			}
			if (method != null)
				Safely(b, delegate { method.Invoke(b, method.GetParameters().Length == 0 ? null : new object[] { argument }); });
		}

		/// <summary>Runs a script's code; an exception is logged, as the engine does, and the frame goes on.</summary>
		internal static bool Safely(MonoBehaviour b, Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				Exception cause = e is TargetInvocationException ? e.InnerException : e;
				Debug.LogError(cause.GetType().Name + " in " + b.GetType().Name + ": " + cause.Message + "\n" + cause.StackTrace);
				return false;
			}
		}
	}
}
