// Stand-in for UnityEngine.Vector3: the engine's 3D vector maths.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0f) { }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		/// <summary>
		/// Turns the direction of a towards b by the angle between them and blends the lengths
		/// linearly, as the engine does; opposite directions turn about the z axis.
		/// </summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float ma = a.magnitude;
			float mb = b.magnitude;
			if (ma < 1e-5f || mb < 1e-5f)
				return Lerp(a, b, t);
			Vector3 na = a / ma;
			Vector3 nb = b / mb;
			float dot = Mathf.Clamp(Dot(na, nb), -1f, 1f);
			float angle = (float)Math.Acos(dot);
			float length = ma + (mb - ma) * t;
			if (angle < 1e-4f)
				return Lerp(na, nb, t).normalized * length;
			Vector3 dir;
			if (Math.PI - angle < 1e-4f)
			{
				Vector3 axis = Cross(na, new Vector3(0f, 0f, 1f));
				if (axis.magnitude < 1e-4f)
					axis = Cross(na, new Vector3(0f, 1f, 0f));
				dir = Quaternion.AngleAxis(angle * t * Mathf.Rad2Deg, axis.normalized) * na;
			}
			else
			{
				float s = (float)Math.Sin(angle);
				dir = na * ((float)Math.Sin((1f - t) * angle) / s) + nb * ((float)Math.Sin(t * angle) / s);
			}
			return dir * length;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		/// <summary>
		/// Equals uses the same 1e-5 tolerance as ==, unlike Unity, whose Equals compares the three
		/// components exactly.
		/// </summary>
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}
}
