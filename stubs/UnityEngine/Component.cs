// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, and the coroutines and their yield types.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		// OnEnable/OnDisable when an awake script on an active object changes.
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null && m.awoken && gameObject.activeInHierarchy) GameObject.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake()
		{
			GameObject.Call(this, "Awake");
			awoken = true;
			if (enabled) GameObject.Call(this, "OnEnable");
		}

		// The first step runs at once, as in Unity.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)GameObject.Method(GetType(), methodName, 0).Invoke(this, null));
		}

		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine co in Engine.routines) if (co.routine == routine) co.done = true; }
	}

	public class YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// A running coroutine: it stops when done, stopped, or when its script is destroyed or its object inactive.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal Coroutine waiter;
		internal bool done;
		internal int frame;
		internal float until;

		internal bool alive { get { return !done && owner != null && owner.gameObject.activeInHierarchy; } }

		// Resumes after Update of a later frame once what it yielded is over (WaitForEndOfFrame: see Engine).
		internal bool ready
		{
			get
			{
				Coroutine c = wait as Coroutine;
				AsyncOperation op = wait as AsyncOperation;
				return frame < Time.frameCount && (c != null ? c.done : op != null ? op.isDone : wait is WaitForSeconds ? Time.time >= until : true);
			}
		}

		internal void Step()
		{
			if (!alive) { done = true; return; }
			frame = Time.frameCount;
			if (!routine.MoveNext())
			{
				done = true;
				if (waiter != null) waiter.Step();
				return;
			}
			wait = routine.Current;
			if (wait is IEnumerator) wait = owner.StartCoroutine((IEnumerator)wait);
			if (wait is Coroutine) ((Coroutine)wait).waiter = this;
			if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
		}
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
