// Stand-in for the Unity engine: the renderer side keeps the values it is given (Renderer,
// Material, Shader globals, RenderSettings, Light, ParticleSystem, TrailRenderer) and Camera maps
// viewport points to the world and back. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public int width, height; }
	public sealed class Texture2D : Texture { }

	public sealed class Shader : Object
	{
		internal static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
		internal static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();
		public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }
		public static void SetGlobalColor(string name, Color value) { globalColors[name] = value; }
		public static float GetGlobalFloat(string name) { float v; return globalFloats.TryGetValue(name, out v) ? v : 0f; }
		public static Color GetGlobalColor(string name) { Color v; return globalColors.TryGetValue(name, out v) ? v : new Color(0, 0, 0, 0); }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color v; return colors.TryGetValue(name, out v) ? v : Color.white; }
		// A blank material has the properties it was given.
		public bool HasProperty(string name) { return floats.ContainsKey(name) || colors.ContainsKey(name); }
	}

	public class Renderer : Component
	{
		internal bool enabledField = true;
		public bool enabled { get { return enabledField; } set { enabledField = value; } }
		public Material sharedMaterial;
		bool instanced;
		// As in Unity, reading material makes this renderer's own copy of the shared one.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					sharedMaterial.name += " (Instance)";
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
		// A unit box at the object, scaled by its lossy scale (blank art has no mesh).
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
			}
		}
		internal override void AfterCopy(Component original) { instanced = false; }
	}
	public sealed class MeshRenderer : Renderer { }

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public Color color = Color.white;
	}

	// Plays for its duration (forever when looping); alive while playing and for a particle
	// lifetime after it stops emitting, unless cleared.
	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		bool playing;
		float startedAt, stoppedAt = float.NegativeInfinity;

		public bool isPlaying { get { return playing && (loop || Time.time < startedAt + duration); } }
		public float time { get { return playing ? Time.time - startedAt : 0f; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (!isPlaying) { playing = true; startedAt = Time.time; }
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			if (isPlaying) stoppedAt = Time.time;
			else if (playing) stoppedAt = startedAt + duration;
			playing = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			stoppedAt = float.NegativeInfinity;
			// Clearing a playing system restarts its duration count here; in Unity, Clear only
			// removes the particles and leaves the playback time as it was.
			if (playing) startedAt = Time.time;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Clear(false);
		}
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			bool alive;
			if (isPlaying) alive = true;
			else
			{
				float end = playing ? startedAt + duration : stoppedAt;
				alive = Time.time < end + startLifetime;
			}
			if (!alive && withChildren) foreach (ParticleSystem p in Children()) if (p.IsAlive(false)) return true;
			return alive;
		}
		List<ParticleSystem> Children()
		{
			List<ParticleSystem> list = new List<ParticleSystem>();
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) list.Add(p);
			return list;
		}
		internal override void EngineEnable() { if (playOnAwake) Play(false); }
		internal override void AfterCopy(Component original) { playing = false; stoppedAt = float.NegativeInfinity; }
	}

	// Viewport mapping from the camera's position (rotation ignored), field of view or
	// orthographic size, and aspect (the screen's unless set).
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		float aspectField = -1f;
		public float aspect
		{
			get { return aspectField > 0 ? aspectField : (float)Screen.width / Screen.height; }
			set { aspectField = value; }
		}

		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeight(v.z), hw = hh * aspect;
			return transform.position + new Vector3((v.x - 0.5f) * 2f * hw, (v.y - 0.5f) * 2f * hh, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float hh = HalfHeight(d.z), hw = hh * aspect;
			if (hh == 0f) return new Vector3(0.5f, 0.5f, d.z);
			return new Vector3(d.x / (2f * hw) + 0.5f, d.y / (2f * hh) + 0.5f, d.z);
		}
	}
}
