// Stand-in for UnityEngine.Quaternion: rotations, with the engine's Euler order (z, then x, then y).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion qx = AngleAxis(x, new Vector3(1f, 0f, 0f));
			Quaternion qy = AngleAxis(y, new Vector3(0f, 1f, 0f));
			Quaternion qz = AngleAxis(z, new Vector3(0f, 0f, 1f));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		/// <summary>
		/// Angles in degrees from 0 to 360, read back in the order that Euler builds them.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalized(this);
				float sinX = 2f * (q.w * q.x - q.y * q.z);
				sinX = Mathf.Clamp(sinX, -1f, 1f);
				float ex, ey, ez;
				if (Math.Abs(sinX) > 0.9999f)
				{
					ex = (float)Math.Asin(sinX);
					ey = (float)Math.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
					ez = 0f;
				}
				else
				{
					ex = (float)Math.Asin(sinX);
					ey = (float)Math.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
					ez = (float)Math.Atan2(2f * (q.x * q.y + q.w * q.z), 1f - 2f * (q.x * q.x + q.z * q.z));
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float Wrap(float a)
		{
			a %= 360f;
			if (a < 0f) a += 360f;
			if (a >= 359.9995f || a == 0f) a = 0f;
			return a;
		}

		static Quaternion Normalized(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (m < 1e-6f) return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Prints the Euler angles in this stub, unlike Unity, which prints the four components x,
		/// y, z and w.
		/// </summary>
		public override string ToString() { return eulerAngles.ToString(); }
	}
}
