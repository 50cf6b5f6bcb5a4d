// Stand-in for UnityEngine's Random (Unity engine API): Range as Unity's, from a seed the host sets so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random(0);

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		// max exclusive
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min + (int)System.Math.Floor(s_random.NextDouble() * (max - min));
		}

		// max inclusive
		public static float Range(float min, float max)
		{
			return min + (float)(s_random.Next() / (double)(int.MaxValue - 1)) * (max - min);
		}
	}
}
