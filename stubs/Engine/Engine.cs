// Stand-in for the game engine's runtime (not the real engine): frame loop, messages, timers, scenes, prefabs, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The host's handle: reset, register prefabs and scenes, run frames.</summary>
	public static class Engine
	{
		public static List<string> Log = new List<string>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal class Timer { public Object obj; public string method; public double at; public float rate; }
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int building;
		static bool busy;
		internal static string pendingScene;
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); timers.Clear(); prefabs.Clear(); scenes.Clear(); Log.Clear();
			PlayerPrefs.d.Clear(); Resources.cache.Clear(); Physics.contacts.Clear();
			building = 0; busy = false; pendingScene = null;
			Time.t = Time.ft = 0; Time.dt = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
			Random.InitState(0); Physics.gravity = new Vector3(0, -9.81f, 0);
		}

		/// <summary>Runs build in builder mode; the returned tree becomes the asset Resources.Load(path) gives.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			building++;
			GameObject root;
			try { root = build(); } finally { building--; }
			foreach (var t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.asset = true;
			prefabs[path] = root;
			WakeAll();
		}
		internal static GameObject Prefab(string path) => prefabs.TryGetValue(path, out var g) && g ? g : null;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Run(float seconds) { for (long i = Math.Max(0, (long)Math.Round(seconds * 60.0)); i > 0; i--) Frame(); }

		internal static void LoadScene(string name)
		{
			if (busy || building > 0) { pendingScene = name; return; }
			if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			busy = true;
			try
			{
				foreach (var g in objects.ToArray()) if (g && !g.asset && !g.keep && g.transform.p == null) Kill(g);
				building++;
				try { build(); } finally { building--; }
				WakeAll();
			}
			finally { busy = false; }
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		static void Frame()
		{
			busy = true;
			try
			{
				Time.frameCount++;
				// Each frame advances time by exactly timeScale/60 seconds, unlike Unity, which
				// measures the real time between frames; so Run(1) at timeScale 1 gives 60 frames
				// and 50 fixed steps of 0.02.
				Time.t += Time.dt = Time.timeScale / 60f;
				StartPending();
				while (Time.ft + Time.fixedDeltaTime <= Time.t + 1e-6)
				{
					Time.ft += Time.fixedDeltaTime;
					Time.inFixed = true;
					try { Each("FixedUpdate"); Physics.Step(Time.fixedDeltaTime); } finally { Time.inFixed = false; }
					StartPending();
				}
				StartPending();
				Each("Update");
				Each("LateUpdate");
				foreach (var t in timers.ToArray())
				{
					if (t.at > Time.t || !timers.Contains(t)) continue;
					if (t.rate > 0) t.at += t.rate; else timers.Remove(t);
					if (!t.obj) timers.Remove(t);
					else if (t.method == null) Object.Destroy(t.obj);
					else Send((Component)t.obj, t.method, null, true);
				}
			}
			finally { busy = false; }
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (var g in objects.ToArray())
				if (!g.asset && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray())
						if (c is MonoBehaviour b && !b.destroyed && g.activeInHierarchy) yield return b;
		}
		static void StartPending() { foreach (var b in Live()) if (b.awoken && !b.started && b.enabled) { b.started = true; Send(b, "Start"); } }
		static void Each(string msg) { foreach (var b in Live()) if (b.started && b.enabled) Send(b, msg); }

		internal static void Wake(GameObject g)
		{
			if (building > 0 || g.asset || !g.activeInHierarchy) return;
			foreach (var c in g.comps.ToArray())
				if (!c.awoken && !c.destroyed) { c.awoken = true; Send(c, "Awake"); if (!g.activeInHierarchy) return; }
			foreach (var k in g.transform.kids.ToArray()) Wake(k.gameObject);
		}
		static void WakeAll() { foreach (var g in objects.ToArray()) if (g.transform.p == null && g) Wake(g); }

		internal static void Kill(GameObject g)
		{
			g.transform.p?.kids.Remove(g.transform);
			g.transform.p = null;
			var all = g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
			foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
			objects.RemoveAll(x => x.destroyed);
			foreach (var x in all) foreach (var c in x.comps) if (c.awoken) Send(c, "OnDestroy");
		}

		internal static IEnumerable<T> All<T>(bool inactive) where T : class
		{
			foreach (var g in objects.ToArray())
			{
				if (g.asset || !g || !inactive && !g.activeInHierarchy) continue;
				if (g is T x) yield return x;
				foreach (var c in g.comps.ToArray()) if (c is T y) yield return y;
			}
		}

		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>Calls a message by name (any visibility); an exception is logged.</summary>
		internal static void Send(Component c, string name, object arg = null, bool noArgs = false)
		{
			if (!(c is MonoBehaviour)) return;
			var type = c.GetType();
			if (!methods.TryGetValue((type, name, noArgs), out var m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(Any).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= (noArgs ? 0 : 1));
				methods[(type, name, noArgs)] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null); }
			catch (Exception e) { Debug.LogException(e); }
		}
		internal static void SendAll(GameObject g, string name, object arg)
		{
			if (g && g.activeInHierarchy) foreach (var c in g.comps.ToArray()) if (!c.destroyed) Send(c, name, arg);
		}
	}

	/// <summary>Copies a game object tree; references inside the tree are re-pointed into the copy.</summary>
	static class Cloner
	{
		static MethodInfo shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object o, Transform parent, bool world, Vector3? pos, Quaternion rot)
		{
			var src = o as GameObject ?? (o as Component)?.gameObject;
			if (src == null) { var c = o.Copy(); c.destroyed = false; c.name = o.name + "(Clone)"; return c; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = Tree(src, null, map);
			root.name = src.name + "(Clone)";
			var rt = root.transform;
			foreach (var c in map.Values.OfType<Component>().ToArray()) Fields(c, typeof(Object), map);
			if (parent != null) { rt.p = parent; parent.kids.Add(rt); }
			if (world) { rt.position = pos ?? src.transform.position; rt.rotation = pos.HasValue ? rot : src.transform.rotation; }
			Engine.Wake(root);
			return (Object)map[o];
		}

		static GameObject Tree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name, true) { layer = s.layer, active = s.active };
			map[s] = g;
			foreach (var c in s.comps)
			{
				var k = (Component)c.Copy();
				k.go = g; k.awoken = k.started = false;
				g.comps.Add(k);
				map[c] = k;
				if (k is Transform t) { t.kids = new List<Transform>(); t.p = parent; parent?.kids.Add(t); }
			}
			foreach (var kid in s.transform.kids) Tree(kid.gameObject, g.transform, map);
			return g;
		}

		static void Fields(object o, Type stop, Dictionary<object, object> map)
		{
			for (var t = o.GetType(); t != null && t != stop; t = t.BaseType)
				foreach (var f in t.GetFields(Engine.Any))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)) continue;
					var v = f.GetValue(o);
					var n = Map(v, map);
					if (!ReferenceEquals(v, n)) f.SetValue(o, n);
				}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: case string _: return v;
				case Object _: return map.TryGetValue(v, out var m) ? m : v;
				case Delegate d:
					var parts = d.GetInvocationList();
					if (parts.Length > 1) return Delegate.Combine(parts.Select(x => (Delegate)Map(x, map)).ToArray());
					var target = d.Target == null ? null : Map(d.Target, map);
					return ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
				case Array a:
					var na = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(Map(x, map));
					return nl;
				case IEnumerable _ when v.GetType().Namespace == "System.Collections.Generic":
					return Activator.CreateInstance(v.GetType(), v);
			}
			var type = v.GetType();
			bool copy = !type.IsValueType && !type.FullName.StartsWith("System.") &&
				(type.IsDefined(typeof(SerializableAttribute), false) || type.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false));
			if (!copy) return v;
			if (map.TryGetValue(v, out var done)) return done;
			var n = shallow.Invoke(v, null);
			map[v] = n;
			Fields(n, typeof(object), map);
			return n;
		}
	}

	public static class Time
	{
		internal static double t, ft;
		internal static float dt;
		internal static bool inFixed;
		public static float time => (float)(inFixed ? ft : t);
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		/// <summary>
		/// Fixed at 1/60 whatever timeScale is, unlike Unity, which measures the real elapsed time.
		/// </summary>
		public static float unscaledDeltaTime => 1f / 60;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) { var s = message?.ToString() ?? "Null"; Console.WriteLine(s); Engine.Log.Add(s); }
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		/// <summary>
		/// Logged like any other message, unlike Unity, which marks it as an error.
		/// </summary>
		public static void LogError(object message) => Log(message);
		public static void LogException(Exception e) => Log(e.ToString());
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
	}

	public static class Application
	{
		/// <summary>Opens nothing: logs the link.</summary>
		public static void OpenURL(string url) => Debug.Log("open URL " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080, unlike Unity, which reports the actual window size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory and Engine.Reset clears them, unlike Unity, which saves them
		/// between runs.
		/// </summary>
		internal static Dictionary<string, object> d = new Dictionary<string, object>();
		static T Get<T>(string key, T def) => d.TryGetValue(key, out var v) && v is T x ? x : def;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => d[key] = value;
	}

	public static class Resources
	{
		internal static Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			var p = Engine.Prefab(path);
			if (p != null) return type.IsInstanceOfType(p) ? p : p.GetComponent(type);
			if (cache.TryGetValue((path, type), out var o) && o) return o;
			// Files are read at run time from a Resources folder beside the program, unlike Unity,
			// which loads assets built into the game.
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), n = Path.GetFileName(path), file = Path.Combine(dir, n + ".txt");
			if (!File.Exists(file)) file = Directory.Exists(dir) ? Directory.GetFiles(dir, n + ".*").FirstOrDefault() : null;
			// Only text needs a file; a Sprite, AudioClip, Texture2D or Material path gives an
			// empty object even when no file matches, unlike Unity, which gives null for a missing
			// asset.
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllText(file));
			else if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Material)) o = (Object)Activator.CreateInstance(type);
			else return null;
			o.name = n;
			return cache[(path, type)] = o;
		}
		/// <summary>
		/// Assets such as registered prefabs are skipped here, unlike Unity, whose
		/// FindObjectsOfTypeAll also returns loaded assets.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.All<T>(true).ToArray();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>During a frame: at the end of it; from the host: at once.</summary>
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}
