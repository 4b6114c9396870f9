/*
 * Show toggles a pop-in and fade-out using tweens added at run time. Each finish callback flips
 * isShow and destroys the tweens. Because isShow changes only when a tween finishes, Show picks
 * its branch from the last completed animation.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    private bool isShow = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show()
    {
        if (!isShow)
        {
            gameObject.transform.localPosition = Vector3.zero;
            TweenScale scale = gameObject.AddComponent<TweenScale>();
            scale.from = Vector3.zero;
            scale.to = new Vector3(1, 1, 1);
            scale.duration = 0.8f;
            // The curve reaches 1.1 at time 0.8, so scaling from 0 to 1 overshoots to 1.1 before
            // it settles at 1.
            scale.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(0.8f, 1.1f), new Keyframe(1f, 1f));
            EventDelegate.Add(scale.onFinished, new EventDelegate.Callback(OnShowEnd));
        }
        else
        {
            TweenAlpha tween_alpha = gameObject.AddComponent<TweenAlpha>();
            tween_alpha.from = 1f;
            tween_alpha.to = 0f;
            tween_alpha.duration = 0.3f;
            TweenScale tween_scale = gameObject.AddComponent<TweenScale>();
            tween_scale.from = Vector3.one;
            tween_scale.to = new Vector3(0.8f, 0.8f, 0.8f);
            tween_scale.duration = 0.5f;
            // At time 0.1 the factor is 1.1, so the scale is 1 + 1.1 × (0.8 − 1) = 0.78. This
            // undershoots early before it settles at 0.8.
            tween_scale.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(0.1f, 1.1f), new Keyframe(1f, 1f));
            EventDelegate.Add(tween_scale.onFinished, new EventDelegate.Callback(OnHideEnd));


        }
    }

    private void OnShowEnd()
    {
        isShow = true;
        TweenAlpha tween_alpha = gameObject.transform.GetComponent<TweenAlpha>();
        Destroy(tween_alpha);
        TweenScale tween_scale = gameObject.transform.GetComponent<TweenScale>();
        Destroy(tween_scale);
    }

    private void OnHideEnd()
    {
        isShow = false;
        TweenAlpha tween_alpha = gameObject.transform.GetComponent<TweenAlpha>();
        // Back to the fade's start (full alpha), so that the next Show is seen.
        tween_alpha.Sample(0f, false);
        Destroy(tween_alpha);
        TweenScale tween_scale = gameObject.transform.GetComponent<TweenScale>();
        Destroy(tween_scale);
        // Moves the object away from its shown spot, and the next Show resets it to the origin.
        gameObject.transform.localPosition = new Vector2(0, 1400);
    }
}
