// Stand-in for the Unity engine's device and drawing services: Input, Screen, GUI, Gizmos, Physics, Handheld, Android bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { K = 107, Escape = 27 }
	public enum ScaleMode { ScaleToFit }

	// Input driven by the host: Tap and UICamera.Drag press the mouse (down the next frame, up the frame
	// after), PressKey presses a key for the next frame; raycasts answer with the pressed object meanwhile.
	public static class Input
	{
		static GameObject pressed;
		static int downFrame = -1, upFrame = -1, seen;
		static Vector3 downPos, upPos;
		static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();

		public static Vector3 acceleration { get; private set; }
		public static void SetAcceleration(Vector3 value) { acceleration = value; }

		public static Vector3 mousePosition { get { Sync(); return Time.frameCount >= upFrame ? upPos : downPos; } }
		public static bool GetMouseButtonDown(int button) { Sync(); return button == 0 && Time.frameCount == downFrame; }
		public static bool GetMouseButtonUp(int button) { Sync(); return button == 0 && Time.frameCount == upFrame; }

		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			Sync();
			return keys.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		public static void PressKey(KeyCode key) { Sync(); keys[key] = Time.frameCount + 1; }

		// Frames counting from 0 again mean Engine.Reset: earlier presses are forgotten.
		static void Sync()
		{
			if (Time.frameCount < seen) { pressed = null; downFrame = upFrame = -1; downPos = upPos = Vector3.zero; keys.Clear(); }
			seen = Time.frameCount;
		}

		// A touch on a world object at its Camera.main screen point; not over the UI. On release the
		// object gets OnMouseUpAsButton, as Unity sends to a clicked collider.
		public static void Tap(GameObject go)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
			p.z = 0;
			Press(go, p, p);
			UICamera.hoveredObject = null;
			if (go.GetComponent<TapRelease>() == null) go.AddComponent<TapRelease>();
		}

		internal static void Press(GameObject go, Vector3 from, Vector3 to)
		{
			Sync();
			pressed = go;
			downPos = from;
			upPos = to;
			downFrame = Time.frameCount + 1;
			upFrame = downFrame + 1;
		}

		// The pressed object's enabled collider, until the release frame is over, if its layer is in the mask; else, as the
		// ray through the touch goes on, the nearest enabled collider in the mask whose box lies under the touch.
		internal static bool Hit(int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Sync();
			if (pressed == null || Time.frameCount > upFrame || !pressed.activeInHierarchy) return false;
			if ((layerMask & 1 << pressed.layer) == 0) return Under(layerMask, out hit);
			Collider c = pressed.GetComponent<Collider>();
			if (c == null || !c.enabled) return false;
			hit = new RaycastHit { collider = c, point = pressed.transform.position };
			return true;
		}

		static bool Under(int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Transform cam = Camera.main.transform;
			Quaternion back = Quaternion.Inverse(cam.rotation);
			Vector3 touch = back * (pressed.transform.position - cam.position);
			float depth = float.PositiveInfinity;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
				Vector3 at = back * (c.transform.position - cam.position), half = back * (c.transform.lossyScale * 0.5f);
				if (Math.Abs(touch.x - at.x) > Math.Abs(half.x) || Math.Abs(touch.y - at.y) > Math.Abs(half.y) || at.z >= depth) continue;
				depth = at.z;
				hit = new RaycastHit { collider = c, point = cam.position + cam.rotation * new Vector3(touch.x, touch.y, at.z) };
			}
			return hit.collider != null;
		}

		sealed class TapRelease : MonoBehaviour
		{
			void Update()
			{
				if (Time.frameCount < upFrame) return;
				Destroy(this);
				if (Time.frameCount == upFrame && pressed == gameObject)
					foreach (Component c in gameObject.components.ToArray()) GameObject.Call(c, "OnMouseUpAsButton");
			}
		}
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

	// No renderer: drawing does nothing.
	public static class GUI
	{
		public static int depth { get; set; }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
		public static void Label(Rect position, string text) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Physics
	{
		// Colliders of active objects whose position is within radius, on a layer in the mask.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(c.transform.position, position) <= radius);
		}

		// A ray from the screen hits what Input.Tap or UICamera.Drag pressed (see Input.Hit); default mask: all but layer 2.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Input.Hit(~4, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Input.Hit(layerMask, out hitInfo); }
		// A ray between world points: each enabled collider is the axis-aligned box of its object's
		// position and scale; the nearest box the ray enters within distance is hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
				Vector3 centre = c.transform.position, half = c.transform.lossyScale * 0.5f;
				float near = 0, far = best;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = origin[i], d = direction[i], lo = centre[i] - Mathf.Abs(half[i]), hi = centre[i] + Mathf.Abs(half[i]);
					if (d == 0) { if (o < lo || o > hi) near = far + 1; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > far) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, point = origin + direction * near };
			}
			return hitInfo.collider != null;
		}
	}

	// No device to vibrate.
	public static class Handheld
	{
		public static void Vibrate() { }
	}
}
