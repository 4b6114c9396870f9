using UnityEngine;

// Battle sounds: a clip on the AudioSource of the scene's SoundList, or a clip by name as AudioManager2 plays it.
public class AudioManager : MonoBehaviour {

	// The position is not used: every sound is heard at the listener.
	public static void PlaySound(AudioClip clip, Vector3 pos) { PlaySound(clip); }

	public static void PlaySound(AudioClip clip) {
		if (clip == null || CAudioManager.instance.isEffectVolumeMute) return;
		SoundList list = FindObjectOfType<SoundList>();
		AudioSource source = list.audio;
		if (source == null) source = list.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = CAudioManager.instance.GetCurrentEffectVolume();
		source.Play();
	}

	public static void PlaySoundWithList(string clipName) { AudioManager2.Play(clipName); }
}
