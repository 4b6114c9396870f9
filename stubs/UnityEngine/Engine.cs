// Stand-in for the Unity engine's player loop: the host steps frames, registers scene builders and reads the quit flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		// Builds a scene's objects by name; Awake and OnEnable come after the builder returns, as in a scene load.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool quitRequested { get; internal set; }

		internal static bool inFrame, building;
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static float fixedTime;
		static string nextScene;
		static AsyncOperation nextLoad;

		// One frame: Start, FixedUpdate (per fixedDeltaTime of scaled time), Update, coroutines, LateUpdate,
		// WaitForEndOfFrame coroutines, then the frame's Destroy calls and scene load.
		public static void Step(float deltaTime)
		{
			inFrame = true;
			Time.frameCount++;
			Time.realtimeSinceStartup += deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Running()) if (!m.started && Runs(m)) { m.started = true; GameObject.Call(m, "Start"); }
			for (; fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime) Send("FixedUpdate");
			Send("Update");
			Resume(false);
			Send("LateUpdate");
			Resume(true);
			inFrame = false;
			foreach (Object o in doomed.ToArray()) Object.DestroyImmediate(o);
			doomed.Clear();
			if (nextScene != null) Load();
		}

		// The app going to the background (true) or coming back (false): OnApplicationPause to the running scripts.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour m in Running()) GameObject.Call(m, "OnApplicationPause", paused);
		}

		// Frames of frameTime until seconds have passed (unscaled) or quit was asked.
		public static void RunFrames(float seconds, float frameTime = 1f / 30)
		{
			for (float t = 0; t < seconds - frameTime / 2 && !quitRequested; t += frameTime) Step(frameTime);
		}

		// Forgets every object, asset, scene builder, coroutine, the time and the loaded scene (for tests).
		public static void Reset()
		{
			// The scene's objects are destroyed as at a scene change (OnDisable, OnDestroy), so their scripts leave the game's static events.
			foreach (GameObject go in GameObject.live.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null) Object.DestroyImmediate(go);
			}
			foreach (GameObject go in GameObject.live)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			GameObject.live.Clear();
			Resources.assets.Clear();
			Scenes.Clear();
			routines.Clear();
			doomed.Clear();
			inFrame = building = quitRequested = false;
			nextScene = null;
			Application.loadedLevelName = "";
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = fixedTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
		}

		internal static AsyncOperation LoadScene(string name)
		{
			nextScene = name;
			nextLoad = new AsyncOperation();
			if (!inFrame) Load();
			return nextLoad;
		}

		// Unknown scene: says so and stays. Else every root but kept ones and prefabs goes, then the builder runs.
		static void Load()
		{
			string name = nextScene;
			nextScene = null;
			Action build;
			if (!Scenes.TryGetValue(name, out build)) { Console.WriteLine("cannot build scene " + name); return; }
			foreach (GameObject go in GameObject.live.ToArray()) if (go != null && go.transform.parent == null && !go.keep && !go.asset) go.DestroyTree();
			Application.loadedLevelName = name;
			Console.WriteLine("scene: " + name);
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in GameObject.live.ToArray()) if (go.transform.parent == null && go.activeInHierarchy) go.Activate(true, true);
			nextLoad.isDone = true;
		}

		static bool Runs(MonoBehaviour m) { return m != null && m.enabled && m.gameObject.activeInHierarchy; }

		// Awake scripts on active objects, enabled, in creation order.
		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.live)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && Runs((MonoBehaviour)c)) found.Add((MonoBehaviour)c);
			return found;
		}

		static void Send(string message) { foreach (MonoBehaviour m in Running()) if (m.started && Runs(m)) GameObject.Call(m, message); }

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
				if ((co.wait is WaitForEndOfFrame) == endOfFrame && (endOfFrame || co.ready)) co.Step();
			routines.RemoveAll(co => !co.alive);
		}
	}
}
