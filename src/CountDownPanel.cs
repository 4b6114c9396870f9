/*
 * A start-of-level countdown. The panel pops in after a 0.5 s delay, and only then do the outer
 * ring start spinning and the timing begin. Every 0.5 s Update raises the number, swaps the sprite
 * and plays the countdown sound. When the number reaches 4, a closing tween runs; when it
 * finishes, the panel raises OnCountDownComplete, plays the level-start sound and destroys itself.
 */
using UnityEngine;

public class CountDownPanel : MonoBehaviour
{
    public delegate void CountDownCompleteHandler();

    public event CountDownCompleteHandler OnCountDownComplete;

    public GameObject uiTime;
    public GameObject uiOuterRing;
    private AudioClip daosu;//关卡倒数声音

    private bool BeginTiming = false;
    private float timeIncrement = 0;//时间增加量
    /// <summary>
    /// Starts at 1, so the ticks show sprites "go-02", "go-03" and "go-04", about 1.5 s in total.
    /// </summary>
    private int countIncrement = 1;//倒计时数字增加量

    void Start()
    {
        gameObject.transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.one, "time", 0.3f, "delay", 0.5f,
            "easetype", iTween.EaseType.easeOutBack
            , "oncomplete", "ShowTweenEnd"));
        SoundList sl = GameObject.FindObjectOfType<SoundList>();
        // Requires a SoundList in the scene; the clip is looked up once here.
        daosu = sl.GetAudio("关卡开始前的倒数");

    }

    void ShowTweenEnd()
    {
        BeginTiming = true;
        iTween.RotateBy(uiOuterRing,
            iTween.Hash("amount", new Vector3(0f, 0f, -1f), "speed", 250f, "looptype",
            iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
    }

    void Update()
    {
        if (BeginTiming)
        {
            timeIncrement += Time.deltaTime;
            if (timeIncrement >= 0.5f)
            {
                // Resetting to 0 instead of subtracting 0.5 drops any overshoot, so each tick
                // waits at least 0.5 s after the previous one.
                timeIncrement = 0;
                countIncrement++;
                SetTimeUI();
                AudioManager.PlaySound(daosu);
            }
            // The check follows the increment, so the end tween starts on the same frame that
            // sprite 4 appears, and timing stops so it starts only once.
            if (countIncrement == 4)
            {
                BeginTiming = false;
                PlayEndTween();
            }
        }
    }

    private void SetTimeUI()
    {
        uiTime.GetComponent<UISprite>().spriteName = "go-0" + countIncrement;
    }

    private void PlayEndTween()
    {
        // Three overlapping tweens: the panel grows to 1.8 over 0.3 s, rotates to -90 degrees
        // starting at 0.15 s, and shrinks to zero starting at 0.2 s; the shrink's completion calls
        // HideTweenEnd.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.8f, 1.8f, 1f), "time", 0.3f,
            "easetype", iTween.EaseType.easeOutExpo));
        iTween.RotateTo(gameObject,
            iTween.Hash("z", -90F, "time", 0.1f, "delay", 0.15f, "easetype", iTween.EaseType.easeOutExpo));

        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.zero, "time", 0.2f, "delay", 0.2f, "easetype", iTween.EaseType.linear
                , "oncomplete", "HideTweenEnd"));
    }

    void HideTweenEnd()
    {
        // Subscribers are notified before the panel destroys itself.
        if (OnCountDownComplete != null)
        {
            OnCountDownComplete();
        }
        
        AudioManager.PlaySoundWithList("关卡开始");
        Destroy(gameObject);
    }
}
