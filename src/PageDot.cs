/*
 * Drives the shop's offer pager. This object eases toward the dot at currentDot. A swipe, Next or
 * Previous moves that index, flies the offers out one side and in from the other, and refills the
 * price labels from the Exchange_Recorder on the new dot. InitExsItem must run first: it chooses
 * the normal or preferential offer set from the first-recharge flag, and ChangeLabelText branches
 * on the same flag. Each page change sets the parent ShopWindow's suspendTime to 1.5 seconds, and
 * swipes are ignored until it runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PageDot : MonoBehaviour
{

    public Transform[] dots;

    public GameObject[] exs;

    public GameObject[] PreferentialExs;

    public int currentDot;

    private Transform thisT;


    /// <summary>
    /// Set by InitExsItem to either exs or PreferentialExs; the fly animations tween only this set.
    /// </summary>
    private GameObject[] currentExs;

    public UILabel Rate_FromNumLabel;

    public UILabel Preferential_FromNumLabel;
    public UILabel Rate_ToNumLabel;
    public UILabel Preferential_ToNumLabel;
    public UISprite Preferential_ToIcon;
    public UILabel Old_ToNumLabel;

    public UISprite PreferentialIcon;

    void Start()
    {
        thisT = transform;
        InitExsItem();
        thisT.localPosition = dots[currentDot].localPosition;
    }

    public void InitExsItem()
    {
        // A false first-recharge flag selects the preferential offers and icon; otherwise the
        // normal offers are shown.
        if (!Global.Player.GetIsFirstRecharge())
        {
            PreferentialIcon.gameObject.SetActive(true);

            foreach (var item in exs)
            {
                item.SetActive(false);
            }
            foreach (var item in PreferentialExs)
            {
                item.SetActive(true);
            }
            currentExs = PreferentialExs;
        }
        else
        {
            PreferentialIcon.gameObject.SetActive(false);

            foreach (var item in exs)
            {
                item.SetActive(true);
            }
            foreach (var item in PreferentialExs)
            {
                item.SetActive(false);
            }
            currentExs = exs;
        }
    }

    private Vector3 mpos;
    void Update()
    {
        // The lerp factor is deltaTime * 10, so at 60 fps each frame covers about a sixth of the
        // remaining gap.
        thisT.localPosition = Vector3.Lerp(thisT.localPosition, dots[currentDot].localPosition, Time.deltaTime * 10);
        // Swipes count only while page1 is shown; on other pages mpos tracks the pointer every
        // frame instead.
        if (ShopButton.currentShowingPageName == "page1")
        {
            if (Input.GetMouseButtonDown(0))
            {
                mpos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                ShopWindow w = NGUITools.FindInParents<ShopWindow>(gameObject);
                if (w.suspendTime <= 0)
                {
                    float distance = Mathf.Abs(mpos.x - Input.mousePosition.x);
                    // A release more than 20 pixels from the press counts as a swipe, and dragging
                    // left advances. For example, a press at x 300 and a release at 250 gives
                    // distance 50, so the pager moves to the next dot unless it is already on the
                    // last one.
                    if (distance > 20)
                    {
                        if (mpos.x > Input.mousePosition.x)
                        {
                            if (currentDot < dots.Length - 1)
                            {
                                currentDot += 1;
                                // ShopWindow counts this lock down and shows its mask while it
                                // runs.
                                w.suspendTime = 1.5f;
                                StartCoroutine(PlayNext());
                            }
                        }
                        else if (mpos.x < Input.mousePosition.x)
                        {
                            if (currentDot > 0)
                            {
                                currentDot -= 1;
                                w.suspendTime = 1.5f;
                                StartCoroutine(PlayPrevious());
                            }
                        }
                    }

                }

            }
        }
        else
        {
            mpos = Input.mousePosition;
        }
    }

    public void Next()
    {
        AudioManager2.Play("执行操作");
        // The click sound has already played, but on the last dot nothing else happens.
        if (currentDot < dots.Length - 1)
        {
            currentDot += 1;
            ShopWindow w = NGUITools.FindInParents<ShopWindow>(gameObject);
            w.suspendTime = 1.5f;
            StartCoroutine(PlayNext());
        }
    }
    public void Previous()
    {
        AudioManager2.Play("执行操作");
        if (currentDot > 0)
        {
            currentDot -= 1;
            ShopWindow w = NGUITools.FindInParents<ShopWindow>(gameObject);
            w.suspendTime = 1.5f;
            StartCoroutine(PlayPrevious());
        }
    }

    /// <summary>
    /// Sends the current offers out to the right (group 4), waits 0.5 seconds, then brings them in
    /// from the left (group 3). PlayNext mirrors this with groups 2 and 5.
    /// </summary>
    IEnumerator PlayPrevious()
    {
        ExFlyToRight();
        yield return new WaitForSeconds(0.5f);
        ExFlyFromLeft();
    }
    IEnumerator PlayNext()
    {
        ExFlyToLeft();

        yield return new WaitForSeconds(0.5f);
        ExFlyFromRight();
    }


    void ExFlyToLeft()
    {
        foreach (var item in currentExs)
        {
            var tweens = item.GetComponents<TweenPosition>();
            foreach (var tween in tweens)
            {
                if (tween.tweenGroup == 2)
                {
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
            }
        }
    }

    public void ExFlyFromLeft()
    {
        // The labels change only at fly-in, so the old values stay visible while the offers leave.
        ChangeLabelText();

        foreach (var item in currentExs)
        {
            var tweens = item.GetComponents<TweenPosition>();
            foreach (var tween in tweens)
            {
                if (tween.tweenGroup == 3)
                {
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
            }

        }

    }
    void ExFlyToRight()
    {
        foreach (var item in currentExs)
        {
            var tweens = item.GetComponents<TweenPosition>();
            foreach (var tween in tweens)
            {
                if (tween.tweenGroup == 4)
                {
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
            }
        }
    }

    public void ExFlyFromRight()
    {
        ChangeLabelText();

        foreach (var item in currentExs)
        {
            var tweens = item.GetComponents<TweenPosition>();
            foreach (var tween in tweens)
            {
                if (tween.tweenGroup == 5)
                {
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
            }
        }
    }

    /// <summary>
    /// Fills the labels of whichever layout InitExsItem chose, using the offers on the current dot.
    /// The preferential layout shows both the discounted and the regular ToNum, and its icon name
    /// uses the 1-based page number, so currentDot 0 gives a suffix of 1.
    /// </summary>
    public void ChangeLabelText()
    {
        Exchange_Recorder er = GetCurrentExchangeRecorder();
        if (!Global.Player.GetIsFirstRecharge())
        {
            string FromNum = er.ShopItemExchange_Preferential.FromNum.ToString();
            Preferential_FromNumLabel.text = FromNum + "元";
            Preferential_ToNumLabel.text = er.ShopItemExchange_Preferential.ToNum.ToString();
            Old_ToNumLabel.text = er.ShopItemExchange.ToNum.ToString();
            Preferential_ToIcon.spriteName = "yh-0" + (currentDot + 1);
        }
        else
        {
            string FromNum = er.ShopItemExchange.FromNum.ToString();
            Rate_FromNumLabel.text = FromNum + "元";
            Rate_ToNumLabel.text = er.ShopItemExchange.ToNum.ToString();
        }
    }

    public Exchange_Recorder GetCurrentExchangeRecorder()
    {
        Transform t = dots[currentDot];
        Exchange_Recorder er = t.GetComponent<Exchange_Recorder>();
        return er;
    }

    /// <summary>
    /// Returns the first dot whose regular offer has the given IAPname, or null if none matches.
    /// The preferential offer's name is never compared.
    /// </summary>
    public Exchange_Recorder FindRecorderByIdentifier(string identifier)
    {
        foreach (var t in dots)
        {
            Exchange_Recorder er = t.GetComponent<Exchange_Recorder>();
            if (er.ShopItemExchange.IAPname == identifier)
            {
                return er;
            }
        }
        return null;
    }
}
