/*
 * Keeps the background-music and effect volumes and mute flags, loading them from Global.Player
 * when the first instance wakes and writing each change back. The first instance becomes the
 * shared singleton and survives scene loads. Any later copy switches the background clip, copies
 * in the stored volume and destroys itself. ReInitialize sorts every AudioSource into music or
 * effects by clip name. Slider handlers and toggle handlers then act on BackgroundAudio.instance
 * and on the gathered effect sources.
 */
using UnityEngine;
using System.Collections.Generic;  

/// <summary>
/// 音量管理类
/// </summary>
public class CAudioManager : MonoBehaviour {
	[HideInInspector]  
	public UISlider VolumeMusic;
	[HideInInspector]  
	public UISlider VolumeEffects;
 
	// 静音与否
	[HideInInspector] 
	public bool	isBgVolumeMute;
	[HideInInspector] 
	public bool	isEffectVolumeMute;


	/// <summary>
	///  取消静音 事件
	/// </summary> 
	[HideInInspector] 
	public EventDelegate OnBgVolumeToggle_EventDelegate;
	[HideInInspector] 
	public EventDelegate OnEffectVolumeToggle_EventDelegate;

	/// <summary>
	/// 剧情关的 音乐Clip
	/// </summary>
	public List<AudioClip> tdSceneAudioClips;
 

	/// <summary>
	/// 当前  音效 和 ItweenAudio  音量 
	/// </summary>
	private float currentBgVolume = 1;
	private float currentEffectVolume = 1;
 
	/// <summary>
	///  所有的 effect Audio 音源
	/// </summary>
	private List<AudioSource> allEffectSounds = new List<AudioSource>();

	public static CAudioManager instance;


	public void ReInitialize()
	{
		// 找到所有的 effect Audio 音源
		// http://stackoverflow.com/questions/10788036/with-unity-foreach-is-it-possible-to-find-all-game-objects-with-a-set-scrip
		allEffectSounds.Clear();
		// Finds sources on inactive objects too, so sources that are later switched on are still
		// gathered.
		AudioSource[] aSources = Resources.FindObjectsOfTypeAll<AudioSource>(); 
		foreach (AudioSource aSource in aSources)
		{
			bool isEffect = true;
 
			foreach(AudioClip bg in tdSceneAudioClips)
			{
				// A source counts as music only if its clip name matches a scene clip. A source
				// with no clip stays an effect.
				if ((aSource.clip != null) && (aSource.clip.name == bg.name))
				{
					isEffect = false;
					break;
				} 
			} 

			if (isEffect)
			{
				allEffectSounds.Add(aSource);

				// A mute only disables the source; its volume is left as it was.
				if (isEffectVolumeMute == true)
				{
					aSource.enabled = false;
				}
			}

		   
			
		}
	} 

	void Awake () {
		if (instance == null)
		{
			instance = this;

			// Wraps the toggle methods as delegates so UI controls can call them.
			instance.OnBgVolumeToggle_EventDelegate = new EventDelegate(instance.OnBgVolumeToggle);
			instance.OnEffectVolumeToggle_EventDelegate = new EventDelegate(instance.OnEffectVolumeToggle);

			DontDestroyOnLoad(gameObject);
			// These reads run only for the first instance. Copies take the volume from the
			// instance instead.
			ReadVolumeMusic();
			ReadVolumeEffects();
			ReadVolumeMusicMute();
			ReadVolumeEffectsMute();
		}
		else
		{
			// Runs on this duplicate before it is destroyed, using its own clip list and the
			// instance's volume.
			currentBgVolume = instance.currentBgVolume;
			// Destroy takes effect after this frame, so this copy can still use its own clip list
			// to start the named clip.
			BgAudioToVolume("主背景WS");         
			Destroy (gameObject);         
		}

		// Runs in both branches. After a scene load, the surviving instance gathers the new
		// scene's sources using its own clip list.
		instance.ReInitialize();
	}
 

	/// <summary>
	///  关闭背景 音量 ，  各个场景 不通 
	/// </summary>
	public void BgAudioToMute()
	{
		// Fades the volume to zero over 1.5 s, even while time is paused. Playback is not stopped.
		iTween.AudioTo(BackgroundAudio.instance.gameObject, iTween.Hash("audiosource", BackgroundAudio.instance.gameObject.audio, 
			"volume", 0f,								    				
			"time", 1.5f ,
			"easetype", "linear",
			"ignoretimescale", true )); 
	}

