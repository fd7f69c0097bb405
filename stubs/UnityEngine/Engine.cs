// Stand-in for the engine's player loop (UnityEngine): the running scene, the frame (Start,
// FixedUpdate and physics, Update, navigation, coroutines and invokes, LateUpdate, destroys),
// Instantiate, scene loading, Time, Input, Application, PlayerPrefs, QualitySettings, Debug and
// Gizmos. Engine itself is the stand-in-only part that the host (the example, the tests) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { public IEnumerator body; public float resumeAt; public bool endOfFrame; }
		internal class Invocation { public string method; public float due; public float repeat; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool loading;
		static int pendingLevel = -1;
		static bool inFrame;
		static double fixedAccumulator;
		static readonly HashSet<string> reported = new HashSet<string>();

		// Real time of one frame; the scaled part of it drives Time.
		public static float frameTime = 0.02f;
		public static int frameCount { get; private set; }
		// Builds scene n for Application.LoadLevel; registered by the host.
		public static Action<int> sceneBuilder;

		// Ends the running scene and builds scene n; inside a frame this happens at its end.
		public static void LoadLevel(int n)
		{
			if (inFrame) { pendingLevel = n; return; }
			version++;
			foreach (var o in objects) MarkDestroyed(o);
			objects.Clear();
			destroyQueue.Clear();
			Physics.contacts.Clear();
			loading = true;
			try { sceneBuilder(n); }
			finally { loading = false; }
			foreach (var o in objects.ToList()) if (o.inScene && o.activeInHierarchy) AwakeHierarchy(o);
		}

		// A GameObject kept out of the scene, to be copied by Instantiate.
		public static GameObject Prefab(string name) => new GameObject(name, true);

		// Advances the scene by the given time in frames of frameTime, calling afterFrame after each.
		public static void Advance(float seconds, Action afterFrame = null)
		{
			for (int i = Math.Max(1, (int)Math.Round(seconds / frameTime)); i > 0; i--)
			{
				Frame();
				afterFrame?.Invoke();
			}
		}

		// The editor's selection of an object, which draws its selected gizmos.
		public static void Select(GameObject go)
		{
			foreach (var c in go.components.ToArray()) Call(c, "OnDrawGizmosSelected", null);
		}

		static void Frame()
		{
			inFrame = true;
			frameCount++;
			Time.frameDelta = frameTime * Time.timeScale;
			Time.time += Time.frameDelta;
			Time.deltaTime = Time.frameDelta;

			foreach (var b in Behaviours()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null); }

			fixedAccumulator += Time.frameDelta;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				Time.deltaTime = Time.frameDelta;
			}

			Broadcast("Update");
			foreach (var agent in Active<NavMeshAgent>()) if (agent.enabled) agent.Step(Time.deltaTime);
			foreach (var b in Behaviours(false))
			{
				foreach (var r in b.routines.ToArray())
					if (!r.endOfFrame && Time.time >= r.resumeAt - 1e-3f) Resume(b, r);
				foreach (var inv in b.invocations.ToArray())
				{
					if (Time.time < inv.due - 1e-3f || !b) continue;
					if (inv.repeat < 0) b.invocations.Remove(inv); else inv.due += inv.repeat;
					Call(b, inv.method, null);
				}
			}
			Broadcast("LateUpdate");
			foreach (var b in Behaviours(false))
				foreach (var r in b.routines.ToArray()) if (r.endOfFrame) Resume(b, r);

			foreach (var o in destroyQueue.ToList())
			{
				if (o is GameObject g)
				{
					g.transform.parent?.children.Remove(g.transform);
					MarkDestroyed(g);
				}
				else if (o is Component c)
				{
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
				else o.destroyed = true;
			}
			if (destroyQueue.Count > 0) version++;
			destroyQueue.Clear();
			objects.RemoveAll(o => o.destroyed);
			inFrame = false;
			if (pendingLevel >= 0) { int n = pendingLevel; pendingLevel = -1; LoadLevel(n); }
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
			foreach (var child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		// Bumped by every change to the scene's objects, components and hierarchy.
		internal static int version;
		static readonly Dictionary<Type, (int version, List<Component> list)> activeCache = new Dictionary<Type, (int, List<Component>)>();

		// Components of type T on the running scene's active objects, kept until the scene changes.
		internal static List<Component> InScene<T>() where T : Component
		{
			if (!activeCache.TryGetValue(typeof(T), out var cached) || cached.version != version)
			{
				cached = (version, new List<Component>());
				foreach (var o in objects)
					if (o.inScene && o.activeInHierarchy)
						foreach (var c in o.components) if (c is T) cached.list.Add(c);
				activeCache[typeof(T)] = cached;
			}
			return cached.list;
		}

		// A copy of them, by default only the enabled ones.
		internal static List<T> Active<T>(bool enabledOnly = true) where T : Component
		{
			var list = new List<T>();
			foreach (var c in InScene<T>())
				if (c && (!enabledOnly || !(c is Behaviour b) || b.enabled)) list.Add((T)c);
			return list;
		}
		static List<MonoBehaviour> Behaviours(bool enabledOnly = true) => Active<MonoBehaviour>(enabledOnly).FindAll(b => b.awoken);
		static void Broadcast(string message)
		{
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, message, null);
		}

		internal static void AwakeHierarchy(GameObject g)
		{
			if (!g.activeSelf) return;
			foreach (var c in g.components.ToArray()) CallAwake(c);
			foreach (var child in g.transform.children.ToArray()) AwakeHierarchy(child.gameObject);
		}

		internal static void CallAwake(Component c)
		{
			if (c is MonoBehaviour m && !m.awoken && c.gameObject.inScene)
			{
				m.awoken = true;
				Call(m, "Awake", null);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		// Calls a message method by name; an exception is printed and the frame goes on.
		internal static void Call(Component c, string name, object arg)
		{
			var m = Method(c.GetType(), name);
			if (m == null || !c) return;
			try
			{
				var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(c, name, e.InnerException); }
		}

		internal static void Resume(MonoBehaviour b, Routine r)
		{
			if (!b || !b.gameObject.activeInHierarchy) { b.routines.Remove(r); return; }
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Report(b, "coroutine", e); more = false; }
			if (!more) { b.routines.Remove(r); return; }
			var y = r.body.Current;
			r.endOfFrame = y is WaitForEndOfFrame;
			// A routine resumed at the end of a frame goes on in the next one.
			r.resumeAt = Time.time + (y is WaitForSeconds w ? w.seconds : 1e-4f);
		}

		// Repeated identical exceptions are printed once, as the engine's console collapses them.
		static void Report(Component c, string method, Exception e)
		{
			string line = $"{e.GetType().Name}: {e.Message} (in {c.GetType().Name}.{method})";
			if (reported.Add(line)) Debug.Log(line);
		}

		// Copies the hierarchy of original with its components and their serialized values into the scene.
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject Copy(GameObject src, Transform parent)
			{
				var dst = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
				map[src] = dst;
				if (src.transform is RectTransform) dst.AddComponent<RectTransform>();
				map[src.transform] = dst.transform;
				dst.transform.parentTransform = parent;
				parent?.children.Add(dst.transform);
				dst.transform.localPosition = src.transform.localPosition;
				dst.transform.localRotation = src.transform.localRotation;
				if (!src.activeSelf) dst.SetActive(false);
				foreach (var c in src.components)
				{
					if (c is Transform) continue;
					var copy = (Component)Activator.CreateInstance(c.GetType());
					copy.gameObject = dst;
					dst.components.Add(copy);
					map[c] = copy;
				}
				foreach (var child in src.transform.children) Copy(child.gameObject, dst.transform);
				return dst;
			}
			var root = Copy(original, null);
			root.name = original.name + "(Clone)";
			version++;
			foreach (var pair in map.ToList())
			{
				if (!(pair.Key is Component src) || src is Transform) continue;
				var dst = (Component)pair.Value;
				if (src is Behaviour sb) ((Behaviour)dst).isEnabled = sb.isEnabled;
				for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
							f.SetValue(dst, Remap(f.GetValue(src), map));
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (!loading) AwakeHierarchy(root);
			return root;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out var m)) return m;
			// Only arrays of Objects are remapped, so a List of Objects keeps references into the
			// original's hierarchy, whereas Unity points them at the clone's counterparts.
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Other values are assigned as they are, so an array or list of plain values is shared
			// by the original and the clone, while Unity's serialization gives the clone its own
			// copy.
			return value;
		}
	}

	public static class Time
	{
		public static float time { get => inFixedStep ? fixedTime : frameTime; internal set => frameTime = value; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float fixedTime { get; internal set; }
		public static float timeScale = 1f;
		internal static float frameTime, frameDelta;
		internal static bool inFixedStep;
	}

	public static class Application
	{
		/// <summary>
		/// Always false, so any branch meant only for the editor never runs here; Unity gives true
		/// inside the editor.
		/// </summary>
		public static bool isEditor => false;
		public static void LoadLevel(int index) => Engine.LoadLevel(index);
		/// <summary>
		/// Only prints the address, where Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class QualitySettings
	{
		static int level;
		/// <summary>
		/// Only stores the index, with no settings applied, while Unity switches the quality
		/// settings to that level.
		/// </summary>
		public static void SetQualityLevel(int index) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class PlayerPrefs
	{
		// The file that keeps the values between runs; the host may point it elsewhere.
		public static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
			?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static string loadedFile;
		static Dictionary<string, string> values;
		static Dictionary<string, string> Load()
		{
			if (loadedFile != file)
			{
				loadedFile = file;
				values = File.Exists(file)
					? File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
					: new Dictionary<string, string>();
			}
			return values;
		}
		/// <summary>
		/// Each set rewrites the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or a normal quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Load()[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}
		static string Get(string key) => Load().TryGetValue(key, out var v) ? v : null;
		static readonly IFormatProvider inv = System.Globalization.CultureInfo.InvariantCulture;

		public static bool HasKey(string key) => Get(key) != null;
		public static float GetFloat(string key) => float.TryParse(Get(key), System.Globalization.NumberStyles.Float, inv, out var v) ? v : 0f;
		public static int GetInt(string key) => int.TryParse(Get(key), out var v) ? v : 0;
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", inv));
		public static void SetInt(string key, int value) => Set(key, value.ToString(inv));
	}

	/// <summary>
	/// Only three key codes exist here, where Unity's KeyCode lists every key.
	/// </summary>
	public enum KeyCode { None, C, L }

	public static class Input
	{
		static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
		// Host: presses or releases a key before the next frame.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keysDown[key] = Engine.frameCount + 1; else keysDown.Remove(key);
		}
		public static bool GetKey(KeyCode key) => keysDown.ContainsKey(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.TryGetValue(key, out int f) && f == Engine.frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// Prints just as Log does, with nothing marking it as a warning, unlike Unity's console.
		/// </summary>
		public static void LogWarning(object message) => Console.WriteLine(message);
		/// <summary>
		/// Both draw nothing; in Unity they draw lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	// Records what is drawn.
	public static class Gizmos
	{
		public static Color color;
		public static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3, Vector3)>();
		public static readonly List<(Vector3 center, float radius)> wireSpheres = new List<(Vector3, float)>();
		public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to));
		public static void DrawWireSphere(Vector3 center, float radius) => wireSpheres.Add((center, radius));
	}
}
