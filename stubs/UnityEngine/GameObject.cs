// Stand-in for the Unity engine's GameObject: components, active state, finding by name or path, messages by name.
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

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { mActive = value; }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Call(c, "Awake");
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

		// Calls the named method (public or not, declared on the component's class or a base) if it has one; false if not.
		internal static bool Call(Component target, string methodName, params object[] args)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != methodName || n > args.Length) continue;
					try { m.Invoke(target, n == args.Length ? args : new object[0]); }
					catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
					return true;
				}
			return false;
		}

		internal void DestroyTree()
		{
			foreach (Transform child in mTransform.children.ToArray()) child.gameObject.DestroyTree();
			mTransform.Detach();
			foreach (Component c in components) c.destroyed = true;
			components.Clear();
			live.Remove(this);
			destroyed = true;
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

		public static GameObject FindGameObjectWithTag(string tag) { throw new NotImplementedException("Start"); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { throw new NotImplementedException("Start"); }
	}
}
