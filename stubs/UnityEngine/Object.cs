// Stand-in for the Unity engine (not this project's): objects, components and the scene graph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object o)
		{
			if (Dead(o)) return;
			var c = o as Component;
			if (o is GameObject) ((GameObject)o).Remove();
			if (c == null) { o.destroyed = true; return; }
			if (c.gameObject.activeInHierarchy && c is Behaviour && ((Behaviour)c).enabled && c.awoken) c.Call("OnDisable");
			if (c.awoken) c.Call("OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		public static void DestroyImmediate(Object o) { Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
		{
			return Engine.objects.Where(g => !g.asset && (includeInactive || g.activeInHierarchy)).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>Clones the whole hierarchy; fields that point inside the original point at the copies.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			// Every instance field declared below Component is copied, private and unserialized
			// ones too, unlike Unity, which copies serialized data only; lists and other
			// collections are shared rather than copied, and only arrays of objects are cloned.
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			// The clone is always made active, unlike Unity, where a clone of an inactive original
			// stays inactive.
			copy.active = true;
			Engine.Wake(copy);
			return map[original];
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (v is Object && map.TryGetValue((Object)v, out mapped)) return mapped;
			var arr = v as Array;
			if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
			{
				var n = (Array)arr.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			return v;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			foreach (Component c in src.components.Where(c => !(c is Transform)))
			{
				var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Only the name is returned, unlike Unity, which appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, asset, keep;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in types) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
			{
				if (value) Engine.Wake(this);
				else Engine.Sleep(this);
			}
		}

		public static GameObject Find(string name)
		{
			// The name is matched whole, unlike Unity, which also accepts a slash-separated path.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && !Engine.building) c.Wake();
			return c;
		}

		public Component GetComponent(Type t) { return components.FirstOrDefault(t.IsInstanceOfType); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.OfType<MonoBehaviour>().ToArray())
				received |= c.Call(methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
		}

		internal void Remove()
		{
			if (activeInHierarchy) Engine.Sleep(this);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
			foreach (Component c in components) { if (c.awoken) c.Call("OnDestroy"); c.destroyed = true; }
			destroyed = true;
			transform.SetParent(null);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }

		internal void Wake()
		{
			if (!awoken) { awoken = true; Call("Awake"); }
			var b = this as Behaviour;
			if (b != null && b.enabled) Call("OnEnable");
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Calls the most derived method of that name, as Unity calls its messages; false when there is none.</summary>
		internal bool Call(string method, object value = null, bool withValue = false)
		{
			MethodInfo[] found;
			if (!methods.TryGetValue((GetType(), method), out found))
			{
				found = new MethodInfo[2];
				for (Type t = GetType(); t != null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length < 2 && found[m.GetParameters().Length] == null)
							found[m.GetParameters().Length] = m;
				methods[(GetType(), method)] = found;
			}
			MethodInfo target = withValue && found[1] != null ? found[1] : found[0];
			if (target == null) return false;
			try
			{
				object result = target.Invoke(this, target.GetParameters().Length == 1 ? new[] { value } : null);
				var routine = result as IEnumerator;
				if (routine != null && this is MonoBehaviour) ((MonoBehaviour)this).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public void SetParent(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Only direct children are searched and the name is matched whole, unlike Unity, which
		/// accepts a slash-separated path.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

		/// <summary>World position: the parent's position plus the local offset.</summary>
		public Vector3 position
		{
			// Parent rotation and scale are ignored, unlike Unity, whose world position applies
			// them.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>The direction the local rotation points +z to (pitch x, then heading y).</summary>
		public Vector3 forward
		{
			get
			{
				// Only this transform's own angles count, unlike Unity, whose forward includes the
				// parents' rotations.
				float x = localEulerAngles.x * Mathf.Deg2Rad, y = localEulerAngles.y * Mathf.Deg2Rad;
				return new Vector3(Mathf.Sin(y) * Mathf.Cos(x), -Mathf.Sin(x), Mathf.Cos(y) * Mathf.Cos(x));
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
