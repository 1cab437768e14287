// Stand-in for the Unity engine: legacy Animation with clips, states and events. No curves: a
// clip is a length, a wrap mode and events, sent as messages when the clip's time passes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public float frameRate = 60f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); events.Sort(delegate (AnimationEvent a, AnimationEvent b) { return a.time.CompareTo(b.time); }); }
	}

	public class TrackedReference { }

	public sealed class AnimationState : TrackedReference
	{
		internal Animation owner;
		internal bool fresh;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip.length; } }
		public float normalizedTime
		{
			get { return clip.length > 0 ? time / clip.length : 0f; }
			set { time = value * clip.length; }
		}
		internal WrapMode Mode
		{
			get
			{
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
				return m == WrapMode.Default ? WrapMode.Once : m;
			}
		}
		internal void Start() { enabled = true; weight = 1f; fresh = true; }
		internal void Stop() { enabled = false; weight = 0f; time = 0f; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return states.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) { s = new AnimationState { owner = this, name = newName }; states.Add(s); }
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states) if (s.enabled) return true;
				return false;
			}
		}
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name, mode);
		}
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		// As in Unity, a state already playing goes on from where it is.
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Stop();
			if (!s.enabled) s.Start(); else s.weight = 1f;
			return true;
		}
		/// <summary>
		/// Each CrossFade overload ignores fadeLength and switches with Play at once: the new state
		/// goes to full weight and the others on its layer stop, or all others stop with StopAll.
		/// Unity instead blends the weights over the fade, which is 0.3 seconds when none is given,
		/// while both states play.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }

		public void Stop() { foreach (AnimationState s in states) s.Stop(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }

		internal override void EngineEnable()
		{
			if (playAutomatically && clip != null) { Stop(); Play(); }
		}

		internal override void AfterCopy(Component original)
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in ((Animation)original).states)
				copies.Add(new AnimationState { owner = this, name = s.name, clip = s.clip, speed = s.speed, layer = s.layer, wrapMode = s.wrapMode });
			states = copies;
		}

		const float Epsilon = 1e-4f;

		// Moves the playing states on by dt and sends the events whose time was passed.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled || destroyed) continue;
				float len = s.clip.length;
				float prev = s.time;
				bool fresh = s.fresh;
				s.fresh = false;
				s.time += dt * s.speed;
				WrapMode mode = s.Mode;
				if (len <= 0f)
				{
					Fire(s, -1f, 0f, true);
					if (mode == WrapMode.Once) s.Stop();
					continue;
				}
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
				{
					// Events by the clip's local time, lap by lap.
					float from = System.Math.Min(prev, s.time), to = System.Math.Max(prev, s.time);
					int k0 = (int)System.Math.Floor(from / len), k1 = (int)System.Math.Floor(to / len);
					if (k1 - k0 > 1000) k0 = k1 - 1000;
					for (int k = k0; k <= k1 && s.enabled; k++)
						Fire(s, System.Math.Max(from, k * len) - k * len, System.Math.Min(to, (k + 1) * len) - k * len, k == k0 ? fresh : true);
					continue;
				}
				// Once and ClampForever: events up to the end, the last frame included.
				if (s.speed >= 0)
				{
					Fire(s, prev, System.Math.Min(s.time, len), fresh);
					if (s.time >= len - Epsilon && s.enabled)
					{
						if (mode == WrapMode.ClampForever) s.time = len; else s.Stop();
					}
				}
				else
				{
					Fire(s, System.Math.Max(s.time, 0f), prev, false);
					if (s.time <= 0f && s.enabled && mode != WrapMode.ClampForever) s.Stop();
				}
			}
		}

		// Sends the events with from < time <= to (from <= time when inclusive).
		void Fire(AnimationState s, float from, float to, bool inclusive)
		{
			if (s.clip.events.Count == 0) return;
			foreach (AnimationEvent e in s.clip.events.ToArray())
			{
				// Event times are taken a hair early so float time sums still reach them on time.
				float et = e.time - Epsilon;
				if (!(inclusive ? et >= from - Epsilon : et > from) || et > to) continue;
				if (destroyed || !gameObject.activeInHierarchy) return;
				object arg = e.objectReferenceParameter != null ? (object)e.objectReferenceParameter
					: (object)(e.stringParameter != "" ? (object)e.stringParameter : null);
				SendEvent(e, arg);
			}
		}

		void SendEvent(AnimationEvent e, object arg)
		{
			bool received = false;
			foreach (Component c in gameObject.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				System.Reflection.MethodInfo m = Messages.Find(c.GetType(), e.functionName, 0);
				if (m == null) continue;
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					System.Type pt = m.GetParameters()[0].ParameterType;
					if (pt == typeof(AnimationEvent)) args = new object[] { e };
					else if (pt == typeof(float)) args = new object[] { e.floatParameter };
					else if (pt == typeof(int)) args = new object[] { e.intParameter };
					else if (pt == typeof(string)) args = new object[] { e.stringParameter };
					else args = new object[] { pt.IsInstanceOfType(arg) ? arg : null };
				}
				Messages.Call(c, m, args);
			}
			if (!received) Host.log.WriteLine("AnimationEvent '" + e.functionName + "' has no receiver on " + gameObject.name + "!");
		}
	}
}
