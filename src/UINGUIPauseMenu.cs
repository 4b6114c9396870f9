/*
 * Runs the in-game pause panel. It binds the volume sliders and mute buttons to the shared
 * CAudioManager, pops the panel in and out with a scale tween, and handles resume, restart and
 * exit. Show records whether the game was already paused before pausing it. The resume button and
 * the end of the hide tween both resume play only when the panel itself caused the pause. On later
 * levels, restart and exit go through a confirm dialog that costs one life and plays a heart
 * effect before reloading or leaving; declining brings the panel back.
 */
using UnityEngine;

public class UINGUIPauseMenu : MonoBehaviour { 

	public UISlider sliderVolumeSFX;
	public UISlider sliderVolumeMusic;
    public LifeSystemUI3 lifeUI3;//无生命时候弹出的界面
    public LostLifeHeartEffect LostLifeHeartEffect;
    void Awake() {

        // This runs before Start below sets the slider values, so the audio manager already holds
        // these sliders when they change.
        CAudioManager.instance.VolumeMusic = this.sliderVolumeMusic;
        CAudioManager.instance.VolumeEffects = this.sliderVolumeSFX;
	}
    void Start() {

        sliderVolumeSFX.value = CAudioManager.instance.GetCurrentEffectVolume();
        sliderVolumeMusic.value = CAudioManager.instance.GetCurrentBgVolume();
        // The listeners are added after the initial values are set, and they are bound by method
        // name, so the compiler would not catch a rename of these audio manager methods.
        sliderVolumeMusic.onChange.Add(new EventDelegate(CAudioManager.instance, "ChangeCurrentBgVolume"));
        sliderVolumeSFX.onChange.Add(new EventDelegate(CAudioManager.instance, "ChangeCurrentEffectVolume"));


       
        Transform t = base.transform.Find("AnchorCenter/ButtonBackgroundMusic");
        UIButton bt = t.GetComponent<UIButton>();
        UIToggle tg = t.GetComponent<UIToggle>();
        // A toggle that starts active means sound is on, so the flag is the inverse of the mute
        // state.
        tg.startsActive = !CAudioManager.instance.isBgVolumeMute;
        // True while the shared toggle delegate is not yet on the button; the
        // check stops a second Start from adding it twice.
        bool needsListener = true;
       
        foreach (EventDelegate ed in bt.onClick)
        {
            // The object casts force a reference comparison against the one delegate the audio
            // manager holds, so a different delegate that looks equal does not count.
            if ((object)ed == (object)CAudioManager.instance.OnBgVolumeToggle_EventDelegate)
            {
                needsListener = false;
                break;
            }
        }
        if (needsListener)
        {
            bt.onClick.Add(CAudioManager.instance.OnBgVolumeToggle_EventDelegate);
        }
        
        Transform t2 = base.transform.Find("AnchorCenter/ButtonVolumeEffects");
        UIButton bt2 = t2.GetComponent<UIButton>();
        UIToggle tg2 = t2.GetComponent<UIToggle>();
        // This repeats the music button's pattern, checked against the effects toggle delegate.
        tg2.startsActive = !CAudioManager.instance.isEffectVolumeMute;
        bool needsListener2 = true;
        foreach (EventDelegate ed in bt2.onClick)
        {
            if ((object)ed == (object)CAudioManager.instance.OnEffectVolumeToggle_EventDelegate)
            {
                needsListener2 = false;
                break;
            }
        }
        if (needsListener2)
        {
            bt2.onClick.Add(CAudioManager.instance.OnEffectVolumeToggle_EventDelegate);
        }

    }


    public void OnMenuButton() 
	{
        AudioManager2.Play("执行操作");

        // Time scale is set back to 1 before leaving, because this path skips the resume logic.
        Time.timeScale = 1.0f;
		GameControl.LoadMainMenu();
	}

