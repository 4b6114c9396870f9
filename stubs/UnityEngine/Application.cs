// Stand-in for the Unity engine's Application, Resources, Debug and Time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

		// UNITY_DATA_PATH, else the folder of the program.
		public static string dataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				return string.IsNullOrEmpty(p) ? AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') : p;
			}
		}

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

		public static string loadedLevelName { get { throw new NotImplementedException("Start"); } }
		public static void LoadLevel(string name) { throw new NotImplementedException("Start"); }
		public static AsyncOperation LoadLevelAsync(string name) { throw new NotImplementedException("Start"); }
		public static void Quit() { throw new NotImplementedException("Start"); }
	}

	public static class Resources
	{
		public static Object Load(string path) { throw new NotImplementedException("Start"); }
		public static Object Load(string path, Type systemTypeInstance) { throw new NotImplementedException("Start"); }
		public static void UnloadAsset(Object assetToUnload) { throw new NotImplementedException("Start"); }
		public static AsyncOperation UnloadUnusedAssets() { throw new NotImplementedException("Start"); }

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

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float time { get { throw new NotImplementedException("Start"); } }
		public static float deltaTime { get { throw new NotImplementedException("Start"); } }
	}
}
