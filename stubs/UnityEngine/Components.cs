// Stand-in for the Unity engine's built-in components (camera, colliders, renderers, audio, animation, particles) and assets.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public static Camera main { get { throw new NotImplementedException("Start"); } }
		public Ray ScreenPointToRay(Vector3 position) { throw new NotImplementedException("Start"); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { throw new NotImplementedException("Start"); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { throw new NotImplementedException("Start"); }
		public Vector3 WorldToScreenPoint(Vector3 position) { throw new NotImplementedException("Start"); }
		public Vector3 WorldToViewportPoint(Vector3 position) { throw new NotImplementedException("Start"); }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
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
		public void Play() { throw new NotImplementedException("Start"); }
	}

	public class Animation : Behaviour { }

	public class Animator : Behaviour
	{
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { throw new NotImplementedException("Start"); }
		public void Play(string stateName) { throw new NotImplementedException("Start"); }
		public void SetBool(string name, bool value) { throw new NotImplementedException("Start"); }
	}

	public struct AnimatorStateInfo
	{
		public bool IsName(string name) { throw new NotImplementedException("Start"); }
	}

	public class ParticleSystem : Component
	{
		public void Play() { throw new NotImplementedException("Start"); }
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
