// Stand-in for the Unity engine: AudioClip and AudioSource. No sound is made; a source is
// playing for its clip's length (or until stopped, when it loops).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		float playingUntil = -1f;
		bool playing;

		// Sound runs on real time, as in Unity: pausing by timeScale does not stop it.
		public bool isPlaying
		{
			get { return playing && (loop || Time.realtimeSinceStartup < playingUntil); }
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			playingUntil = Time.realtimeSinceStartup + clip.length / (pitch > 0 ? pitch : 1f);
		}
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void EngineEnable() { if (playOnAwake) Play(); }
		internal override void EngineDisable() { Stop(); }
		internal override void AfterCopy(Component original) { playing = false; }
	}
}
