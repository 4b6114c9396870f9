/*
 * Popup that shows the life refill countdown and offers either closing or moving on to the life
 * purchase popup. Show stores the caller's callback and scales the content in; Hide scales it out,
 * and when the tween ends OnHided deactivates the object and passes the result to that callback.
 * The add button skips that path: it hides at once and hands the same callback to lifeSystemUI1,
 * which then owns reporting back.
 */
using UnityEngine;
using System;


public class LifeSystemUI3 : MonoBehaviour
{
    public UISprite mask;
    public GameObject content;
    public UILabel timeLabel;

    public LifeSystemUI1 lifeSystemUI1;

    private Action<bool> callback;

    public void OnAddBtnClick()
    {
        // HideImmediately only hides the mask and zeroes the content scale; the object itself
        // stays active.
        HideImmediately();
        lifeSystemUI1.Show(callback);
        AudioManager2.Play("执行操作");
    }

    public void OnCloseBtnClick()
    {
        AudioManager2.Play("关闭返回");
        Hide(false);
    }

    void Awake()
    {
    }

    private void Start()
    {
        LifeSystem ls = FindObjectOfType<LifeSystem>();
        if (ls != null)
        {
            // Subscribed once in Start, so the label follows the timer only if a LifeSystem exists
            // in the scene at that moment.
            ls.OnUpdateTimeLabelEvent += new LifeSystem.OnUpdateTimeLabel(l_OnUpdateTimeLabelEvent);
        }
    }

    void l_OnUpdateTimeLabelEvent(string timeStr)
    {
        timeLabel.text = timeStr;
    }

    public void Show(Action<bool> callback = null)
    {
        this.callback = callback;

        content.transform.localScale = new Vector3(0, 0, 0);
        transform.localPosition = new Vector3(0, 0, 0);
        gameObject.SetActive(true);
        mask.gameObject.SetActive(true);

        iTween.ScaleTo(content, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easetype", "easeOutBack"));
        transform.localScale = new Vector3(1, 1, 1);
    }

    public void Hide(bool result)
    {
        mask.gameObject.SetActive(false);
        // iTween calls OnHided by name on this gameObject when the shrink ends, passing result
        // boxed as its argument.
        iTween.ScaleTo(content, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.2f, "easetype", "easeInBack", "oncomplete", "OnHided", "oncompletetarget", this.gameObject, "oncompleteparams", result));
    }

    public void HideImmediately()
    {
        mask.gameObject.SetActive(false);
        content.transform.localScale = new Vector3(0, 0, 0);
    }

    public void OnHided(object obj)
    {
        this.gameObject.SetActive(false);

        if (callback != null)
        {
            callback((bool)obj);
        }
    }
}
