// Stand-in for UnityEngine's ParticleSystem and ParticleEmitter (Unity engine API): no particles, only the play state and time (duration 1 s).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public Color startColor = Color.white;
		public float gravityModifier;
		public int maxParticles = 1000;
		public float playbackSpeed = 1f;
		float m_duration = 1f;
		float m_time;
		bool m_playing;
		bool m_paused;

		public float duration { get { return m_duration; } }
		public float time { get { return m_time; } set { m_time = value; } }
		public bool isPlaying { get { return m_playing; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (!m_playing && !m_paused) m_time = 0f;
			m_playing = true;
			m_paused = false;
			if (withChildren) foreach (ParticleSystem ps in children()) ps.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			m_playing = m_paused = false;
			if (withChildren) foreach (ParticleSystem ps in children()) ps.Stop(false);
		}

		public void Pause() { Pause(true); }

		public void Pause(bool withChildren)
		{
			m_playing = false;
			m_paused = true;
			if (withChildren) foreach (ParticleSystem ps in children()) ps.Pause(false);
		}

		// fast-forwards to t from the start and pauses there
		public void Simulate(float t) { Simulate(t, true); }

		public void Simulate(float t, bool withChildren)
		{
			m_time = 0f;
			m_playing = false;
			m_paused = true;
			advance(t);
			if (withChildren) foreach (ParticleSystem ps in children()) ps.Simulate(t, false);
		}

		ParticleSystem[] children()
		{
			ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>(true);
			return System.Array.FindAll(all, ps => !ReferenceEquals(ps.gameObject, gameObject));
		}

		void advance(float dt)
		{
			m_time += dt;
			if (m_time < m_duration) return;
			if (loop) {
				m_time %= m_duration;
			} else {
				// With no particles here, a non-looping system stops as soon as its duration ends,
				// whereas Unity keeps isPlaying true until the last particle dies.
				m_time = m_duration;
				m_playing = false;
				m_paused = false;
			}
		}

		void OnEnable()
		{
			if (playOnAwake) Play(false);
		}

		void OnDisable() { Stop(false); }

		void Update()
		{
			if (m_playing) advance(Time.deltaTime * playbackSpeed);
		}
	}

	// the legacy emitter: only its switches
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
