// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener (Unity engine API): playing prints "sound: <clip name>".
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool playOnAwake = true;
		bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			if (clip == null) return;
			m_playing = true;
			EngineHost.Print("sound: " + clip.name);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			EngineHost.Print("sound: " + clip.name);
		}

		public void Stop() { m_playing = false; }

		public void Pause() { m_playing = false; }

		void OnEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		void OnDisable() { m_playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
