// Stand-in for UnityEngine.Object: identity, the engine's null for destroyed objects, and the
// static calls that make, copy, keep and destroy objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID = 1;
		readonly int instanceID = nextInstanceID++;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID() { return instanceID; }

		public override string ToString() { return name; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }

		public override int GetHashCode() { return instanceID; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Runtime.Instantiate(original); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Instantiate(original); }

		/// <summary>
		/// Destroys the object at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj) { Runtime.QueueDestroy(obj); }

		public static void DestroyImmediate(Object obj) { Runtime.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keptOnLoad = true;
		}

		/// <summary>
		/// Every component of type T on an active object of the scene.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Runtime.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is T && !c.destroyed)
						found.Add((T)(Object)c);
				}
			}
			return found.ToArray();
		}
	}
}
