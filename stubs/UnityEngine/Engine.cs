// Stand-in for the Unity engine's player loop: scenes, the life cycle of scripts, messages,
// coroutines, Instantiate and Destroy, and the host-side calls that play/ and the tests use to
// register scenes, load one, feed input and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool running;
		internal static string pendingScene;
		internal static AsyncOperation pendingOp;
		// Messages from the device to an object by name, delivered at the end of the frame, before
		// a pending scene load.
		internal static readonly List<Action> deviceMessages = new List<Action>();

		public const float FrameTime = 1f / 60f;
		public static int Frame { get; private set; }
		// Exceptions thrown by scripts: logged and kept, as Unity keeps running after one.
		public static readonly List<Exception> Errors = new List<Exception>();

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		// Ends everything: objects, coroutines, time, input and the quit flag. Scenes stay registered.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) Kill(go);
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			deviceMessages.Clear();
			Errors.Clear();
			pendingScene = null;
			running = false;
			Time.time = 0f;
			Time.timeScale = 1f;
			Frame = 0;
			Input.Clear();
			Physics.Clear();
			Application.quit = false;
			Application.loadedLevelName = string.Empty;
		}

		// Builds a scene (no script runs while it is built), then starts it: Awake and OnEnable.
		public static void Load(string name)
		{
			int index = SceneIndex(name);
			if (index < 0) throw new ArgumentException("No scene named " + name);
			foreach (GameObject go in objects.ToList()) Kill(go);
			objects.RemoveAll(g => g.destroyed);
			coroutines.Clear();
			Physics.Clear();
			running = false;
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			scenes[index].Value();
			running = true;
			foreach (GameObject go in objects.ToList())
				if (!go.isPrefab && go.activeInHierarchy) Wake(go);
		}

		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (Transform t in go.transform.children) Prefab(t.gameObject);
			return go;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		public static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(g => !g.isPrefab && !g.destroyed).ToList();
		}

		static void Wake(GameObject go)
		{
			if (!go.awoken)
			{
				go.awoken = true;
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour) Call(c, "Awake", null);
			}
			foreach (Component c in go.components.ToList())
			{
				c.OnActivated();
				if (c is MonoBehaviour mb && mb.enabled) Call(c, "OnEnable", null);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!running || go.isPrefab) return;
			foreach (GameObject g in Subtree(go))
			{
				if (g != go && !g.activeSelf) continue;
				if (nowActive) Wake(g);
				else
				{
					foreach (Component c in g.components.ToList())
						if (c is MonoBehaviour mb && mb.enabled) Call(c, "OnDisable", null);
					coroutines.RemoveAll(r => r.owner.go == g);
				}
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (running && !c.go.isPrefab && c.go.activeInHierarchy && c is MonoBehaviour)
			{
				Call(c, "Awake", null);
				Call(c, "OnEnable", null);
			}
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList())
				foreach (GameObject g in Subtree(t.gameObject)) yield return g;
		}

		internal static void QueueDestroy(Object o) { if (!ReferenceEquals(o, null)) toDestroy.Add(o); }

		static void Kill(GameObject go)
		{
			if (go.destroyed) return;
			// Scripts here get OnDisable but no OnDestroy; Unity also sends OnDestroy to the
			// scripts it destroys.
			foreach (GameObject g in Subtree(go).ToList())
			{
				if (running && g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						if (c is MonoBehaviour mb && mb.enabled) Call(c, "OnDisable", null);
				coroutines.RemoveAll(r => r.owner.go == g);
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			if (go.transform.parent != null) go.transform.parent = null;
		}

		// Instantiate: a fresh instance of each component with its public fields copied, references
		// into the original hierarchy pointed at the clone, then Awake and OnEnable at once.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			if (running && copy.activeInHierarchy)
				foreach (GameObject g in Subtree(copy).ToList())
					if (g.activeInHierarchy) Wake(g);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.transform.parent = parent;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.go = dst;
				dst.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A script keeps only its public fields; an engine component keeps all it holds.
					if (src is MonoBehaviour && !f.IsPublic) continue;
					// Fields are copied as they stand apart from Unity objects inside the cloned
					// tree and arrays, so a public List is shared by original and clone; Unity
					// copies serialized fields by value, private SerializeField ones too.
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (value is Array arr) return arr.Clone();
			return value;
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[key] = m;
			}
			return m;
		}

		internal static void Call(Component c, string name, object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Report(c.GetType().Name + "." + name, e.InnerException); }
		}

		// A script's exception is logged and kept, and the frame goes on.
		public static void Report(string where, Exception e)
		{
			Errors.Add(e);
			Console.WriteLine("Exception in " + where + ": " + e);
		}

		// Messages by name, private ones too, to every script on the object.
		internal static void Send(GameObject go, string name, object[] args, bool enabledOnly)
		{
			if (go == null) return;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour mb && (!enabledOnly || mb.enabled)) Call(c, name, args);
		}

		// Sends a message to every active object of the scene (focus changes and the like).
		public static void Broadcast(string name, object arg)
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy) Send(go, name, new[] { arg }, false);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == owner); }

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Report("coroutine of " + co.owner.GetType().Name, e);
				more = false;
			}
			if (!more) { co.done = true; return; }
			co.waitFor = co.routine.Current;
			co.frame = Frame;
			if (co.waitFor is WaitForSeconds w) co.until = Time.time + w.seconds;
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case WaitForSeconds _: return Time.time >= co.until - 1e-5f;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				// Any other yielded value, a Coroutine from StartCoroutine included, resumes on
				// the next frame; in Unity a yielded Coroutine holds the caller until it ends.
				default: return Frame > co.frame;
			}
		}

		// One frame: time, Start, physics and its messages, Update, coroutines, then destroys and a
		// pending scene load at the end of the frame.
		public static void Step()
		{
			Frame++;
			// Each frame is a fixed 1/60 s scaled by timeScale, so time advances the same on every
			// run; in Unity deltaTime is the measured length of the frame.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<GameObject> live = SceneObjects().Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject go in live)
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour mb && mb.enabled && !mb.started && go.activeInHierarchy && !go.destroyed)
					{
						mb.started = true;
						Call(mb, "Start", null);
					}
			// Physics is stepped once per frame with the frame's time; Unity steps it at a fixed
			// interval, zero or more times a frame.
			Physics.Step(Time.deltaTime);
			Input.MouseDownMessage();
			foreach (GameObject go in live)
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour mb && mb.enabled && mb.started && go.activeInHierarchy && !go.destroyed)
						Call(mb, "Update", null);
			foreach (Coroutine co in coroutines.ToList())
				if (coroutines.Contains(co) && Ready(co))
				{
					Advance(co);
					if (co.done) coroutines.Remove(co);
				}
			foreach (Action message in deviceMessages.ToList()) message();
			deviceMessages.Clear();
			foreach (Object o in toDestroy.ToList())
			{
				if (o is GameObject g) Kill(g);
				else if (o is Component c) { c.destroyed = true; c.go.components.Remove(c); }
			}
			toDestroy.Clear();
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOp;
				pendingScene = null;
				pendingOp = null;
				Load(name);
				// The scene is built at once at this frame's end and the operation is done then;
				// Unity's asynchronous load runs over later frames.
				if (op != null) op.isDone = true;
			}
		}

		public static void Steps(int frames) { for (int i = 0; i < frames && !Application.quit; i++) Step(); }
		public static void Wait(float seconds) { Steps((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

		// Input as a finger gives it; a touch also drives the mouse.
		public static void Tap(float x, float y)
		{
			Input.Set(TouchPhase.Began, new Vector2(x, y));
			Step();
			Input.Set(TouchPhase.Ended, new Vector2(x, y));
			Step();
		}

		public static void Swipe(float x1, float y1, float x2, float y2)
		{
			Input.Set(TouchPhase.Began, new Vector2(x1, y1));
			Step();
			Input.Set(TouchPhase.Moved, new Vector2(x2, y2));
			Step();
			Input.Set(TouchPhase.Ended, new Vector2(x2, y2));
			Step();
		}

		public static void Key(KeyCode key)
		{
			Input.keyDown = key;
			Step();
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static Touch? touch;
		internal static KeyCode keyDown;
		static Vector3 mouse;

		public static void Set(TouchPhase phase, Vector2 position)
		{
			touch = new Touch { phase = phase, position = position };
			mouse = position;
		}
		internal static void Clear() { touch = null; keyDown = KeyCode.None; }
		internal static void EndFrame() { Clear(); }

		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index) { return touch.Value; }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// The button number is ignored: every button reads the one simulated touch.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return touch.HasValue && touch.Value.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return touch.HasValue && touch.Value.phase == TouchPhase.Ended; }
		public static bool GetMouseButton(int button) { return touch.HasValue && touch.Value.phase != TouchPhase.Ended; }
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }

		// A mouse-down sends OnMouseDown to the collider under the pointer.
		internal static void MouseDownMessage()
		{
			if (!GetMouseButtonDown(0) || Camera.main == null) return;
			Camera cam = Camera.main;
			Vector3 origin = cam.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 0f));
			RaycastHit hit;
			if (Physics.Raycast(origin, cam.transform.forward, out hit, 1000f))
				hit.transform.gameObject.SendMessage("OnMouseDown");
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size; in Unity these are the device screen's pixels.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public enum SystemLanguage { English, Korean }

	public static class Application
	{
		static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-save");
		internal static bool quit;

		/// <summary>
		/// Settable, and under the temp folder; Unity's is read-only and points at the app's own
		/// data folder.
		/// </summary>
		public static string persistentDataPath
		{
			get { System.IO.Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
		/// <summary>
		/// Only two languages exist here, and any culture other than Korean reads as English.
		/// </summary>
		public static SystemLanguage systemLanguage =
			System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int loadedLevel { get; internal set; }
		public static bool isQuit { get { return quit; } }

		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingScene = name;
			Engine.pendingOp = new AsyncOperation();
			return Engine.pendingOp;
		}
		/// <summary>
		/// Only sets the flag that stops Engine.Steps; Unity closes the running player.
		/// </summary>
		public static void Quit() { quit = true; Debug.Log("Application.Quit()"); }
	}

	public static class Debug
	{
		public static readonly List<string> Lines = new List<string>();
		public static bool Print = true;
		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Lines.Add(s);
			if (Print) Console.WriteLine(s);
		}
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Reads Resources/ beside the build: a file with the path as its name, whatever its extension.
		public static Object Load(string path)
		{
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
			string file = System.IO.Directory.Exists(dir)
				? System.IO.Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault()
				: null;
			// Any file comes back as a TextAsset; Unity returns the asset type the file was
			// imported as.
			return file == null ? null : new TextAsset { text = System.IO.File.ReadAllText(file) };
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		// An orthographic camera over the 1080x1920 screen.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
			return transform.position + transform.right * ((p.x / Screen.width - 0.5f) * w)
				+ transform.up * ((p.y / Screen.height - 0.5f) * h) + transform.forward * p.z;
		}
	}
}
