// Stand-in for the Unity engine: the frame loop, scenes, assets, Time, Input, Screen, Application, Resources, Debug and the Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// What only the host calls: scenes, assets, frames, mouse, keys and what was drawn.
	public static class Host
	{
		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		// make runs at once; the GameObjects it creates are prefabs, outside every scene.
		public static void RegisterAsset(string path, Func<Object> make)
		{
			Engine.assetMode = true;
			try
			{
				Engine.assets[path] = make();
			}
			finally
			{
				Engine.assetMode = false;
			}
			Engine.assetPaths.Remove(path);
			Engine.assetPaths.Add(path);
		}

		public static void LoadScene(string name)
		{
			Engine.Load(name);
		}

		public static void Step()
		{
			Engine.Step();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames; i++)
			{
				Engine.Step();
			}
		}

		public static Vector2 MousePosition { get; set; }
		public static bool MouseHeld { get; set; }

		public static void Type(string text)
		{
			Engine.typing = text;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static string PrefsPath
		{
			get { return PlayerPrefs.path; }
			set { PlayerPrefs.Open(value); }
		}

		public static IList<string> Labels { get { return Engine.labels; } }

		public static IEnumerable<GameObject> SceneObjects { get { return Engine.objects.FindAll(go => !go.destroyed); } }

		public static void Reset()
		{
			Engine.Reset();
		}
	}

	internal static class Engine
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal MethodInfo method;
			internal float due;
		}

		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator routine;
			internal Coroutine handle;
			internal Coroutine waitFor;
			internal float until;
			internal int frame;
		}

		/// <summary>
		/// These are the only messages sent; unlike Unity, no OnEnable, OnDisable, FixedUpdate or
		/// other callback is ever called here.
		/// </summary>
		private enum Message { Awake, Start, Update, LateUpdate, OnGUI, OnDestroy, OnTriggerEnter, OnCollisionEnter }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> assetObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Behaviour> players = new List<Behaviour>();
		internal static List<Rigidbody> bodies = new List<Rigidbody>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<string> labels = new List<string>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static List<string> assetPaths = new List<string>();
		internal static bool assetMode;
		internal static bool building;
		internal static string pendingLevel;
		internal static string typing;
		internal static string typed;
		private static bool held;
		private static Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();

		// A new component on go, registered for the frame loop; Awake is left to the caller.
		internal static Component Create(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				throw new ArgumentException("Cannot add a component of type " + type.Name);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (!go.isAsset)
			{
				if (c is MonoBehaviour)
				{
					behaviours.Add((MonoBehaviour)c);
				}
				else if (c is Collider)
				{
					colliders.Add((Collider)c);
				}
				else if (c is Animation || c is AudioSource)
				{
					players.Add((Behaviour)c);
				}
				else if (c is Rigidbody)
				{
					bodies.Add((Rigidbody)c);
				}
			}
			return c;
		}

		// Awake for the behaviours of an active object (and its children) that have not had it yet;
		// deferred while a scene is being built.
		internal static void Wake(GameObject go, bool children)
		{
			if (building || go.isAsset || go.destroyed || !go.activeInHierarchy)
			{
				return;
			}
			for (int i = 0; i < go.components.Count; i++)
			{
				MonoBehaviour b = go.components[i] as MonoBehaviour;
				if (b != null && !b.awoken)
				{
					b.awoken = true;
					Send(b, Message.Awake, null);
				}
			}
			if (children)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					Wake(child.gameObject, true);
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameters)
					{
						return m;
					}
				}
			}
			return null;
		}

		private static void Send(MonoBehaviour b, Message message, object argument)
		{
			MethodInfo[] methods;
			Type type = b.GetType();
			if (!messageCache.TryGetValue(type, out methods))
			{
				methods = new MethodInfo[8];
				for (int i = 0; i < methods.Length; i++)
				{
					// The trigger and collision messages are found only when declared with one
					// parameter; Unity also calls an OnCollisionEnter declared with none.
					methods[i] = FindMethod(type, ((Message)i).ToString(), i >= (int)Message.OnTriggerEnter ? 1 : 0);
				}
				messageCache[type] = methods;
			}
			MethodInfo method = methods[(int)message];
			if (method != null)
			{
				Call(b, method, argument == null ? null : new object[] { argument });
			}
		}

		// As in Unity, an exception in a script is reported and the frame goes on.
		private static void Call(MonoBehaviour b, MethodInfo method, object[] arguments)
		{
			try
			{
				IEnumerator routine = method.Invoke(b, arguments) as IEnumerator;
				if (routine != null)
				{
					b.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void SendTriggerEnter(GameObject go, Collider other)
		{
			SendToAll(go, Message.OnTriggerEnter, other);
		}

		internal static void SendCollisionEnter(GameObject go, GameObject other)
		{
			SendToAll(go, Message.OnCollisionEnter, new Collision { gameObject = other });
		}

		private static void SendToAll(GameObject go, Message message, object argument)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					Send((MonoBehaviour)c, message, argument);
				}
			}
		}

		private static bool Ready(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Step()
		{
			Time.frameCount++;
			// Each frame lasts exactly 1/60 s whatever the clock says, unlike Unity's measured
			// frame times; Host.Run(1f) is thus 60 frames.
			Time.unscaledDeltaTime = 1f / 60f;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = Host.MouseHeld && !held;
			Input.up = !Host.MouseHeld && held;
			held = Host.MouseHeld;
			typed = typing;
			typing = null;

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.started && Ready(b))
				{
					b.started = true;
					Send(b, Message.Start, null);
				}
			}
			// Bodies move once per frame by the scaled frame time, where Unity steps its physics
			// in fixed steps of fixedDeltaTime, zero or more per frame.
			foreach (Rigidbody body in bodies.ToArray())
			{
				if (!body.destroyed && body.gameObject.activeInHierarchy)
				{
					body.Advance(Time.deltaTime);
				}
			}
			Broadcast(Message.Update);
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (invocation.due <= Time.time)
				{
					invokes.Remove(invocation);
					if (!invocation.owner.destroyed)
					{
						Call(invocation.owner, invocation.method, null);
					}
				}
			}
			foreach (Routine r in routines.ToArray())
			{
				bool waiting = r.waitFor != null ? !r.waitFor.done : Time.time < r.until;
				if (r.frame < Time.frameCount && !waiting && routines.Contains(r) && !r.owner.destroyed)
				{
					Resume(r);
					if (r.handle.done)
					{
						routines.Remove(r);
					}
				}
			}
			foreach (Behaviour player in players.ToArray())
			{
				if (!player.destroyed && player.enabled && player.gameObject.activeInHierarchy)
				{
					if (player is Animation)
					{
						((Animation)player).Advance(Time.deltaTime);
					}
					else
					{
						((AudioSource)player).Advance(Time.unscaledDeltaTime);
					}
				}
			}
			Broadcast(Message.LateUpdate);
			labels.Clear();
			// OnGUI gets one call a frame with one event, a Repaint or, when the host typed text,
			// a KeyDown carrying a newline; Unity instead calls it several times a frame, for a
			// Layout pass, each input event and a Repaint.
			Event.current = typed == null ? new Event { type = EventType.Repaint } : new Event { type = EventType.KeyDown, keyCode = KeyCode.None, character = '\n' };
			Broadcast(Message.OnGUI);
			Event.current = null;
			EndFrame();
		}

		private static void Broadcast(Message message)
		{
			int count = behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started && Ready(b))
				{
					Send(b, message, null);
				}
			}
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		internal static void Resume(Routine r)
		{
			r.frame = Time.frameCount;
			r.waitFor = null;
			r.until = 0f;
			bool more;
			try
			{
				more = r.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				more = false;
			}
			if (!more)
			{
				r.handle.done = true;
				return;
			}
			object yielded = r.routine.Current;
			if (yielded is WaitForSeconds)
			{
				r.until = Time.time + ((WaitForSeconds)yielded).seconds;
			}
			else if (yielded is Coroutine)
			{
				r.waitFor = (Coroutine)yielded;
			}
			else if (yielded is IEnumerator)
			{
				r.waitFor = r.owner.StartCoroutine((IEnumerator)yielded);
			}
		}

		private static void EndFrame()
		{
			Object[] list = doomed.ToArray();
			doomed.Clear();
			foreach (Object o in list)
			{
				DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			Purge();
			PlayerPrefs.Flush();
		}

		private static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				Kill(go);
				Transform parent = go.transform.parentTransform;
				if (parent != null)
				{
					parent.children.Remove(go.transform);
				}
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying a Transform is not allowed; destroy its GameObject.");
			}
			else if (c != null)
			{
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
				{
					Send((MonoBehaviour)c, Message.OnDestroy, null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				o.destroyed = true;
			}
		}

		// Destroys an object and everything below it, with OnDestroy.
		private static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken && !b.destroyed)
				{
					Send(b, Message.OnDestroy, null);
				}
			}
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Kill(child.gameObject);
			}
		}

		private static void Purge()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			players.RemoveAll(p => p.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
		}

		// Destroys the scene (all but the objects kept by DontDestroyOnLoad), builds the new one,
		// then runs Awake for every active object in creation order.
		internal static void Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentTransform == null && !go.keep)
				{
					Kill(go);
				}
			}
			Purge();
			Application.loadedLevelName = name;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			for (int i = 0; i < objects.Count; i++)
			{
				Wake(objects[i], false);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				Drop(go);
			}
			foreach (GameObject go in assetObjects)
			{
				Drop(go);
			}
			objects.Clear();
			assetObjects.Clear();
			behaviours.Clear();
			colliders.Clear();
			players.Clear();
			bodies.Clear();
			invokes.Clear();
			routines.Clear();
			doomed.Clear();
			labels.Clear();
			scenes.Clear();
			assets.Clear();
			assetPaths.Clear();
			assetMode = false;
			building = false;
			pendingLevel = null;
			typing = null;
			typed = null;
			held = false;
			Host.MousePosition = new Vector2(0f, 0f);
			Host.MouseHeld = false;
			Input.down = false;
			Input.up = false;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Screen.width = 1280;
			Screen.height = 720;
			Application.loadedLevelName = "";
			PlayerPrefs.Open(null);
		}

		private static void Drop(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and read-only here, while Unity lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	// The mouse as the host feeds it; button 0 only.
	public static class Input
	{
		internal static bool down;
		internal static bool up;

		public static bool multiTouchEnabled { get; set; }

		public static Vector3 mousePosition
		{
			get { return new Vector3(Host.MousePosition.x, Host.MousePosition.y, 0f); }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && Host.MouseHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// 1280 by 720 unless the host sets them, not the real display's size as in Unity.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public sealed class AsyncOperation
	{
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		public static bool isEditor { get { return false; } }

		/// <summary>
		/// Only the desktop player of the OS the host runs on, never IPhonePlayer or Android; Unity
		/// reports the platform the build runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : (OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer); }
		}

		// Loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		/// <summary>
		/// Loads at the end of this frame like LoadLevel and returns an empty object; Unity loads
		/// in the background over several frames and reports isDone and progress through the
		/// AsyncOperation.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			// Only writes the address to standard output, where Unity opens it in the system's
			// browser.
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			Engine.assets.TryGetValue(path, out asset);
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		// The assets registered directly in the folder, in registration order.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.TrimEnd('/') + "/";
			List<T> found = new List<T>();
			foreach (string assetPath in Engine.assetPaths)
			{
				T asset = Engine.assets[assetPath] as T;
				if (asset != null && assetPath.StartsWith(folder, StringComparison.Ordinal) && assetPath.IndexOf('/', folder.Length) < 0)
				{
					found.Add(asset);
				}
			}
			return found.ToArray();
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Every level goes to standard output, told apart only by a prefix; Unity logs to its
		/// console with a severity and a stack trace.
		/// </summary>
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