	/// <summary>
	/// 切换 背景 音量 ， 各个场景 不通 
	/// </summary>
	/// <param name="clipName">Clip名字</param>
	public void BgAudioToVolume(string clipName)
	{
		if (string.IsNullOrEmpty(clipName))
		{
			// The error message names the level that has no music configured.
			throw new UnityException ("关卡 " + Global.loadLevelName + " 没配置音乐") ;
		}
 		
		// Every clip whose name matches is assigned and started. If no clip matches, nothing
		// changes.
		tdSceneAudioClips.ForEach(c => {
			if (c.name == clipName)
			{ 
				BackgroundAudio.instance.audio.clip = c; 
				
				iTween.AudioTo(BackgroundAudio.instance.gameObject, iTween.Hash("audiosource", BackgroundAudio.instance.gameObject.audio, 
				   	"volume", currentBgVolume,								    				
					"time", 2f ,
				    "easetype", "linear",
				    "ignoretimescale", true )); 
						
				// Play starts at once while the fade to currentBgVolume runs over 2 s.
				BackgroundAudio.instance.audio.Play(); 
			}});
	}

	/// <summary>
	///  改变背景音量
	/// </summary>
	public void ChangeCurrentBgVolume()
	{ 	
		if (VolumeMusic == null)
		{
			return;
		}
		// The slider value is applied to the playing source at once and saved.
		currentBgVolume = VolumeMusic.value;
		BackgroundAudio.instance.audio.volume = currentBgVolume;
		WriteVolumeMusic (currentBgVolume);
	}

	/// <summary>
	/// 改变 音效音量
	/// </summary>
	public void ChangeCurrentEffectVolume()
	{
		if (VolumeEffects == null)
		{
			return;
		}
		// Only sources gathered by the last ReInitialize are changed.
		foreach(AudioSource aSource in allEffectSounds)
		{
			aSource.volume = VolumeEffects.value;
		}

		currentEffectVolume = VolumeEffects.value;
		WriteVolumeEffects (currentEffectVolume);
	}
 
	public float GetCurrentBgVolume ()
	{
		return currentBgVolume;
	}

	public float GetCurrentEffectVolume ()
	{
		return currentEffectVolume;
	}

	public void OnBgVolumeToggle()
	{
		isBgVolumeMute = !isBgVolumeMute;

		// The branch follows the source's current enabled state, not isBgVolumeMute. Re-enabling
		// restarts playback.
		if (BackgroundAudio.instance.audio.enabled)
		{
			BackgroundAudio.instance.audio.enabled = false;
 
		}
		else
		{
			BackgroundAudio.instance.audio.enabled = true;
			BackgroundAudio.instance.audio.Play();
		}
		
		WriteVolumeMusicMute(isBgVolumeMute);      
		 
	}

	public void OnEffectVolumeToggle()
	{
		isEffectVolumeMute = !isEffectVolumeMute;
		 

		// Each source follows isEffectVolumeMute: off while muted, on otherwise.
		foreach (AudioSource a in allEffectSounds) {
			if (isEffectVolumeMute)
			{
				a.enabled = false;
			}
			else
			{
				a.enabled = true;
			}
		}
		
		 
		// The new mute state is saved so the next launch starts muted or unmuted to match.
		WriteVolumeEffectsMute(isEffectVolumeMute); 
	}
 
	/// <summary>
	/// 读取存储的音乐音量
	/// </summary>
	private void ReadVolumeMusic()
	{ 
		currentBgVolume = Global.Player.GetVolumeMusic();  
	}

	private void ReadVolumeEffects()
	{      
		currentEffectVolume = Global.Player.GetVolumeEffects();       
	}

	private void WriteVolumeMusic(float volume)
	{  
		Global.Player.SetVolumeMusic(volume);
	}

	private void WriteVolumeEffects(float volume)
	{
		Global.Player.SetVolumeEffects(volume);
	}
 
	private void ReadVolumeMusicMute()
	{
		isBgVolumeMute = Global.Player.GetVolumeMusicMute(); 
	}

	private void WriteVolumeMusicMute(bool isMute)
	{
		Global.Player.SetVolumeMusicMute(isMute);
	}

	private void ReadVolumeEffectsMute()
	{
		isEffectVolumeMute = Global.Player.GetVolumeEffectsMute(); 
	}
	private void WriteVolumeEffectsMute(bool isMute)
	{
		Global.Player.SetVolumeEffectsMute(isMute);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
