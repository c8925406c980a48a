// Stand-in for UnityEngine.Mathf: the engine's float helpers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Mathf, there is no Round, Sqrt, Cos or Approximately here.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}
}