    public void OnRestartButton()
    {
        AudioManager2.Play("执行操作");

        LifeSystem lifeSystem = FindObjectOfType(typeof(LifeSystem)) as LifeSystem;
        // A life is charged only when a tower was built, lives are not infinite and the level id
        // is above 2; otherwise the scene reloads at once. For example, on level 2 with a tower
        // built, restart reloads without any dialog.
        if (lifeSystem.wasBuildTower && (!lifeSystem.IsInfinite()) && Global.CurrentLevelId>2)
        {
            // While lives remain, the confirm dialog found in the scene is used. At zero lives the
            // lifeUI3 panel is shown instead, and accepting it still calls DeadOnce.
            if (lifeSystem.GetCurrentLifeCount() > 0)
            {
                // The pause panel stays inactive while the dialog is open and is reactivated only
                // if the player declines.
                gameObject.SetActive(false);
                var lifeSystemUI2 = (FindObjectOfType(typeof(LifeSystemUI2)) as LifeSystemUI2);
                lifeSystemUI2.Show((result) =>
                {
                    if (result)//选择是，就失去一条生命
                    {
                        lifeSystem.DeadOnce();
                        // The reload waits for the heart effect's callback, and the effect is
                        // given the life count after the life was taken.
                        this.LostLifeHeartEffect.Show(lifeSystem.GetCurrentLifeCount(), () =>
                        {
                            GameControl.nextScene = Application.loadedLevelName;
                            GameControl.LoadNextScene();
                        });
                    }
                    else//选择否返回
                    {
                        gameObject.SetActive(true);
                    }
                });
            }
            else 
            {
                gameObject.SetActive(false);
                lifeUI3.Show((result) =>
                {
                    if (result)//选择是，就失去一条生命
                    {
                        lifeSystem.DeadOnce();
                        this.LostLifeHeartEffect.Show(lifeSystem.GetCurrentLifeCount(), () =>
                        {
                            GameControl.nextScene = Application.loadedLevelName;
                            GameControl.LoadNextScene();
                        });
                    }
                    else//选择否返回
                    {
                        gameObject.SetActive(true);
                    }
                });
            }
           
        }
        else
        {
            GameControl.nextScene = Application.loadedLevelName;
            GameControl.LoadNextScene();
        }
    }

	public void OnResumeButton() 
	{
        AudioManager2.Play("执行操作");

        UINGUI.instance.OnConfigurePause();
		// isPause is true when the game was already paused before Show, and in that case the game
		// stays paused. Hide checks the same flag again when its tween ends.
		if(!isPause)
			GameControl.GameResume();
		Hide();
	}

	public void OnExit()//点击退出
	{
        LifeSystem lifeSystem = FindObjectOfType(typeof(LifeSystem)) as LifeSystem;
        // Unlike restart, exit asks only while lives remain; at zero lives it leaves without
        // charging one.
        if ((lifeSystem.wasBuildTower) && (!lifeSystem.IsInfinite()) &&(lifeSystem.GetCurrentLifeCount()>0) && Global.CurrentLevelId > 2)
        {
            gameObject.SetActive(false);
            var lifeSystemUI2 = (FindObjectOfType(typeof(LifeSystemUI2)) as LifeSystemUI2);
            lifeSystemUI2.Show((result) => {
                if (result)//选择是，就失去一条生命
                {
                    lifeSystem.DeadOnce();
                    this.LostLifeHeartEffect.Show(lifeSystem.GetCurrentLifeCount(), () =>{
                        GameControl.LoadMainMenu();
                    });
                }
                else //选择否返回
                {
                    gameObject.SetActive(true);
                }
            });
        }
        else
        {
            int lastLeves = Global.Player.GetPlayerLastLevel();
            // Players whose last level is 2 or below go home rather than to the main menu.
            if (lastLeves <= 2)
            {
                GameControl.LoadHome();
            }
            else
            {
                GameControl.LoadMainMenu();
            }
        }
        

	}

    private bool isPause;

    public void Show()
    {
        AudioManager2.Play("界面弹出");

        // The prior pause state is stored before pausing, so closing the panel does not resume a
        // game that was already paused.
        if (GameControl.IsPause())
        {
            this.isPause = true;
        }
        else
        {
            this.isPause = false;
        }
        GameControl.GameParuse();


        // Scale is reset to zero and the panel is centred, which undoes the side position that
        // HideTweenFinished parks it at.
        this.transform.localScale = Vector3.zero;
        this.transform.localPosition = Vector3.zero;
        // Each call adds a new TweenScale, which ShowTweenEnd removes. The curve reaches 1.15 at
        // 85% of the duration and settles at 1.
        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.from = new Vector3(0, 0, 0);
        scale.to = new Vector3(1, 1, 1);
        scale.duration = 0.30f;

        scale.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(0.85f, 1.15f), new Keyframe(1, 1));;
        EventDelegate.Add(scale.onFinished, ShowTweenEnd);

    }

    public void Hide()
    {
        AudioManager2.Play("关闭返回");

        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.from = new Vector3(1, 1, 1);
        scale.to = new Vector3(0, 0, 0);
        scale.duration = 0.30f;

        // This curve dips to -0.15 at 10% of the duration before rising to 1.
        scale.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(0.1f, -0.15f), new Keyframe(1, 1)); ; 
        EventDelegate.Add(scale.onFinished, HideTweenFinished);
    }

    void ShowTweenEnd()
    {
        // GetComponent returns the first TweenScale on the object, so only one tween should be
        // attached when this runs.
        TweenScale scale =  gameObject.GetComponent<TweenScale>();
        Object.Destroy(scale);
    }
    void HideTweenFinished()
    {
        TweenScale scale = gameObject.GetComponent<TweenScale>();
        Object.Destroy(scale);
        if (!isPause)
        {
            GameControl.GameResume();
        }
        // The panel is parked at x 1200 instead of being deactivated, and Show moves it back to
        // the centre.
        this.transform.localPosition = new Vector3(1200, 0, 0);
    }
}
