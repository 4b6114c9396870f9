/*
 * Tab buttons for the shop pages. A click acts only on an "-off" button: it hides that button and
 * the active "-on" button, slides the old page out, and shows the sibling at child index 1. That
 * sibling's page slides in after 1.1 seconds, and every other "-off" tab is shown again. The
 * static lastClickOn holds the active "-on" button across all instances, and
 * currentShowingPageName records the shown page for scripts such as PageDot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopButton : MonoBehaviour
{
    public bool hideOnStart;

    private Vector3 originalScale;

    private Transform thisT;

    public GameObject page;

    private GameObject[] allnavbuttons;

    /// <summary>
    /// Starts as the button flagged isFirstClickOn; Toggle dereferences it, so it must be set
    /// before the first click.
    /// </summary>
    public static ShopButton lastClickOn;

    public bool isFirstClickOn;

    /// <summary>
    /// Per-button lockout in seconds. ShowButton sets it to 2 on "-off" buttons and Update counts
    /// it down, and Toggle ignores clicks until it reaches zero.
    /// </summary>
    private float suspendTime;

    public static string currentShowingPageName;

    void Start()
    {
        thisT = transform;
        originalScale = thisT.localScale;
        if (isFirstClickOn)
        {
            lastClickOn = this;
        }
        if (hideOnStart)
        {
            HideButton();
        }

        allnavbuttons = GameObject.FindGameObjectsWithTag("navButton");

    }

    private void HideButton()
    {
        // Hiding scales the button to zero, so the object stays active and keeps running Update
        // and coroutines.
        thisT.localScale = new Vector3(0, 0, 0);
    }

    private void ShowButton()
    {
        thisT.localScale = originalScale;
        if (name.Contains("-off"))
        {
            suspendTime = 2;

            ShopWindow shopWindow = NGUITools.FindInParents<ShopWindow>(gameObject);
            shopWindow.suspendTime = 2;
        }
    }

    public void Toggle(bool withOutTween)
    {
        if (suspendTime > 0)
        {
            return;
        }

        if (name.Contains("-off"))
        {

            HideButton();
            lastClickOn.HideButton();

            lastClickOn.HidePage(withOutTween);

            // The partner "-on" button is expected to be the parent's child at index 1.
            Transform t = thisT.parent.GetChild(1);
            ShopButton sb = t.GetComponent<ShopButton>();
            sb.ShowButton();
            sb.ShowPage(1.1f, withOutTween);

            //show all other buttons
            foreach (var item in allnavbuttons)
            {
                if (item.name.Contains("-off") && item != gameObject)
                {

                    item.GetComponent<ShopButton>().ShowButton();
                }
            }

            lastClickOn = sb;

        }

    }

    public void OnClick()
    {
        Toggle(false);
        AudioManager2.Play("执行操作");
    }

    private void ShowPage(float t, bool withOutTween)
    {
        currentShowingPageName = page.name;

        StartCoroutine(ShowPageAnsyc(t, withOutTween));
    }

    IEnumerator ShowPageAnsyc(float t, bool withOutTween)
    {
        // withOutTween skips the delay, so pages opened from ShopWindow appear at once.
        if (!withOutTween)
        {
            yield return new WaitForSeconds(t);
        }


        if (name.Contains("-on") && page != null)
        {
            TweenPosition[] tps = page.GetComponentsInChildren<TweenPosition>();
            if (!withOutTween)
            {
                foreach (var item in tps)
                {
                    if (item.tweenGroup == 1)
                    {
                        item.ResetToBeginning();
                        item.PlayForward();
                    }
                }
            }
            else
            {
                foreach (var item in tps)
                {
                    if (item.tweenGroup == 1)
                    {
                        // Snaps straight to the tween's end position instead of animating.
                        item.transform.localPosition = item.to;
                    }
                }
            }

        }
        yield return new WaitForEndOfFrame();
    }

    private void HidePage(bool withOutTween)
    {
        if (page != null)
        {
            TweenPosition[] tps = page.GetComponentsInChildren<TweenPosition>();

            if (!withOutTween)
            {
                foreach (var item in tps)
                {
                    // Group 0 tweens carry the page out; group 1 tweens in ShowPageAnsyc carry it
                    // in.
                    if (item.tweenGroup == 0)
                    {
                        item.ResetToBeginning();
                        item.PlayForward();
                    }
                }
            }
            else
            {
                foreach (var item in tps)
                {
                    if (item.tweenGroup == 0)
                    {
                        item.transform.localPosition = item.to;
                    }
                }
            }
        }
    }


    void Update()
    {
        if (suspendTime > 0)
        {
            suspendTime -= Time.deltaTime;
        }
    }
}
