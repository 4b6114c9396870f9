// Stand-in for the Unity engine's Application, Resources, Debug and Time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		// UNITY_PLATFORM (e.g. Android, for its back key), else a standalone Windows player.
		public static RuntimePlatform platform
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
				return string.IsNullOrEmpty(name) ? RuntimePlatform.WindowsPlayer : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), name);
			}
		}

		// UNITY_DATA_PATH, else the folder of the program.
		public static string dataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				return string.IsNullOrEmpty(p) ? AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') : p;
			}
		}

		// dataPath/StreamingAssets, as on the Windows player.
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		// UNITY_PERSISTENT_DATA_PATH, else dataPath/persistent; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(dataPath, "persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string loadedLevelName { get; internal set; } = "";

		// At the end of the frame (at once outside a frame), through Engine.Scenes.
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadScene(name); }

		public static void Quit()
		{
			Engine.quitRequested = true;
			Console.WriteLine("quit");
		}
	}

	// Assets are what the host registers by path; nothing to unload.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// A GameObject registered here is a prefab: never active in the scene, so not found, woken or updated.
		public static void Register(string path, Object obj)
		{
			assets[path] = obj;
			if (obj is GameObject) ((GameObject)obj).asset = true;
		}

		public static Object Load(string path)
		{
			Object found;
			assets.TryGetValue(path, out found);
			return found;
		}

		// The asset if it is of the type, or a prefab's component of it; else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			if (found is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) return ((GameObject)found).GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		// Every live object of the type, inactive ones too.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.live)
			{
				if (go is T) found.Add(go as T);
				foreach (Component c in go.components) if (c is T) found.Add(c as T);
			}
			return found.ToArray();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	// Advanced by Engine.Step: realtimeSinceStartup by the frame times given, time and deltaTime scaled.
	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		internal static int frameCount;
	}
}
