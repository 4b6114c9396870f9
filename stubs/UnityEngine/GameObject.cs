// Stand-in for the Unity engine's GameObject: components, active state and its messages, finding by name or path, messages by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		readonly Transform mTransform;
		bool mActive = true;
		internal bool asset, keep; // on a root: a registered prefab (never active in the scene); kept across scene loads

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.gameObject = this;
			components.Add(mTransform);
			live.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && (mTransform.parent == null ? !asset : mTransform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			mActive = value;
			if (was != activeInHierarchy && !(value && Engine.building)) Activate(value, false);
		}

		// Over this object and its active children: Awake (once) and OnEnable, or OnDisable; onlyNew: only scripts not yet awake.
		internal void Activate(bool on, bool onlyNew)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null) continue;
				if (!m.awoken) { if (on) m.Wake(); }
				else if (m.enabled && !onlyNew) Call(m, on ? "OnEnable" : "OnDisable");
				// Deactivating an object stops its coroutines at once, as in Unity.
				if (!on) foreach (Coroutine co in Engine.routines) if (co.owner == m) co.done = true;
			}
			foreach (Transform child in mTransform.children.ToArray()) if (child.gameObject.mActive) child.gameObject.Activate(on, onlyNew);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy && !Engine.building) ((MonoBehaviour)c).Wake();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		public T GetComponentInChildren<T>()
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), false, found);
			return found.Count > 0 ? (T)(object)found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), includeInactive, found);
			return found.ConvertAll(c => (T)(object)c).ToArray();
		}

		// Depth first over this object and its children; inactive ones only when asked.
		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in mTransform.children) child.gameObject.Collect(type, includeInactive, found);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) received |= Call(c, methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The named method (public or not, declared on the type or a base below Component) taking at most argCount arguments, or null; cached.
		internal static MethodInfo Method(Type type, string methodName, int argCount)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, methodName, argCount), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.GetParameters().Length <= argCount) { found = m; break; }
			return methods[(type, methodName, argCount)] = found;
		}

		// Calls the named method if the component has one; false if not.
		internal static bool Call(Component target, string methodName, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), methodName, args.Length);
			if (m == null) return false;
			try { m.Invoke(target, m.GetParameters().Length == args.Length ? args : new object[0]); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		internal void DestroyTree()
		{
			foreach (Transform child in mTransform.children.ToArray()) child.gameObject.DestroyTree();
			foreach (Component c in components.ToArray()) Remove(c);
			mTransform.Detach();
			live.Remove(this);
			destroyed = true;
		}

		// OnDisable (if it was enabled) and OnDestroy for a script that was awake.
		internal void Remove(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.awoken)
			{
				if (m.enabled && activeInHierarchy) Call(m, "OnDisable");
				Call(m, "OnDestroy");
			}
			components.Remove(c);
			c.destroyed = true;
		}

		// A copy of this tree (each object active or not as its original), not awake yet; map gets each original GameObject and component with its copy.
		internal GameObject Copy(Dictionary<object, object> map, Transform parent)
		{
			GameObject g = new GameObject(name) { mActive = mActive, layer = layer, tag = tag };
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			g.transform.localScale = transform.localScale;
			map[this] = g;
			map[transform] = g.transform;
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in mTransform.children) child.gameObject.Copy(map, g.transform);
			return g;
		}

		// An active object by name, or by path "a/b" (a leading "/" means from a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject go in live)
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && parts[i].Length > 0 && (object)t != null && t.name == parts[i]; i--) t = t.parent;
				if (i < 0 || (i == 0 && parts[0].Length == 0 && (object)t == null)) return go;
			}
			return null;
		}

		// Active objects with the tag, in creation order.
		public static GameObject FindGameObjectWithTag(string tag) { return live.Find(go => go.tag == tag && go.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return live.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray(); }
	}
}
