// Stand-in for UnityEngine.Component: a part of a GameObject, reaching its siblings.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Component, there is no CompareTag, BroadcastMessage or SendMessageUpwards
	/// here.
	/// </summary>
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool enabledState;
		internal bool started;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set { if (go != null) go.name = value; else base.name = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T[] GetComponents<T>() { return go.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	}
}
