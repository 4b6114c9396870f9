/*
 * Connects a settings panel's two sliders and two toggle buttons to the shared CAudioManager
 * instance, then keeps the panel hidden until Init shows it. Awake gives the sliders to the
 * manager early. Start copies the manager's current volumes and mute flags into the controls,
 * registers the change and click callbacks, and deactivates the panel. Show pops the panel in with
 * a scale tween, and ShowTweenEnd removes that tween component afterwards.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour {
	
	public UISlider sliderVolumeSFX;
	public UISlider sliderVolumeMusic;

    void Awake()
    {
        // Set in Awake so the manager holds both sliders before any Start runs; Start assigns them
        // again.
        CAudioManager.instance.VolumeMusic = sliderVolumeMusic;
        CAudioManager.instance.VolumeEffects = sliderVolumeSFX;
    }

	// Use this for initialization
	void Start () {
		sliderVolumeSFX.value = CAudioManager.instance.GetCurrentEffectVolume ();
		sliderVolumeMusic.value = CAudioManager.instance.GetCurrentBgVolume ();
        CAudioManager.instance.VolumeMusic = sliderVolumeMusic;
		// The manager method is bound by its name string, so renaming it breaks this binding
		// without a compile error.
		sliderVolumeMusic.onChange.Add (new EventDelegate(CAudioManager.instance, "ChangeCurrentBgVolume"));
		CAudioManager.instance.VolumeEffects = sliderVolumeSFX;
		sliderVolumeSFX.onChange.Add (new EventDelegate(CAudioManager.instance, "ChangeCurrentEffectVolume"));
		
		// 声音开关UIToggle
		Transform bgVolumeToggleT = this.transform.Find ("ButtonBackgroundMusic");
		UIButton bgVolumeToggleButton = bgVolumeToggleT.GetComponent<UIButton> ();
		UIToggle bgToggle = bgVolumeToggleT.GetComponent<UIToggle> ();
		// The toggle starts on when music is not muted.
		bgToggle.startsActive = !CAudioManager.instance.isBgVolumeMute;
		bool hasBgVolumeToggle = true;
		
		// Reference check so the manager's shared delegate is added to this button at most once.
		foreach (var eventDelegate in bgVolumeToggleButton.onClick) {
			if((object)eventDelegate == (object)CAudioManager.instance.OnBgVolumeToggle_EventDelegate){
				hasBgVolumeToggle = false;
				break;
			}
		}
		if(hasBgVolumeToggle){
			bgVolumeToggleButton.onClick.Add(CAudioManager.instance.OnBgVolumeToggle_EventDelegate);
		}
		
		// 声音开关UIToggle
		Transform effectVolumeToggleT = this.transform.Find ("ButtonVolumeEffects");
		UIButton effectVolumeToggleButton = effectVolumeToggleT.GetComponent<UIButton> ();
		UIToggle effectToggle = effectVolumeToggleT.GetComponent<UIToggle> ();
		effectToggle.startsActive = !CAudioManager.instance.isEffectVolumeMute;
		bool hasEffectVolumeToggle = true;
		
		foreach (var eventDelegate in effectVolumeToggleButton.onClick) {
			if((object)eventDelegate == (object)CAudioManager.instance.OnEffectVolumeToggle_EventDelegate){
				hasEffectVolumeToggle = false;
				break;
			}
		}
		if(hasEffectVolumeToggle){
			effectVolumeToggleButton.onClick.Add(CAudioManager.instance.OnEffectVolumeToggle_EventDelegate);
		}
		
		// Centres the panel in its parent and hides it until Init runs.
		this.transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(false);
	}

    public void Init()
    {
        Show();
    }

    private void Show()
    {
        this.gameObject.SetActive(true);
        TweenScale _tween = this.gameObject.AddComponent<TweenScale>();
        _tween.from = new Vector3(.01f, .01f, .01f);
        _tween.to = new Vector3(1f, 1f, 1f);
        _tween.duration = .3f;
        // Scale overshoots to 1.15 at 85% of the 0.3 s tween (about 0.255 s), then settles at 1.
        _tween.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1), new Keyframe(.85f, 1.15f), new Keyframe(1f, 1f));
        EventDelegate.Add(_tween.onFinished, ShowTweenEnd);
    }

    private void Hide()
    {
        AudioManager2.Play("关闭返回");
        this.gameObject.SetActive(false);
    }

    void ShowTweenEnd()
    {
        TweenScale _tween = this.gameObject.GetComponent<TweenScale>();
        Object.Destroy(_tween);
    }
}
