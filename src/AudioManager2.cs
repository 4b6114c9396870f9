using UnityEngine;

/// <summary>
/// Plays a UI sound by clip name: the clip comes from the scene's SoundList and is played on
/// its AudioSource at the effect volume of CAudioManager, unless effects are muted.
/// </summary>
public static class AudioManager2
{
    public static void Play(string name)
    {
        SoundList list = Object.FindObjectOfType<SoundList>();
        AudioClip clip = list.GetAudio(name);
        if (CAudioManager.instance.isEffectVolumeMute)
        {
            return;
        }
        AudioSource source = list.audio;
        if (source == null)
        {
            source = list.gameObject.AddComponent<AudioSource>();
        }
        source.clip = clip;
        source.volume = CAudioManager.instance.GetCurrentEffectVolume();
        source.Play();
    }
}
