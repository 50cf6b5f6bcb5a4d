// Stand-in for UnityEngine's AudioClip and AudioSource (Unity engine API): playing prints "sound: <clip name>".
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake = true;

		public void Play()
		{
			if (clip == null) return;
			EngineHost.Print("sound: " + clip.name);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			EngineHost.Print("sound: " + clip.name);
		}

		public void Stop() { }

		public void Pause() { }

		void OnEnable()
		{
			if (playOnAwake && clip != null) Play();
		}
	}
}
