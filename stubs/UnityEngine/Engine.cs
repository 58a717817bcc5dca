// Stand-in for Unity's engine API (frame loop, lifecycle, scenes, Time, Input, Screen, Application, Resources, PlayerPrefs), headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int frame;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<Component> pending;
		static bool unloading;
		internal static string pendingLoad;

		public static string SceneName { get; private set; }
		public static IEnumerable<GameObject> Roots { get { return live.Where(g => !g.destroyed && g.transform.parent == null).ToList(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>
		/// Only scene loading and static methods marked RuntimeInitializeOnLoadMethod are run here,
		/// in that order, after the first scene is built; Unity also has attribute arguments that
		/// choose when such a method runs, and none exist in this stub.
		/// </summary>
		public static void Start(string firstScene, Assembly game)
		{
			LoadScene(firstScene);
			foreach (Type t in game.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) Invoke(m, null);
		}

		static void LoadScene(string name)
		{
			unloading = true;
			try { foreach (GameObject g in live.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.kept) Kill(g); }
			finally { unloading = false; }
			SceneName = name;
			pending = new List<Component>();
			try { scenes[name](); }
			finally
			{
				List<Component> p = pending;
				pending = null;
				foreach (Component c in p) Sync(c);
			}
		}

		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.parent = null;
			List<Transform> all = new List<Transform>();
			go.transform.Walk(all);
			foreach (Transform t in all) { t.go.live = false; live.Remove(t.go); foreach (Component c in t.go.comps) c.onEnabled = false; }
			return go;
		}

		public static void Reset()
		{
			// OnDisable runs as at a scene load, so handlers the scripts added to static events go
			foreach (GameObject g in Roots) Kill(g);
			live.Clear(); destroyQueue.Clear(); routines.Clear();
			pendingLoad = null; pending = null; SceneName = null;
			Time.timeScale = 1; Time.deltaTime = Time.unscaledDeltaTime = 0;
			Input.Clear();
		}

		public static void Step(float dt)
		{
			frame++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour m in Behaviours<MonoBehaviour>())
					if (m.onEnabled && !m.started) { m.started = again = true; Call(m, "Start"); }
			}
			// Only Start and Update are called in a step; FixedUpdate and LateUpdate, which Unity
			// also calls on scripts, are never called here.
			foreach (MonoBehaviour m in Behaviours<MonoBehaviour>())
				if (m.onEnabled && m.started) Call(m, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.frame >= frame) continue;
				r.frame = frame;
				r.wait -= Time.deltaTime;
				if (r.wait <= 1e-5f && !r.Next()) routines.Remove(r);
			}
			foreach (Animator a in Behaviours<Animator>())
				if (a.onEnabled) a.player.Advance((a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * a.speed);
			foreach (Animation a in Behaviours<Animation>()) if (a.onEnabled) a.player.Advance(Time.deltaTime);
			foreach (AudioSource a in Behaviours<AudioSource>()) if (a.onEnabled) a.Advance(dt);
			while (destroyQueue.Count > 0)
			{
				GameObject o = (GameObject)destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Kill(o);
			}
			if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadScene(n); }
			Input.Clear();
		}

		static List<T> Behaviours<T>() where T : Component
		{
			List<T> l = new List<T>();
			foreach (GameObject g in live.ToArray()) foreach (Component c in g.comps) if (c is T) l.Add((T)c);
			return l;
		}

		// destroys a tree now: OnDisable of enabled behaviours, then the objects compare equal to null
		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			List<Transform> all = new List<Transform>();
			g.transform.Walk(all);
			foreach (Transform t in all) { t.go.destroyed = true; foreach (Component c in t.go.comps.ToArray()) { c.destroyed = true; Sync(c); } }
			if (g.transform.up != null) g.transform.up.kids.Remove(g.transform);
			foreach (Transform t in all) live.Remove(t.go);
		}

		internal static void SyncTree(Transform t)
		{
			List<Transform> all = new List<Transform>();
			t.Walk(all);
			foreach (Transform x in all) foreach (Component c in x.go.comps.ToArray()) Sync(c);
		}

		// brings a component's Awake/OnEnable/OnDisable state in line with its object (deferred while a scene builder runs)
		internal static void Sync(Component c)
		{
			if (!c.go.live && !c.destroyed) return;
			if (pending != null && !c.destroyed) { pending.Add(c); return; }
			bool act = !c.destroyed && c.go.activeInHierarchy;
			if (act && !c.awoken) { c.awoken = true; c.Awoke(); act = !c.destroyed && c.go.activeInHierarchy; }
			bool want = act && c.IsEnabled;
			if (want == c.onEnabled) return;
			c.onEnabled = want;
			if (want) c.Enabled(); else c.Disabled();
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = m;
		}

		internal static void Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m != null) Invoke(m, c);
		}

		static void Invoke(MethodInfo m, object target)
		{
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static void Load(string name) { if (!unloading) pendingLoad = name; }

		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator it;
			internal int frame;
			internal float wait;
			internal bool Next()
			{
				if (!it.MoveNext()) return false;
				WaitForSeconds w = it.Current as WaitForSeconds;
				wait = w != null ? w.seconds : 0;
				return true;
			}
		}
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForFixedUpdate { }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Input
	{
		static bool down, up;
		public static Vector3 mousePosition { get; private set; }
		public static void SetMouse(Vector3 screenPos, bool down, bool up) { mousePosition = screenPos; Input.down = down; Input.up = up; }
		internal static void Clear() { down = up = false; }
		/// <summary>
		/// Only the name "Fire1" is answered, true after a press given to SetMouse; any other name
		/// gives false, where Unity throws for a button that is not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && down; }
		/// <summary>
		/// Only button 0 is answered here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		/// <summary>
		/// The fullscreen argument is ignored.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string, where Unity gives an identifier of the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "headless-0000"; } }
	}

	public static class Application
	{
		public static List<string> OpenedUrls = new List<string>();
		/// <summary>
		/// Always English, where Unity reports the language of the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;
		public static void LoadLevel(string name) { Engine.Load(name); }
		/// <summary>
		/// The URL is only added to OpenedUrls and nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			// Only an .xml file under a Resources folder beside the running program is found, and
			// it always comes back as a TextAsset, where Unity loads assets of any type from the
			// project's Resources folders.
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
			return File.Exists(f) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) } : null;
		}
	}

	// values kept in the file named by GAME_PREFS (default game.prefs), one "kind key value" line each, escaped
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> vals = new Dictionary<string, object>();

		static Dictionary<string, object> Data()
		{
			string f = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
			if (f == file) return vals;
			file = f;
			vals = new Dictionary<string, object>();
			if (File.Exists(f))
				foreach (string line in File.ReadAllLines(f))
				{
					string[] p = line.Split(' ');
					if (p.Length != 3) continue;
					string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
					vals[k] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
				}
			return vals;
		}

		static T Get<T>(string key, T def) { object v; return Data().TryGetValue(key, out v) && v is T ? (T)v : def; }
		/// <summary>
		/// Each set rewrites the whole file at once, while Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, object v) { Data()[key] = v; Save(); }

		public static int GetInt(string key, int def = 0) { return Get(key, def); }
		public static float GetFloat(string key, float def) { return Get(key, def); }
		public static string GetString(string key, string def = "") { return Get(key, def); }
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetFloat(string key, float v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v ?? ""); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Data())
				lines.Add((p.Value is int ? "i " : p.Value is float ? "f " : "s ") + Uri.EscapeDataString(p.Key) + " " +
					Uri.EscapeDataString(p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString()));
			File.WriteAllLines(file, lines);
		}
	}
}
