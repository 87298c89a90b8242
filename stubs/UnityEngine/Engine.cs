// Stand-in for the Unity engine: the frame loop, levels and what the host (the example or a test) drives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(string name, string file)> levels = new List<(string, string)>();
		internal static int frameCount;
		internal static int pendingLevel = -1;

		// What the stand-in prints; the example writes it to the console.
		public static Action<string> output = Console.WriteLine;

		public static void print(string line)
		{
			output(string.Format(CultureInfo.InvariantCulture, "[{0,6:F2}] {1}", Time.time, line));
		}

		internal static void report(Exception e, Object source, string where)
		{
			print(string.Format("Exception in {0}.{1}: {2}: {3}", source.GetType().Name, where, e.GetType().Name, e.Message));
		}

		// Forgets every object, level and input; tests start each scene from here.
		public static void reset()
		{
			foreach (Component c in liveComponents().ToList()) c.destroyed = c.gameObject.destroyed = true;
			roots.Clear();
			Physics2D.touching.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			levels.Clear();
			frameCount = 0;
			pendingLevel = -1;
			Time.time = 0;
			Input.reset();
			Application.loadedLevel = -1;
		}

		public static void addLevel(string name, string file)
		{
			levels.Add((name, file));
		}

		// Loads a level at once, as the player does at its start (no OnLevelWasLoaded).
		public static void loadLevel(int index)
		{
			loadLevel(index, false);
			settle();
		}

		static void loadLevel(int index, bool sendLoaded)
		{
			destroy(roots.Where(r => !r.keep).Cast<Object>().ToList());
			Application.loadedLevel = index;
			Application.loadedLevelName = levels[index].name;
			print("Level " + index + " loaded: " + levels[index].name);
			foreach (GameObject root in SceneFile.loadScene(levels[index].file)) addToScene(root);
			if (sendLoaded) sendAll("OnLevelWasLoaded", index);
		}

		public static void setAxis(string name, float value) { Input.axes[name] = value; }

		public static void setMousePosition(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

		public static void setMouseButton(int button, bool held) { Input.held[button] = held; }

		public static void frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours().Where(b => b.enabled && !b.started).ToList())
			{
				b.started = true;
				Messages.send(b, "Start");
			}
			// FixedUpdate runs exactly once per frame here; Unity runs it once for each fixed step
			// that fits into the elapsed time, which can be none or several.
			update("FixedUpdate");
			Physics2D.step();
			update("Update");
			foreach (Coroutine c in coroutines.Where(c => c.due).ToList()) resume(c);
			update("LateUpdate");
			update("OnGUI");
			foreach (Coroutine c in coroutines.Where(c => c.atEndOfFrame).ToList()) resume(c);
			Input.endFrame();
			settle();
		}

		// Destruction, then a pending level load; what the new level's Awake destroys goes at once.
		static void settle()
		{
			while (destroyQueue.Count > 0 || pendingLevel >= 0)
			{
				var batch = destroyQueue.Distinct().ToList();
				destroyQueue.Clear();
				destroy(batch);
				if (destroyQueue.Count > 0 || pendingLevel < 0) continue;
				int level = pendingLevel;
				pendingLevel = -1;
				loadLevel(level, true);
			}
		}

		public static void run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) frame();
		}

		static void resume(Coroutine c)
		{
			if (c.owner == null || c.owner.gameObject.dying) coroutines.Remove(c);
			else if (coroutines.Contains(c)) c.step();
		}

		static void update(string message)
		{
			foreach (MonoBehaviour b in behaviours().Where(b => b.started).ToList())
			{
				if (b.enabled && b) Messages.send(b, message);
			}
		}

		internal static void sendAll(string message, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours().ToList()) Messages.send(b, message, args);
		}

		static IEnumerable<MonoBehaviour> behaviours() { return liveComponents().OfType<MonoBehaviour>(); }

		internal static IEnumerable<GameObject> liveObjects()
		{
			return roots.Where(r => r.transform.parent == null).ToList().SelectMany(r => r.transform.selfAndDescendants()).Select(t => t.gameObject).Where(g => !g.destroyed);
		}

		internal static IEnumerable<Component> liveComponents()
		{
			return liveObjects().SelectMany(g => g.components.Where(c => !c.destroyed).ToList());
		}

		internal static void addToScene(GameObject root)
		{
			if (root.transform.parent == null && !roots.Contains(root)) roots.Add(root);
			foreach (Component c in root.GetComponentsInChildren<Component>()) awake(c);
		}

		internal static void awake(Component c)
		{
			Messages.send(c, "Awake");
		}

		// Destroys objects and components: OnDestroy first, while they can still be reached.
		static void destroy(List<Object> batch)
		{
			var objects = batch.OfType<GameObject>().Where(g => !g.destroyed).SelectMany(g => g.transform.selfAndDescendants()).Select(t => t.gameObject).Distinct().ToList();
			var parts = batch.OfType<Component>().Where(c => !c.destroyed && !objects.Contains(c.gameObject)).ToList();
			foreach (GameObject g in objects) g.dying = true;
			foreach (Component c in objects.SelectMany(g => g.components).Concat(parts).ToList()) Messages.send(c, "OnDestroy");
			foreach (Component c in parts)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				roots.Remove(g);
			}
			foreach (GameObject g in objects) g.transform.attach(null);
		}

		internal static Type findType(string name)
		{
			var assemblies = new List<Assembly> { typeof(Engine).Assembly };
			try { assemblies.Add(Assembly.Load("Assembly-CSharp")); } catch (System.IO.IOException) { }
			foreach (Assembly a in assemblies)
			{
				Type t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
			}
			throw new ArgumentException("No component type " + name);
		}

		// The scene print: each object's path, position, scale and scripts.
		public static void printScene()
		{
			print("Scene " + Application.loadedLevelName + ":");
			foreach (GameObject g in liveObjects())
			{
				var parts = g.components.Where(c => !(c is Transform)).Select(describe);
				output(string.Format("  {0} pos {1} scale {2} [{3}]", path(g.transform), g.transform.position, g.transform.lossyScale, string.Join(", ", parts)));
			}
		}

		static string describe(Component c)
		{
			string detail = c is Rigidbody2D ? " v=" + ((Rigidbody2D)c).velocity
				: c is Camera ? " rect=" + ((Camera)c).rect + " size=" + ((Camera)c).orthographicSize.ToString("F2")
				: c is GUIText ? " \"" + ((GUIText)c).text + "\""
				: c is AudioSource ? " " + ((AudioSource)c).clip + " volume=" + ((AudioSource)c).volume.ToString("F2")
				: c is LineRenderer ? " " + string.Join(" to ", ((LineRenderer)c).positions)
				: c is SpriteRenderer ? " " + ((SpriteRenderer)c).sprite
				: c is Renderer ? " " + ((Renderer)c).material
				: "";
			string off = c is Behaviour && !((Behaviour)c).enabled ? " off" : "";
			return c.GetType().Name + detail + off;
		}

		internal static string path(Transform t)
		{
			return t.parent == null ? t.gameObject.name : path(t.parent) + "/" + t.gameObject.name;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 seconds per frame here, so every run is the same; Unity's deltaTime is the
		/// real time since the last frame and varies.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly bool[] held = new bool[3];
		static readonly bool[] heldBefore = new bool[3];
		public static Vector3 mousePosition { get; internal set; }

		internal static void reset()
		{
			axes.Clear();
			Array.Clear(held);
			Array.Clear(heldBefore);
			mousePosition = Vector3.zero;
		}

		internal static void endFrame() { Array.Copy(held, heldBefore, held.Length); }

		/// <summary>
		/// Returns the value the host last set, or 0 for a name never set; Unity smooths keyboard
		/// axes over time and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return held[button] && !heldBefore[button]; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 here; Unity reports the real size of the window or screen.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Debug
	{
		/// <summary>
		/// A null message throws here, as ToString is called on it; Unity logs it as Null.
		/// </summary>
		public static void Log(object message) { Engine.print(message.ToString()); }
		public static void LogError(object message) { Engine.print("Error: " + message); }
		public static void Break() { Engine.print("Debug.Break: the editor would pause here"); }
	}
}
