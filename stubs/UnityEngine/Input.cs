// Stand-in for the Unity engine's device and drawing services: Input, Screen, GUI, Gizmos, Physics, Handheld, Android bridge.
using System;

namespace UnityEngine
{
	public enum KeyCode { K = 107, Escape = 27 }
	public enum ScaleMode { ScaleToFit }

	public static class Input
	{
		public static Vector3 acceleration { get { throw new NotImplementedException("Start"); } }
		public static Vector3 mousePosition { get { throw new NotImplementedException("Start"); } }
		public static bool GetKeyDown(KeyCode key) { throw new NotImplementedException("Start"); }
		public static bool GetMouseButtonDown(int button) { throw new NotImplementedException("Start"); }
		public static bool GetMouseButtonUp(int button) { throw new NotImplementedException("Start"); }
	}

	public static class Screen
	{
		public static bool showCursor { get; set; } = true;
		// The game's portrait reference size until SetResolution.
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class GUI
	{
		public static int depth { get; set; }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { throw new NotImplementedException("Start"); }
		public static void Label(Rect position, string text) { throw new NotImplementedException("Start"); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
		public static void DrawLine(Vector3 from, Vector3 to) { throw new NotImplementedException("Start"); }
		public static void DrawSphere(Vector3 center, float radius) { throw new NotImplementedException("Start"); }
		public static void DrawWireSphere(Vector3 center, float radius) { throw new NotImplementedException("Start"); }
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { throw new NotImplementedException("Start"); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { throw new NotImplementedException("Start"); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { throw new NotImplementedException("Start"); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { throw new NotImplementedException("Start"); }
	}

	public static class Handheld
	{
		public static void Vibrate() { throw new NotImplementedException("Start"); }
	}

	public class AndroidJavaObject
	{
		public FieldType GetStatic<FieldType>(string fieldName) { throw new NotImplementedException("Start"); }
		public void CallStatic(string methodName, params object[] args) { throw new NotImplementedException("Start"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new NotImplementedException("Start"); }
	}
}
