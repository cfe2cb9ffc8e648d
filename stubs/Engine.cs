// Stand-in for the Unity engine's player loop (not Unity's code): the loaded scene, the frame with its messages,
// physics step, coroutines and destroys, scene loading through builders the host registers, and the renderer
// stand-in's listing. Also Time, Application (browser and hosting page: printed), PlayerPrefs, Debug, Gizmos.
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
		public static TextWriter Out = Console.Out;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static HashSet<GameObject> pendingDestroy = new HashSet<GameObject>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int frame;
		internal static string pendingLoad;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public float until;
			public int since;
		}

		public static void AddScene(string name, Action build) { builders[name] = build; }

		// takes a GameObject and its children out of the scene: it runs nothing and Find does not see it
		public static GameObject Prefab(GameObject obj)
		{
			foreach (GameObject g in Tree(obj))
				scene.Remove(g);
			return obj;
		}

		// leaves the loaded scene and builds the named one
		public static void Load(string name)
		{
			if (!builders.ContainsKey(name))
				throw new ArgumentException("no scene named " + name);
			foreach (GameObject g in scene.ToList())
				Disable(g);
			scene.Clear();
			routines.Clear();
			touching.Clear();
			Application.loadedLevelName = name;
			Out.WriteLine("scene loaded: " + name);
			builders[name]();
		}

		public static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start", null);
			}
			Message("FixedUpdate");
			PhysicsStep();
			Message("Update");
			Resume(r => r.wait == null && r.since < frame || r.wait is WaitForSeconds && Time.time >= r.until);
			Message("LateUpdate");
			GUI.drawn.Clear();
			GUI.tooltip = string.Empty;
			GUI.clickUsed = false;
			Message("OnGUI", () => GUI.enabled = true);
			Resume(r => r.wait is WaitForEndOfFrame);
			foreach (GameObject g in pendingDestroy.SelectMany(Tree).Distinct().ToList())
				Disable(g);
			pendingDestroy.Clear();
			Input.click = false;
			Time.time += Time.deltaTime;
			frame++;
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += Time.deltaTime)
				Frame();
		}

		// a left click at X,Y pixels from the top left, one frame long
		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.click = true;
			Frame();
		}

		// what the last frame showed: every GUI call, then every world object with an enabled renderer at its click point
		public static string Listing()
		{
			List<string> lines = new List<string>(GUI.drawn);
			Camera camera = Camera.main;
			foreach (GameObject g in scene.Where(g => g.renderer != null && g.renderer.enabled && camera != null))
			{
				Vector3 p = camera.WorldToScreenPoint(g.transform.position);
				string path = g.transform.parent != null ? g.transform.parent.name + "/" + g.name : g.name;
				lines.Add(string.Format("object {0} at {1:0},{2:0}", path, p.x, Screen.height - p.y));
			}
			return string.Join(Environment.NewLine, lines);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Message(string name, Action before = null)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.Alive))
			{
				before?.Invoke();
				Call(b, name, null);
			}
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return scene.SelectMany(g => g.components.OfType<Collider>());
		}

		// moves the rigidbodies, then sends OnTriggerEnter/Stay/Exit to both objects of each pair with a trigger
		static void PhysicsStep()
		{
			foreach (Rigidbody body in scene.SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			List<Collider> all = Colliders().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all)
				foreach (Collider b in all)
					if (a.GetInstanceID() < b.GetInstanceID() && a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.bounds.Intersects(b.bounds))
						now.Add((a, b));
			foreach ((Collider, Collider) pair in now)
				Trigger(touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair);
			foreach ((Collider, Collider) pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
				Trigger("OnTriggerExit", pair);
			touching = now;
		}

		static void Trigger(string message, (Collider a, Collider b) pair)
		{
			if (pair.a && pair.b)
				pair.a.gameObject.Send(message, new object[] { pair.b });
			if (pair.a && pair.b)
				pair.b.gameObject.Send(message, new object[] { pair.a });
		}

		// by name, public or private; a method that returns IEnumerator runs as a coroutine
		internal static void Call(MonoBehaviour b, string name, object[] args)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			object result;
			try
			{
				result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator body)
				Step(new Routine { owner = b, body = body });
		}

		static void Step(Routine r)
		{
			routines.Remove(r);
			if (!r.body.MoveNext())
				return;
			r.wait = r.body.Current;
			r.since = frame;
			if (r.wait is WaitForSeconds w)
				r.until = Time.time + w.seconds;
			routines.Add(r);
		}

		static void Resume(Func<Routine, bool> due)
		{
			foreach (Routine r in routines.Where(due).ToList())
				if (r.owner.Alive)
					Step(r);
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		// OnDisable to its behaviours, then it reads as null and leaves the scene with its coroutines
		static void Disable(GameObject g)
		{
			if (g.destroyed)
				return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
				Call(b, "OnDisable", null);
			g.destroyed = true;
			scene.Remove(g);
			routines.RemoveAll(r => r.owner.gameObject == g);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// at the end of the frame
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }

		public static void OpenURL(string url) { Engine.Out.WriteLine("open URL: " + url); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			Engine.Out.WriteLine("external call: " + functionName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
		public static void LogError(object message) { Engine.Out.WriteLine("error: " + message); }
	}

	// editor only: draws nothing here
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
