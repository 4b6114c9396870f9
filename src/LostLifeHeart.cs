/*
 * Animates one heart icon. ShowEffect floats it up with a colour tween and fires the caller's
 * callback when the move ends. Show puts it back at its Start position in opaque white, and Hide
 * switches it off.
 */
using System;
using UnityEngine;

public class LostLifeHeart : MonoBehaviour
{
    private Vector3 originPos;
    private Action callback;
    // Use this for initialization
    void Start()
    {
        originPos = transform.localPosition;
    }
    public void ShowEffect(Action callback)
    {
        this.callback = callback;
        gameObject.SetActive(true);
        iTween.MoveTo(gameObject, iTween.Hash("y", 80f, "time", 1.5f, "ignoretimescale", true, "oncomplete", "onmovecomplete", "islocal", true));
        var tweenColor = GetComponent<TweenColor>();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        transform.localPosition = originPos;
        var uiSprite = GetComponent<UISprite>();
        uiSprite.color = new Color(1,1,1,1);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// iTween calls this by name through the "oncomplete" string. Clearing the callback makes any
    /// later completion do nothing.
    /// </summary>
    public void onmovecomplete()
    {
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }
}
