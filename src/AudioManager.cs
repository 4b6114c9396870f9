using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static void PlaySound(AudioClip clip) { throw new System.NotImplementedException("Battle"); }
	public static void PlaySound(AudioClip clip, Vector3 pos) { throw new System.NotImplementedException("Battle"); }
	public static void PlaySoundWithList(string clipName) { throw new System.NotImplementedException("Battle"); }
}
