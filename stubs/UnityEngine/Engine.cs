// Part of the stand-in of the Unity engine: the frame driver. The host and the tests call Step to advance one frame;
// it runs the scripts' messages, coroutines, invokes, physics and destroys in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Behaviour> pendingWake = new List<Behaviour>();
		private static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
		private static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static int loading;
		private static bool inFrame;
		private static string pendingLevel;
		private static float fixedAccumulator;

		/// <summary>Exceptions thrown by scripts: logged, and kept here so a test can see them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>The objects of the loaded scenes, prefabs left out.</summary>
		public static List<GameObject> SceneObjects() { return objects.Where(g => g.InScene && !g.transform.root.gameObject.isAsset).ToList(); }

		internal static IEnumerable<Component> SceneComponents(Type type)
		{
			return SceneObjects().Where(g => g.isActive).SelectMany(g => g.components).Where(type.IsInstanceOfType);
		}

		/// <summary>Marks an object as a prefab: it stays out of the scene and only Instantiate brings copies of it in.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isAsset = true;
			return go;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}

		/// <summary>Awake, then OnEnable when enabled; while a scene is being built they wait until it is whole.</summary>
		internal static void Wake(Behaviour b)
		{
			if (b.awake) return;
			if (loading > 0 || b.go.transform.root.gameObject.isAsset)
			{
				if (!pendingWake.Contains(b)) pendingWake.Add(b);
				return;
			}
			b.awake = true;
			Messages.Send(b, "Awake", null);
			if (b.enabled && b.go.isActive && !b.destroyed) Messages.Send(b, "OnEnable", null);
		}

		internal static void WakeAll(IEnumerable<Behaviour> behaviours)
		{
			foreach (Behaviour b in behaviours.ToList())
			{
				if (!b.destroyed && b.go.isActive && !b.go.transform.root.gameObject.isAsset) Wake(b);
			}
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		internal static void LoadLevel(string name)
		{
			if (inFrame)
			{
				pendingLevel = name;
				return;
			}
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			Application.loadedLevelName = name;
			loading++;
			try
			{
				scenes[name]();
			}
			finally
			{
				loading--;
			}
			List<Behaviour> woken = pendingWake.ToList();
			pendingWake.Clear();
			WakeAll(woken);
		}

		/// <summary>Advances one frame of the given length in seconds (scaled by Time.timeScale).</summary>
		public static void Step(float seconds)
		{
			inFrame = true;
			Input.BeginFrame();
			Time.frameCount++;
			Time.realtimeSinceStartup += seconds;
			float delta = seconds * Time.timeScale;
			Time.time += delta;
			foreach (MonoBehaviour m in Running()) if (!m.started)
			{
				m.started = true;
				Messages.Send(m, "Start", null);
			}
			fixedAccumulator += delta;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = delta;
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			Renderer.UpdateVisibility();
			GUI.NewFrame();
			Broadcast("OnGUI");
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.target);
			}
			inFrame = false;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		/// <summary>Destroys every object, prefabs and kept ones too, and starts time, input and saved settings afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear();
			pendingWake.Clear();
			destroys.Clear();
			invokes.Clear();
			Errors.Clear();
			pendingLevel = null;
			fixedAccumulator = 0f;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>The awake, enabled scripts of active scene objects.</summary>
		private static List<MonoBehaviour> Running()
		{
			return SceneComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(m => m.awake && m.enabled).ToList();
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour m in Running())
			{
				if (!m.destroyed && m.enabled && m.go.isActive) Messages.Send(m, message, null);
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time) { invokes.Add((target, method, Time.time + time)); }

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		private static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.target) Messages.Call(i.target, i.method, null);
			}
		}

		private static void RunCoroutines()
		{
			foreach (MonoBehaviour m in SceneComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList())
			{
				foreach (Coroutine co in m.coroutines.ToList())
				{
					if (co.done || co.frame >= Time.frameCount) continue;
					if (co.waitFor != null ? co.waitFor.done : co.resumeAt <= Time.time) Resume(m, co);
				}
			}
		}

		/// <summary>Runs a coroutine until it waits: a frame (null), scaled seconds, or another coroutine.</summary>
		internal static void Resume(MonoBehaviour owner, Coroutine co)
		{
			while (!co.done && co.stack.Count > 0)
			{
				IEnumerator routine = co.stack.Peek();
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object current = routine.Current;
				if (current is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.frame = Time.frameCount;
				co.waitFor = current as Coroutine;
				co.resumeAt = current is WaitForSeconds wait ? Time.time + wait.seconds : float.MinValue;
				return;
			}
			co.done = true;
			owner.coroutines.Remove(co);
		}

		internal static void ScheduleDestroy(Object target, float delay) { destroys.Add((target, Time.time + delay)); }

		/// <summary>OnDisable and OnDestroy for each script while the objects are still whole, then they are gone.</summary>
		internal static void DestroyNow(Object target)
		{
			if (target == null) return;
			if (target is GameObject go)
			{
				List<GameObject> tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
				foreach (GameObject g in tree) foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Retire(b);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			if (target is Behaviour behaviour) Retire(behaviour);
			if (target is Component component) component.go.components.Remove(component);
			target.destroyed = true;
		}

		private static void Retire(Behaviour b)
		{
			if (b is MonoBehaviour m)
			{
				m.StopAllCoroutines();
				CancelInvokes(m, null);
			}
			if (b.awake && b.enabled && b.go.isActive) Messages.Send(b, "OnDisable", null);
			if (b.awake) Messages.Send(b, "OnDestroy", null);
		}
	}
}
