// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip and their enums (Unity engine API): clips by name, 1 s each, time advanced per frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 1f; } }

		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		WrapMode m_wrapMode = WrapMode.Default;
		List<AnimationClip> m_clips = new List<AnimationClip>();
		[NonSerialized] List<AnimationState> m_states = new List<AnimationState>();

		public WrapMode wrapMode
		{
			get { return m_wrapMode; }
			set
			{
				m_wrapMode = value;
				foreach (AnimationState s in m_states) s.wrapMode = value;
			}
		}

		// any name gets a state on first use
		public AnimationState this[string name] { get { return state(name); } }

		AnimationState state(string name)
		{
			// Any name gets a new state, even without a clip, unlike Unity, where an unknown name
			// gives null.
			AnimationState s = m_states.Find(x => x.name == name);
			if (s != null) return s;
			AnimationClip c = m_clips.Find(x => x.name == name);
			if (c == null && clip != null && clip.name == name) c = clip;
			s = new AnimationState { name = name, clip = c, wrapMode = c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : m_wrapMode };
			m_states.Add(s);
			return s;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = m_states.Find(x => x.name == name);
			return s != null && s.enabled;
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		// an already playing state is not rewound
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = state(animation);
			foreach (AnimationState other in m_states) {
				if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) stop(other);
			}
			s.enabled = true;
			// Always returns true, unlike Unity, which returns false when the animation cannot be
			// played.
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		/// <summary>
		/// Switches at once and ignores fadeLength, unlike Unity, which blends over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		static void stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		void OnEnable()
		{
			if (playAutomatically && clip != null) Play(clip.name);
		}

		// playing states advance by deltaTime * speed; Once/Default stop (rewound) at the end; Loop, PingPong and ClampForever keep counting (normalizedTime passes 1 each cycle, as Unity's legacy states do)
		void Update()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in m_states.ToArray()) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				float len = s.length;
				if (s.time < len) continue;
				if (s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever) stop(s);
			}
		}
	}
}
