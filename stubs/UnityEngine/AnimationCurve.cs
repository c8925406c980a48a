// Stand-in for UnityEngine.AnimationCurve and Keyframe: a curve through keys with tangents.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>
		/// Cubic Hermite between the two keys around time, held flat before the first key and
		/// after the last.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) return last.value;

			int i = 0;
			while (keys[i + 1].time < time) i++;
			Keyframe k0 = keys[i];
			Keyframe k1 = keys[i + 1];
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
