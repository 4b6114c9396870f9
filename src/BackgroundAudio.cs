using UnityEngine;

/// <summary>
/// 剧情关BGM控制
/// </summary>
public class BackgroundAudio : MonoBehaviour {

	public static BackgroundAudio instance;

	// Use this for initialization
	void Start () {
		// First instance persists across scenes; later copies are destroyed.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			if (CAudioManager.instance.isBgVolumeMute == false)
			{
				// Fades up from 0 to the saved volume over 3 s; onstart begins playback.
				audio.volume = CAudioManager.instance.GetCurrentBgVolume();
				iTween.AudioFrom(this.gameObject, iTween.Hash("audiosource", this.gameObject.audio, 				
					"volume", 0f, 
					"time", 3f,
					"onstart", "OnAudioiTweenStart",
					"easetype", "linear"));
			}
			else
			{
				audio.enabled = false;
			}
		}
		else
		{			
			Destroy (gameObject);
		}
	}

	public void OnAudioiTweenStart()
	{ 
		gameObject.audio.Play();
	}

}
