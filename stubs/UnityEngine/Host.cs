// The host's part of the engine stand-in (no Unity API): what a start or a test uses to register
// scene builders, keep prefabs out of the scene, set the frame's input and run frames. It also
// holds the stand-in's world (objects, invokes, coroutines, triggers) and the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// ---- the host's API ----
		public static TextWriter log = Console.Out;
		public static bool quitRequested;
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static int screenWidth = 1280, screenHeight = 720;

		/// <summary>
		/// Each process gets its own folder under the system temp directory unless a test sets
		/// persistentDataPath, so saved prefs differ between runs; Unity keeps one fixed folder per
		/// application.
		/// </summary>
		static string prefsPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
		public static string persistentDataPath
		{
			get { return prefsPath; }
			set { prefsPath = value; PlayerPrefs.Load(); }
		}

		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		public static void RegisterScene(int index, Action builder) { builders[index] = builder; }

		public static void StartScene(int index) { Application.LoadLevelAsync(index); }

		public static void MakePrefab(GameObject go) { go.prefabFlag = true; }

		public static void Click(GameObject go) { go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver, false); }

		public static void PressKey(KeyCode k) { pendingKeys.Add(k); }

		public static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects) if (go.InScene) list.Add(go);
			return list;
		}

		public static void Reset()
		{
			// As at quit: every object gets OnDisable and OnDestroy, so static event subscriptions end.
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parentField == null) DestroyNow(go);
			foreach (GameObject go in objects) { go.MarkDestroyed(); foreach (Component c in go.components) c.MarkDestroyed(); }
			objects.Clear();
			held.Clear();
			suspendAwake = 0;
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			triggerPairs.Clear();
			pendingLoad = null;
			pendingLoadIndex = -1;
			Time.ResetClock();
			Application.targetFrameRate = -1;
			Application.loadedLevel = 0;
			touches = new Touch[0];
			acceleration = Vector3.zero;
			pendingKeys.Clear();
			Input.keysDown.Clear();
			quitRequested = false;
			PlayerPrefs.Load();
		}

		public static void Wait(float seconds)
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
			int frames = (int)Math.Ceiling(seconds * fps - 1e-4);
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		// One frame, in Unity's order.
		public static void Frame()
		{
			Time.Advance();
			Input.keysDown.Clear();
			Input.keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();

			ApplyPendingLoad();

			// Start for behaviours not yet started (also those made by another's Start).
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in Behaviours())
					if (!mb.started && Runs(mb)) { mb.started = true; any = true; Messages.Lifecycle(mb, "Start"); }
				if (!any) break;
			}
			// FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
			// them once per fixed timestep, which can be zero or several times in one frame.
			Broadcast("FixedUpdate");
			Physics.Step();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			foreach (Animation a in Components<Animation>())
				if (a.enabledField && a.awoken && !a.destroyed && a.gameObject.activeInHierarchy) a.Advance(Time.deltaTime);
			Broadcast("LateUpdate");
			RunDestroys();
		}

		// ---- the stand-in's world ----
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> held = new List<GameObject>();
		internal static int suspendAwake;
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<KeyValuePair<Collider, Collider>> triggerPairs = new HashSet<KeyValuePair<Collider, Collider>>();
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static AsyncOperation pendingLoad;
		internal static int pendingLoadIndex = -1;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal static void Report(Exception e)
		{
			log.WriteLine("Exception: " + e);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.Live || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour) yield return (MonoBehaviour)c;
			}
		}
		internal static IEnumerable<T> Components<T>() where T : Component
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.Live || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is T) yield return (T)c;
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.awoken && mb.enabledField && !mb.destroyed && mb.gameObject.Live && mb.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runs(mb) && Messages.Has(mb, message)) Messages.Lifecycle(mb, message);
		}

		// Awake, then OnEnable when enabled, for one component of an active scene object.
		internal static void WakeComponent(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Messages.Lifecycle(c, "Awake");
			}
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			Behaviour b = c as Behaviour;
			if (b == null || b.enabledField) EnableComponent(c);
		}
		internal static void EnableComponent(Component c)
		{
			if (c is MonoBehaviour) Messages.Lifecycle(c, "OnEnable");
			else c.EngineEnable();
		}
		internal static void DisableComponent(Component c)
		{
			if (c is MonoBehaviour) Messages.Lifecycle(c, "OnDisable");
			else c.EngineDisable();
		}

		// After a change of activeSelf or parent: wake/enable what became active, disable the rest.
		internal static void ApplyActivation(List<GameObject> tree, bool[] before)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject go = tree[i];
				if (!go.Live) continue;
				bool now = go.activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed) continue;
					if (now) WakeComponent(c);
					else if (c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabledField)) DisableComponent(c);
				}
				if (!now) foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
			}
		}

		// Objects made while a builder or an Instantiate ran get Awake/OnEnable now.
		internal static void ReleaseHeld()
		{
			if (suspendAwake > 0) return;
			GameObject[] list = held.ToArray();
			held.Clear();
			foreach (GameObject go in list) go.holdAwake = false;
			foreach (GameObject go in list)
			{
				if (!go.Live || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && !c.awoken) WakeComponent(c);
			}
		}

		static void ApplyPendingLoad()
		{
			if (pendingLoad == null) return;
			AsyncOperation op = pendingLoad;
			int index = pendingLoadIndex;
			pendingLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentField == null && !go.keepOnLoad && !go.IsPrefab && !go.destroyed) DestroyNow(go);
			Action builder;
			if (builders.TryGetValue(index, out builder))
			{
				suspendAwake++;
				try { builder(); }
				finally { suspendAwake--; }
			}
			else log.WriteLine("Level " + index + " couldn't be loaded: no scene builder registered.");
			Application.loadedLevel = index;
			Time.levelLoadTime = Time.time;
			ReleaseHeld();
			op.progress = 1f;
			op.isDone = true;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.due) continue;
				invokes.Remove(inv);
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				MethodInfo m = Messages.Find(inv.target.GetType(), inv.method, 0);
				if (m == null) { log.WriteLine("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
				// A target whose only form takes one parameter is still called here, with a null
				// argument; Unity's Invoke only calls methods without parameters.
				Messages.Call(inv.target, m, m.GetParameters().Length == 0 ? null : new object[] { null });
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.steppedFrame == Time.frameCount) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.Ready()) co.Step();
			}
			coroutines.RemoveAll(delegate (Coroutine c) { return c.done; });
		}

		static void RunDestroys()
		{
			if (destroyQueue.Count == 0) return;
			foreach (KeyValuePair<Object, float> kv in destroyQueue.ToArray())
			{
				if (kv.Value > Time.time) continue;
				destroyQueue.Remove(kv);
				if (!kv.Key.destroyed) DestroyNow(kv.Key);
			}
		}

		internal static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				go.transform.CollectTree(tree);
				foreach (GameObject g in tree)
				{
					bool active = g.Live && g.activeInHierarchy;
					foreach (Component c in g.components.ToArray()) DestroyComponent(c, active);
				}
				foreach (GameObject g in tree) { g.MarkDestroyed(); objects.Remove(g); }
				Transform p = go.transform.parentField;
				if (p != null) p.children.Remove(go.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp, comp.gameObject.Live && comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.MarkDestroyed();
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (active && c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabledField)) DisableComponent(c);
			if (c.awoken && c is MonoBehaviour) Messages.Lifecycle(c, "OnDestroy");
			c.MarkDestroyed();
			invokes.RemoveAll(delegate (Invocation i) { return i.target == (object)c; });
			foreach (Coroutine co in coroutines) if (co.owner == (object)c) co.done = true;
		}
	}
}
