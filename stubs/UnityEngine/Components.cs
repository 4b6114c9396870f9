// Stand-in for the Unity engine's built-in components (camera, colliders, renderers, audio, animation, particles) and assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// An orthographic camera looking along its forward axis; Screen.height spans 2 * orthographicSize.
	// Screen and viewport z is the distance along the forward axis, as in Unity.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

		// The first enabled camera on an active object tagged "MainCamera" or named "Main Camera", else the first enabled one.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.gameObject.tag == "MainCamera" || c.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		// Rays carry nothing here: Physics.Raycast answers with the pressed object (see Input).
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = pixelsPerUnit;
			return transform.position + transform.rotation * new Vector3((position.x - Screen.width / 2f) / k, (position.y - Screen.height / 2f) / k, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float k = pixelsPerUnit;
			return new Vector3(p.x * k + Screen.width / 2f, p.y * k + Screen.height / 2f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = WorldToScreenPoint(position);
			return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		// As in Unity, reading material gives this renderer its own copy of a shared one (Instantiate shares it).
		Material mMaterial;
		[System.NonSerialized] bool mOwnMaterial;
		public Material material
		{
			get
			{
				if (!mOwnMaterial && mMaterial != null) mMaterial = new Material { mainTexture = mMaterial.mainTexture };
				mOwnMaterial = true;
				return mMaterial;
			}
			set { mMaterial = value; mOwnMaterial = false; }
		}
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		// No sound device: playing only marks the source as playing its clip.
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Animation : Behaviour { }

	// No animation clips: the animator only remembers its parameters and the last state played.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state = "";

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
		public void Play(string stateName) { state = stateName; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
	}

	public struct AnimatorStateInfo
	{
		readonly string name;
		internal AnimatorStateInfo(string name) { this.name = name; }
		public bool IsName(string name) { return this.name == name; }
	}

	// Nothing is drawn: playing only sets the flag.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object { }
	public class Sprite : Object { }
	public class Shader : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class AnimationClip : Object { }
}
