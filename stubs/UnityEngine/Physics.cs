// Stand-in for the Unity engine: box colliders and the trigger messages between them. No forces:
// each frame, overlapping enabled colliders of active objects send OnTriggerEnter/Stay/Exit(other)
// to each other's object, and to the object of the rigid body they belong to.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool enabledField = true;
		public bool enabled { get { return enabledField; } set { enabledField = value; } }
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		// The rigid body on this object or the nearest parent: its object hears this collider's triggers.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		// World-space box from the object's world position and lossy scale (rotation ignored).
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale(size, s);
				return new Bounds(transform.position + Vector3.Scale(center, s),
					new Vector3(System.Math.Abs(sz.x), System.Math.Abs(sz.y), System.Math.Abs(sz.z)));
			}
		}
	}

	public static class Physics
	{
		static bool Usable(Collider c)
		{
			return !c.destroyed && c.enabledField && c.gameObject.Live && c.gameObject.activeInHierarchy;
		}

		internal static void Step()
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider c in Host.Components<Collider>()) if (c.enabledField) all.Add(c);
			int n = all.Count;
			Bounds[] b = new Bounds[n];
			for (int i = 0; i < n; i++) b[i] = all[i].bounds;
			// Sweep along x.
			int[] order = new int[n];
			for (int i = 0; i < n; i++) order[i] = i;
			System.Array.Sort(order, delegate (int p, int q) { return b[p].min.x.CompareTo(b[q].min.x); });
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < n; i++)
			{
				Bounds bi = b[order[i]];
				float maxX = bi.max.x;
				for (int j = i + 1; j < n && b[order[j]].min.x <= maxX; j++)
				{
					Collider x = all[order[i]], y = all[order[j]];
					if (x.gameObject == y.gameObject || !bi.Intersects(b[order[j]])) continue;
					if (x.attachedRigidbody != null && x.attachedRigidbody == y.attachedRigidbody) continue;
					now.Add(x.instanceId < y.instanceId ? new KeyValuePair<Collider, Collider>(x, y) : new KeyValuePair<Collider, Collider>(y, x));
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> old = Host.triggerPairs;
			List<KeyValuePair<Collider, Collider>> ended = new List<KeyValuePair<Collider, Collider>>();
			foreach (KeyValuePair<Collider, Collider> p in old) if (!now.Contains(p)) ended.Add(p);
			// Ordered by creation for repeatable runs.
			List<KeyValuePair<Collider, Collider>> sorted = new List<KeyValuePair<Collider, Collider>>(now);
			sorted.Sort(delegate (KeyValuePair<Collider, Collider> p, KeyValuePair<Collider, Collider> q)
			{
				int r = p.Key.instanceId.CompareTo(q.Key.instanceId);
				return r != 0 ? r : p.Value.instanceId.CompareTo(q.Value.instanceId);
			});
			foreach (KeyValuePair<Collider, Collider> p in sorted)
				Send(p, old.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in ended)
				// A collider switched off or gone sends no exit, as in Unity.
				if (Usable(p.Key) && Usable(p.Value)) Send(p, "OnTriggerExit");
			old.Clear();
			foreach (KeyValuePair<Collider, Collider> p in now) old.Add(p);
		}

		static void Send(KeyValuePair<Collider, Collider> p, string message)
		{
			SendTo(p.Key, p.Value, message);
			SendTo(p.Value, p.Key, message);
		}

		static void SendTo(Collider self, Collider other, string message)
		{
			if (!Usable(self) || !Usable(other)) return;
			self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject && Usable(self) && Usable(other))
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
