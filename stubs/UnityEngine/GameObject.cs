// Stand-in for UnityEngine.GameObject: a named object holding components under a transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool suspended;
		internal bool keptOnLoad;
		bool active = true;

		public int layer;
		/// <summary>
		/// Any string is accepted as the tag in this stub, unlike Unity, whose tag setter throws
		/// for a tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Runtime.Created(this);
			Transform t = new Transform();
			Attach(t);
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!active || isAsset || destroyed) return false;
				Transform p = transform.parent;
				return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Runtime.ActiveChanged(this, was);
		}

		internal void SetActiveSilently(bool value) { active = value; }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Runtime.Registered(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Runtime.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed) found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		bool ActiveInTree()
		{
			if (!active) return false;
			Transform p = transform.parent;
			return ReferenceEquals(p, null) || p.gameObject.ActiveInTree();
		}

		/// <summary>
		/// Depth first from this object; inactive objects only when includeInactive.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.ActiveInTree()) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>
		/// The first active object of the scene with that name.
		/// </summary>
		public static GameObject Find(string name)
		{
			// Names are compared whole here, so a name with slashes matches only an object
			// literally called that, unlike Unity, which reads slashes as a path down the
			// hierarchy.
			foreach (GameObject go in Runtime.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name on every script of this object, disabled or not,
		/// whatever its access.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
					Runtime.Call(c, methodName, value);
			}
		}
	}
}
