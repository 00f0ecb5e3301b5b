// Part of the stand-in of the Unity engine: GameObjects, their components and the messages sent to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true;
		internal bool keepOnLoad;
		/// <summary>A prefab: a template outside the scene, only cloned by Instantiate.</summary>
		internal bool isAsset;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		internal bool InScene { get { return !destroyed && !isAsset; } }

		/// <summary>Each object's own switch, as in Unity 3: its children keep theirs.</summary>
		public bool active
		{
			get { return isActive; }
			set
			{
				if (isActive == value) return;
				isActive = value;
				Notify(value);
			}
		}

		/// <summary>Wakes or tells the scripts that the object was switched on or off.</summary>
		private void Notify(bool value)
		{
			foreach (Behaviour b in components.OfType<Behaviour>().ToList())
			{
				if (destroyed || isActive != value) return;
				if (!b.awake)
				{
					if (value) Engine.Wake(b);
				}
				else if (b.enabled) Messages.Send(b, value ? "OnEnable" : "OnDisable", null);
			}
			if (!value)
			{
				foreach (MonoBehaviour m in components.OfType<MonoBehaviour>()) m.StopAllCoroutines();
			}
		}

		/// <summary>Switches the whole tree first, then tells each object's scripts.</summary>
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> changed = GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).Where(g => g.isActive != state).ToList();
			foreach (GameObject g in changed) g.isActive = state;
			foreach (GameObject g in changed) g.Notify(state);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!go.isActive && !includeInactive) return;
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is Behaviour b && isActive) Engine.Wake(b);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
			{
				received |= Messages.Send(m, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			// Matches the whole name only, unlike Unity, where a name holding '/' is followed as a
			// path through the hierarchy.
			return Engine.SceneObjects().FirstOrDefault(g => g.isActive && g.name == name);
		}
	}
}
