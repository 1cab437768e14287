// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines) and the
// reflection that finds the messages (Awake, Update, OnClick...) as Unity does, privates included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;
		internal bool awoken;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public bool CompareTag(string t) { return gameObjectField.tag == t; }

		public T GetComponent<T>() where T : class { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObjectField.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObjectField.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessage(methodName, value, options); }

		public Animation animation { get { return gameObjectField.animation; } }
		public AudioSource audio { get { return gameObjectField.audio; } }
		public Collider collider { get { return gameObjectField.collider; } }
		public Renderer renderer { get { return gameObjectField.renderer; } }
		public ParticleSystem particleSystem { get { return gameObjectField.particleSystem; } }
		public Light light { get { return gameObjectField.light; } }
		public Camera camera { get { return gameObjectField.camera; } }

		// Engine components' own reactions to being enabled and disabled (playAutomatically...).
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		// After Instantiate copied an engine component's fields: reset what is per-instance.
		internal virtual void AfterCopy(Component original) { }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (value == enabledField) return;
				enabledField = value;
				if (!awoken || destroyed || !gameObjectField.Live || !gameObjectField.activeInHierarchy) return;
				if (value) Host.EnableComponent(this); else Host.DisableComponent(this);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;

		internal bool Ready()
		{
			object w = waitingOn;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Any other yielded object counts as ready, so the coroutine resumes on the next
			// frame's coroutine pass; Unity gives instructions such as WaitForFixedUpdate or
			// WaitForEndOfFrame their own timing within the frame.
			return true;
		}

		// Runs until the next yield; nested IEnumerators run in place.
		internal void Step()
		{
			steppedFrame = Time.frameCount;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Host.Report(e); done = true; break; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator) { stack.Push((IEnumerator)cur); continue; }
				waitingOn = cur;
				if (cur is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)cur).seconds;
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Time.time + time });
		}
		public void CancelInvoke() { Host.invokes.RemoveAll(delegate (Host.Invocation i) { return i.target == (object)this; }); }
		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(delegate (Host.Invocation i) { return i.target == (object)this && i.method == methodName; });
		}
		public bool IsInvoking(string methodName)
		{
			return Host.invokes.Exists(delegate (Host.Invocation i) { return i.target == (object)this && i.method == methodName; });
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
			if (m == null) { Host.log.WriteLine("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return StartCoroutine(r as IEnumerator, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!gameObjectField.activeInHierarchy)
			{
				Host.log.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this, methodName = name };
			co.stack.Push(routine);
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

	}

	// Finds and calls messages by name, as Unity does (any access level, base classes included).
	static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Candidates(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName)) { byName = new Dictionary<string, MethodInfo[]>(); cache[type] = byName; }
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		// The method for `argCount` arguments: exact count preferred, else the other form.
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			MethodInfo[] all = Candidates(type, name);
			foreach (MethodInfo m in all) if (m.GetParameters().Length == argCount) return m;
			return all.Length > 0 ? all[0] : null;
		}

		internal static bool Has(Component c, string name) { return Candidates(c.GetType(), name).Length > 0; }

		// Calls name on c; with a value, a one-argument form taking it is preferred.
		internal static bool Send(Component c, string name, object value, bool hasValue)
		{
			MethodInfo[] all = Candidates(c.GetType(), name);
			if (all.Length == 0) return false;
			MethodInfo pick = null;
			if (hasValue)
				foreach (MethodInfo m in all)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
				}
			if (pick == null) foreach (MethodInfo m in all) if (m.GetParameters().Length == 0) { pick = m; break; }
			if (pick == null) pick = all[0];
			object[] args = null;
			if (pick.GetParameters().Length == 1)
			{
				Type pt = pick.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null || !pt.IsInstanceOfType(arg)) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				args = new object[] { arg };
			}
			Call(c, pick, args);
			return true;
		}

		internal static void Call(Component c, MethodInfo m, object[] args)
		{
			object r;
			try { r = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Host.Report(e.InnerException); return; }
			if (r is IEnumerator && c is MonoBehaviour && !c.destroyed)
			{
				// IEnumerator messages (Start, events) run as coroutines, as in Unity.
				MonoBehaviour mb = (MonoBehaviour)c;
				mb.StartCoroutine((IEnumerator)r);
			}
		}

		// Sends a lifecycle message (no arguments) if the component has it.
		internal static void Lifecycle(Component c, string name)
		{
			MethodInfo[] all = Candidates(c.GetType(), name);
			foreach (MethodInfo m in all)
				if (m.GetParameters().Length == 0) { Call(c, m, null); return; }
		}
	}
}
