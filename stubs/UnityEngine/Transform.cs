// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent-child tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionField = Vector3.zero;
		internal Quaternion localRotationField = Quaternion.identity;
		internal Vector3 localScaleField = Vector3.one;
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return localPositionField; }
			set { localPositionField = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationField; }
			set { localRotationField = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleField; }
			set { localScaleField = value; }
		}

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return ReferenceEquals(parentField, null) ? this : parentField.root; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(parentField, null) ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentField, null) ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = ReferenceEquals(parentField, null) ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentField, null) ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = ReferenceEquals(parentField, null) ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>
		/// With worldPositionStays the object keeps where it is in the world, as the engine does
		/// for "transform.parent = p".
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			// This stub does not refuse a new parent that is the transform itself or one of its
			// descendants, which the engine does not allow.
			if (ReferenceEquals(newParent, parentField)) return;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;

			if (!ReferenceEquals(parentField, null))
				parentField.children.Remove(this);
			parentField = newParent;
			if (!ReferenceEquals(newParent, null))
				newParent.children.Add(this);

			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = ReferenceEquals(newParent, null) ? Vector3.one : newParent.lossyScale;
				localScaleField = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
			}
			Runtime.ActiveChanged(gameObject, wasActive);
		}
	}
}
