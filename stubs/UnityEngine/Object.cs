// Stand-in for the Unity engine: UnityEngine.Object (destroyed objects compare equal to null,
// Destroy at the frame's end, DontDestroyOnLoad, Instantiate copying a whole hierarchy) and the
// attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal readonly int instanceId = nextId++;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other);
		}
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		internal virtual void MarkDestroyed() { destroyed = true; }
	}

	// Copies a hierarchy the way Unity's Instantiate does: fresh components whose serialized
	// fields (public or [SerializeField]) are copied, references into the copied hierarchy remapped.
	static class Cloner
	{
		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			// A null original fails both type tests and then throws a NullReferenceException at
			// GetType below, whereas Unity's Instantiate throws an ArgumentException for a null
			// original.
			if (original is GameObject || original is Component)
			{
				GameObject srcRoot = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				Host.suspendAwake++;
				GameObject copy;
				try
				{
					copy = CopyObject(srcRoot, null, map);
					copy.name = srcRoot.name + "(Clone)";
					Transform st = srcRoot.transform;
					copy.transform.SetLocal(position ?? st.position, rotation ?? st.rotation, st.localScale);
					foreach (KeyValuePair<Object, Object> kv in map)
					{
						Component sc = kv.Key as Component;
						if (sc == null || sc is Transform) continue;
						CopyFields(sc, (Component)kv.Value, map);
					}
				}
				finally { Host.suspendAwake--; }
				Host.ReleaseHeld();
				if (original is GameObject) return copy;
				return map[original];
			}
			// Plain assets (materials, clips): a field copy.
			Object o = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (FieldInfo f in AllFields(original.GetType()))
				if (f.Name != "instanceId" && f.Name != "destroyed") f.SetValue(o, f.GetValue(original));
			o.name = original.name + "(Clone)";
			return o;
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfField = src.activeSelfField;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parentField = parent;
				parent.children.Add(go.transform);
				go.transform.SetLocal(src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = go.AddComponentInternal(c.GetType(), false);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children.ToArray())
				CopyObject(child.gameObject, go.transform, map);
			return go;
		}

		internal static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src.GetType().Assembly == typeof(Object).Assembly)
			{
				// Engine components: all their state, then each resets what is per-instance.
				for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(dst, Remap(f.GetValue(src), map, 0, true));
				dst.AfterCopy(src);
				return;
			}
			bool external = src.GetType().Assembly.GetName().Name != "Assembly-CSharp";
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f, external))
						f.SetValue(dst, Remap(f.GetValue(src), map, 0, false));
			((Behaviour)dst).enabledField = ((Behaviour)src).enabledField;
		}

		static bool IsSerialized(FieldInfo f, bool external)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			bool backing = f.Name.EndsWith(">k__BackingField");
			if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false) || (external && backing))) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Nested collections such as int[][] or List<int[]> count as serialized here through
			// this recursion, whereas Unity does not serialize them, so their contents would be
			// copied here but lost in Unity.
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly;
		}

		static object Remap(object v, Dictionary<Object, Object> map, int depth, bool engine)
		{
			// A null field of a serializable class type stays null in the copy, whereas Unity's
			// serializer gives such a field a new instance of the class.
			if (v == null) return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object m;
				return map.TryGetValue(uo, out m) ? m : uo;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (engine) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map, depth, false), i);
				return na;
			}
			if (v is IList && t.IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Remap(e, map, depth, false));
				return l;
			}
			if (t.Assembly == typeof(Object).Assembly || depth > 7 || !SerializableType(t)) return v;
			object n = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in AllFields(t))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
					&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType))
					f.SetValue(n, Remap(f.GetValue(v), map, depth + 1, false));
			return n;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
