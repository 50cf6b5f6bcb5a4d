// Stand-in for UnityEngine's Time (Unity engine API): one fixed step a frame, scaled by timeScale, deterministic.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;        // scaled
		internal static double s_realtime;    // unscaled
		static int s_frameCount;
		static float s_deltaTime;
		static float s_unscaledDeltaTime;
		static float s_timeScale = 1f;
		static float s_fixedDeltaTime = 0.02f;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
		public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value; } }

		internal static void advance(float step)
		{
			s_frameCount++;
			s_unscaledDeltaTime = step;
			s_deltaTime = step * s_timeScale;
			s_time += (double)step * s_timeScale;
			s_realtime += step;
		}

		internal static void reset()
		{
			s_time = s_realtime = 0;
			s_frameCount = 0;
			s_deltaTime = s_unscaledDeltaTime = 0f;
			s_timeScale = 1f;
			s_fixedDeltaTime = 0.02f;
		}
	}
}
