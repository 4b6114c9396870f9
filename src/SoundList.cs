/*
 * Finds an AudioClip by exact name. Throws when the list is null or no clip matches, and the
 * message names the loaded scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SoundList : MonoBehaviour {

    public List<AudioClip> AudioClips = null;

    public AudioClip GetAudio(string audioName)
    {
        if (AudioClips == null)
        {
            throw new UnityException("AudioClips is null");
        }

        AudioClip audio = AudioClips.FirstOrDefault(f => f.name == audioName);

        if (audio == null)
        {
            throw new UnityException("cannot found " + audioName + " in level " + Application.loadedLevelName);
        }

        return audio;
    }
}
