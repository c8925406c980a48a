// Stand-in for the engine's player loop: object lifecycle messages, coroutines, delayed calls,
// triggers, destruction at the end of the frame, scene loading and prefab copies.
// Step, Reset and SendApplicationPause are the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Runtime
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Action> later = new List<Action>();
		static Dictionary<long, BoxCollider[]> touching = new Dictionary<long, BoxCollider[]>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> deferred;
		static int assetDepth;
		static int frame;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		/// <summary>
		/// The host's part: one frame of dt seconds.
		/// </summary>
		public static void Step(float dt)
		{
			frame++;
			Time.deltaTime = dt;
			Time.time += dt;

			foreach (Action a in later.ToArray())
			{
				later.Remove(a);
				a();
			}

			Triggers();

			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.destroyed || !b.enabledState || b.started) continue;
				b.started = true;
				object result = Call(b, "Start", null);
				if (result is IEnumerator)
					StartCoroutine(b, (IEnumerator)result);
			}

			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && b.enabledState && !b.destroyed)
					Call(b, "Update", null);
			}

			foreach (Invocation inv in invocations.ToArray())
			{
				if (inv.target.destroyed)
				{
					invocations.Remove(inv);
					continue;
				}
				if (Time.time < inv.time) continue;
				if (inv.repeat > 0f)
					inv.time += inv.repeat;
				else
					invocations.Remove(inv);
				Call(inv.target, inv.method, null);
			}

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.lastFrame == frame || !c.Ready(Time.time)) continue;
				c.Step(frame, Time.time);
			}
			coroutines.RemoveAll(c => c.done);

			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && b.enabledState && !b.destroyed)
					Call(b, "LateUpdate", null);
			}

			// An OnDestroy may destroy more; those go in the same frame.
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}

			SceneManagement.SceneManager.LoadPending();
			Input.EndFrame();
		}

		/// <summary>
		/// The host's part: drops every object, kept ones too, and every pending call; time starts
		/// again at 0.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (ReferenceEquals(go.transform.parent, null))
					DestroyNow(go);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			later.Clear();
			touching = new Dictionary<long, BoxCollider[]>();
			deferred = null;
			Time.time = 0f;
			Time.deltaTime = 0f;
			SceneManagement.SceneManager.Clear();
		}

		/// <summary>
		/// The host's part: the application goes to the background (true) or comes back (false).
		/// </summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.enabledState && !b.destroyed)
					Call(b, "OnApplicationPause", paused);
			}
		}

		internal static void SendApplicationQuit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed)
					Call(b, "OnApplicationQuit", null);
			}
		}

		internal static void Later(Action action) { later.Add(action); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed) yield return go;
			}
		}

		internal static void Created(GameObject go)
		{
			if (assetDepth > 0)
			{
				go.isAsset = true;
				return;
			}
			objects.Add(go);
		}

		internal static void Registered(Component c)
		{
			if (c is MonoBehaviour && !c.go.isAsset)
				behaviours.Add((MonoBehaviour)c);
		}

		internal static void Added(Component c)
		{
			if (c.go.isAsset || c.go.suspended) return;
			Activate(c);
		}

		/// <summary>
		/// Awake once the object is active, then OnEnable when the script is enabled. While a
		/// scene is being built both wait until it is complete.
		/// </summary>
		static void Activate(Component c)
		{
			if (c.destroyed || c.go.isAsset || c.go.suspended) return;
			if (deferred != null)
			{
				if (!deferred.Contains(c)) deferred.Add(c);
				return;
			}
			if (!c.go.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Call(c, "Awake", null);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledField && !b.enabledState && !b.destroyed && b.go.activeInHierarchy)
			{
				b.enabledState = true;
				if (b is MonoBehaviour) Call(b, "OnEnable", null);
			}
		}

		static void Deactivate(Component c)
		{
			if (!c.enabledState) return;
			c.enabledState = false;
			if (c is MonoBehaviour)
			{
				Call(c, "OnDisable", null);
				StopCoroutines((MonoBehaviour)c);
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (!wasActive && now) ActivateTree(go);
			else if (wasActive && !now) DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray()) Activate(c);
			foreach (Transform child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Deactivate(c);
			foreach (Transform child in go.transform.children.ToArray()) DeactivateTree(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go == null || !b.awoken || !b.go.activeInHierarchy) return;
			if (b.enabledField)
			{
				b.enabledState = true;
				if (b is MonoBehaviour) Call(b, "OnEnable", null);
			}
			else
			{
				// Disabling a script also stops its coroutines here, through Deactivate, while
				// Unity keeps a disabled script's coroutines running and stops them only when the
				// object is deactivated or the script destroyed.
				Deactivate(b);
			}
		}

		/// <summary>
		/// Builds a scene: objects made by build get their Awake and OnEnable once it returns, in
		/// the order they were made.
		/// </summary>
		internal static void BuildScene(Action build)
		{
			deferred = new List<Component>();
			try
			{
				build();
			}
			finally
			{
				List<Component> made = deferred;
				deferred = null;
				foreach (Component c in made) Activate(c);
			}
		}

		/// <summary>
		/// Builds a prefab or another asset: its objects belong to no scene and get no messages.
		/// </summary>
		internal static T BuildAsset<T>(Func<T> build)
		{
			assetDepth++;
			try
			{
				return build();
			}
			finally
			{
				assetDepth--;
			}
		}

		internal static void UnloadScene()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.keptOnLoad)
					DestroyNow(go);
			}
		}

		internal static void QueueDestroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !destroyQueue.Contains(o))
				destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				DeactivateTree(go);
				DestroyTree(go);
				Transform p = go.transform.parent;
				if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				Deactivate(c);
				if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy", null);
				c.destroyed = true;
				c.go.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
				return;
			}
			o.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy", null);
				c.destroyed = true;
				behaviours.Remove(c as MonoBehaviour);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			try
			{
				c.Step(frame, Time.time);
			}
			catch (Exception e)
			{
				c.done = true;
				Console.Error.WriteLine(e);
			}
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == owner || ReferenceEquals(c.owner, owner)) c.done = true;
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invocations.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		/// <summary>
		/// Calls a script's method by name, whatever its access: with the argument when it takes
		/// one, else without. An exception is printed and the frame goes on, as in the engine.
		/// </summary>
		internal static object Call(Component target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg != null);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				// Unity logs the exception through its own Debug log, while this stub writes it to
				// standard error and lets the frame continue.
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					int count = m.GetParameters().Length;
					if (withArg && count == 1 && found == null) found = m;
					if (count == 0 && none == null) none = m;
				}
				if (found != null || (!withArg && none != null)) break;
			}
			found = found ?? none;
			methods[key] = found;
			return found;
		}

		/// <summary>
		/// Overlapping boxes in the XY plane send OnTriggerEnter, then OnTriggerStay each frame,
		/// then OnTriggerExit, to the scripts on both objects.
		/// </summary>
		static void Triggers()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					if (box != null && box.enabled) boxes.Add(box);
				}
			}
			Dictionary<long, BoxCollider[]> pairs = new Dictionary<long, BoxCollider[]>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Rect a = boxes[i].WorldRect();
				for (int j = i + 1; j < boxes.Count; j++)
				{
					if (boxes[i].go == boxes[j].go) continue;
					Rect b = boxes[j].WorldRect();
					// Any two enabled boxes on different objects count, with no Rigidbody and no
					// trigger flag read, unlike Unity, which sends trigger messages only when one
					// collider is a trigger and one of the objects has a Rigidbody.
					if (a.x > b.x + b.width || b.x > a.x + a.width || a.y > b.y + b.height || b.y > a.y + a.height) continue;
					pairs[PairKey(boxes[i], boxes[j])] = new BoxCollider[] { boxes[i], boxes[j] };
				}
			}
			foreach (KeyValuePair<long, BoxCollider[]> pair in pairs)
			{
				string message = touching.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
				Touch(pair.Value[0], pair.Value[1], message);
			}
			foreach (KeyValuePair<long, BoxCollider[]> pair in touching)
			{
				if (!pairs.ContainsKey(pair.Key)) Touch(pair.Value[0], pair.Value[1], "OnTriggerExit");
			}
			touching = pairs;
		}

		static long PairKey(Component a, Component b)
		{
			long x = a.GetInstanceID();
			long y = b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		static void Touch(BoxCollider a, BoxCollider b, string message)
		{
			if (!a.destroyed && !a.go.destroyed) Send(a.go, message, b);
			if (!b.destroyed && !b.go.destroyed) Send(b.go, message, a);
		}

		static void Send(GameObject go, string message, Collider other)
		{
			foreach (Component c in go.components.ToArray())
			{
				// Only enabled scripts get trigger messages in this stub, while Unity also sends
				// them to disabled scripts.
				if (c is MonoBehaviour && c.enabledState && !c.destroyed) Call(c, message, other);
			}
		}

		/// <summary>
		/// A copy of the object's whole tree: every component with its public and serialized
		/// fields, references into the tree pointed at the copies, as the engine copies prefabs.
		/// </summary>
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs)
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			SetSuspended(copy, false);
			if (!copy.isAsset) ActivateTree(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.suspended = true;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActiveSilently(source.activeSelf);
			Transform t = copy.transform;
			t.parentField = parent;
			if (!ReferenceEquals(parent, null)) parent.children.Add(t);
			t.localPositionField = source.transform.localPositionField;
			t.localRotationField = source.transform.localRotationField;
			t.localScaleField = source.transform.localScaleField;
			map[source] = copy;
			map[source.transform] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)n).enabledField = b.enabledField;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, t, map, pairs);
			return copy;
		}

		static void SetSuspended(GameObject go, bool value)
		{
			go.suspended = value;
			foreach (Transform child in go.transform.children) SetSuspended(child.gameObject, value);
		}

		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!Serialized(f.FieldType)) continue;
					f.SetValue(target, Map(f.GetValue(source), map));
				}
			}
		}

		static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return Attribute.IsDefined(t, typeof(SerializableAttribute));
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Delegate)
			{
				Delegate d = (Delegate)value;
				if (d.Target != null && map.TryGetValue(d.Target, out mapped))
					return Delegate.CreateDelegate(t, mapped, d.Method);
				return value;
			}
			if (value is Array)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(Map(item, map));
				return copy;
			}
			if (t.IsValueType) return value;
			// A plain object is copied field by field, private and non-serialized fields included,
			// while Unity copies only the serialized fields of such nested classes.
			object clone = RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null; bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(clone, Map(f.GetValue(value), map));
			}
			return clone;
		}
	}
}
