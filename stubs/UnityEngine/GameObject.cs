// Stand-in for the Unity engine: GameObject (components, tags, SetActive with Awake/OnEnable/
// OnDisable, Find, FindGameObjectsWithTag, SendMessage and the Unity 3/4 component shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keepOnLoad;
		internal bool prefabFlag;
		internal bool holdAwake;
		Transform transformField;

		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when a tag that is not
		/// defined in the tag manager is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			if (Host.suspendAwake > 0) { holdAwake = true; Host.held.Add(this); }
			transformField = (Transform)AddComponentInternal(typeof(Transform), false);
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfField) return false;
				Transform p = transformField.parentField;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		internal bool IsPrefab
		{
			get
			{
				for (Transform t = transformField; t != null; t = t.parentField)
					if (t.gameObject.prefabFlag) return true;
				return false;
			}
		}
		// A scene object whose messages may run: not a prefab, not held for a builder, not destroyed.
		internal bool Live { get { return !destroyed && !holdAwake && !IsPrefab; } }
		// A scene object for Find (a builder's objects are found before their Awake).
		internal bool InScene { get { return !destroyed && !IsPrefab; } }

		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			List<GameObject> tree = new List<GameObject>();
			transformField.CollectTree(tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			activeSelfField = value;
			Host.ApplyActivation(tree, before);
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AddComponentInternal(type, true); }

		internal Component AddComponentInternal(Type type, bool wake)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			// Inside a scene builder or an Instantiate (holdAwake), Awake and OnEnable wait for
			// Host.ReleaseHeld, and on a prefab they never run; Unity calls Awake within
			// AddComponent on an active object.
			if (wake && Live && activeInHierarchy) Host.WakeComponent(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add(c as T);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<GameObject> tree = new List<GameObject>();
			transformField.CollectTree(tree);
			List<T> list = new List<T>();
			foreach (GameObject go in tree)
				if (includeInactive || go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add(c as T);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		internal void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			if (destroyed || !activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				if (Messages.Send(c, methodName, value, hasValue)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Host.log.WriteLine("SendMessage " + methodName + " has no receiver on " + name + "!");
		}

		public static GameObject Find(string name)
		{
			// A leading slash is only stripped here, so the first name can still match a child
			// object; in Unity a leading slash limits the search to root objects.
			string path = name.StartsWith("/") ? name.Substring(1) : name;
			string first = path, rest = null;
			int slash = path.IndexOf('/');
			if (slash >= 0) { first = path.Substring(0, slash); rest = path.Substring(slash + 1); }
			foreach (GameObject go in Host.objects)
			{
				if (go.name != first || !go.InScene || !go.activeInHierarchy) continue;
				if (rest == null) return go;
				Transform t = go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Host.objects)
				if (go.tag == tag && go.InScene && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
