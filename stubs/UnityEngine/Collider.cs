// Stand-in for UnityEngine.Collider and BoxCollider: trigger boxes, tested in the XY plane by
// Runtime.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box's corners in world space, as the rectangle that holds them.
		/// </summary>
		internal Rect WorldRect()
		{
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = center + new Vector3((i % 2 == 0 ? -0.5f : 0.5f) * size.x, (i < 2 ? -0.5f : 0.5f) * size.y, 0f);
				Vector3 p = transform.TransformPoint(corner);
				minX = Mathf.Min(minX, p.x);
				minY = Mathf.Min(minY, p.y);
				maxX = Mathf.Max(maxX, p.x);
				maxY = Mathf.Max(maxY, p.y);
			}
			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}
	}
}
