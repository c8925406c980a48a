// Stand-in for UnityEngine.Color: an RGBA colour with float channels.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Color: no arithmetic operators, no Lerp.
	/// </summary>
	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}
}
