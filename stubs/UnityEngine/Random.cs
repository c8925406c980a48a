// Stand-in for UnityEngine.Random: the engine's random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// A float from min to max, both included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		/// <summary>
		/// An int from min included to max excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}
}
