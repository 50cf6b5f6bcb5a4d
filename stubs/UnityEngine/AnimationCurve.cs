// Stand-in for UnityEngine's AnimationCurve and Keyframe (Unity engine API), written from the game's and NGUI tweens' calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		// kept sorted by time
		List<Keyframe> m_keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return m_keys.ToArray(); }
			set
			{
				m_keys = new List<Keyframe>(value);
				m_keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		// replaces the key at index; if another key already sits at key.time the old key's time is kept. Returns the key's new index.
		public int MoveKey(int index, Keyframe key)
		{
			float oldTime = m_keys[index].time;
			m_keys.RemoveAt(index);
			for (int i = 0; i < m_keys.Count; i++) {
				if (m_keys[i].time == key.time) { key.time = oldTime; break; }
			}
			int at = 0;
			while (at < m_keys.Count && m_keys[at].time < key.time) at++;
			m_keys.Insert(at, key);
			return at;
		}

		// cubic Hermite between neighbouring keys, clamped outside the keys
		public float Evaluate(float time)
		{
			int n = m_keys.Count;
			if (n == 0) return 0f;
			if (time <= m_keys[0].time) return m_keys[0].value;
			if (time >= m_keys[n - 1].time) return m_keys[n - 1].value;
			int i = 0;
			while (time > m_keys[i + 1].time) i++;
			Keyframe k0 = m_keys[i];
			Keyframe k1 = m_keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;   // stepped
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
