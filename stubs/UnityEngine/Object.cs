// Stand-in for the Unity engine's Object: name, instance id, destroyed-equals-null, finding, copying and destroying objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		string mName = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.gameObject != null ? c.gameObject.name : mName; }
			set { Component c = this as Component; if (c != null && (object)c.gameObject != null) c.gameObject.name = value; else mName = value; }
		}

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		// At the end of the frame, or at once outside a frame.
		public static void Destroy(Object obj)
		{
			if (Engine.inFrame) Engine.doomed.Add(obj);
			else DestroyImmediate(obj);
		}

		// A GameObject takes its children and components with it; a Transform stays.
		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) go.DestroyTree();
			else if (c == null) obj.destroyed = true;
			else if (!(c is Transform)) c.gameObject.Remove(c);
		}

		// A root copy "<name>(Clone)" of the object's tree (see CopyValue); awake at once if active. Returns the copy of original.
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = go.Copy(map, null);
			copy.name = go.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (copy.activeInHierarchy && !Engine.building) copy.Activate(true, true);
			return (Object)map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		// Instance fields of the class and its bases up to MonoBehaviour (enabled too), but [NonSerialized] ones.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized) f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), map));
			if (from is Behaviour) ((Behaviour)to).mEnabled = ((Behaviour)from).mEnabled;
		}

		// Objects in the copied tree go to their copies, other objects, strings and values are shared; arrays, List<T>
		// and [Serializable] classes of the game are copied, element by element or field by field. Anything else
		// (dictionaries, delegates, plain classes) is not copied: the copy keeps its own (mine), as in Unity.
		static object CopyValue(object v, object mine, Dictionary<object, object> map)
		{
			object found;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out found)) return found;
			if (v is Object) return v;
			Type type = v.GetType();
			if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = type.IsArray ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(type, v);
				for (int i = 0; i < list.Count; i++) list[i] = CopyValue(list[i], list[i], map);
				return list;
			}
			if (!type.IsSerializable || v is IEnumerable || v is Delegate || type.Assembly == typeof(object).Assembly) return mine;
			object copy = map[v] = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			CopyFields(v, copy, map);
			return copy;
		}

		// Marks the root so that a scene load keeps it.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		// Live objects on active GameObjects, in creation order.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.live)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}

	public class HideInInspector : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
