/*
 * Controls the shop popup. Show and OpenFromLifeShop both scale it in with group 0 tweens and jump
 * to the requested page by toggling the matching "-off" tab without animation. They then start the
 * Exchange component's ShowOnScreen and refresh every ExchangeButton's labels. They differ only in
 * the caller they remember, which ReturnCookPanel later restores and then clears. suspendTime is a
 * shared input lock that ShopButton and PageDot set, and the mask stays up while it is positive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopWindow : MonoBehaviour
{
    public GameObject mask;

    [HideInInspector]
    public float suspendTime;

    [HideInInspector]
    public GameObject invokeObj;

    public GameObject bgScale;

    public GameObject content;

    void Start()
    {

    }

    void Update()
    {
        if (suspendTime > 0)
        {
            mask.SetActive(true);
            suspendTime -= Time.deltaTime;
            if (suspendTime <= 0)
            {
                mask.SetActive(false);
            }
        }
    }

    public void Show(GameObject invokeobj, int pageIndex)
    {
        invokeObj = invokeobj;
        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

        TweenScale[] bgTs = bgScale.GetComponents<TweenScale>();
        foreach (var item in bgTs)
        {
            if (item.tweenGroup == 0)
            {
                item.ResetToBeginning();
                item.PlayForward();
            }
        }

        TweenScale[] ts = content.GetComponents<TweenScale>();
        foreach (var item in ts)
        {
            if (item.tweenGroup == 0)
            {
                item.ResetToBeginning();
                item.PlayForward();
            }
        }


        ShopButton[] sbs = GetComponentsInChildren<ShopButton>();
        foreach (var item in sbs)
        {
            // Pages are matched by substring, so pageIndex 1 also matches a page whose name
            // contains 11.
            if (item.name.Contains("-off") && item.page.name.Contains(pageIndex.ToString()))
            {
                item.Toggle(true);
            }
        }
        // An Exchange component must be on this object, otherwise this call throws.
        StartCoroutine(GetComponent<Exchange>().ShowOnScreen());
        StartCoroutine(UpdateAllOriginal());
    }

    private LifeSystemUI1 lifeUI1;
    public void OpenFromLifeShop(LifeSystemUI1 lifeUI, int pageIndex)
    {
        lifeUI1 = lifeUI;
        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

        TweenScale[] bgTs = bgScale.GetComponents<TweenScale>();
        foreach (var item in bgTs)
        {
            if (item.tweenGroup == 0)
            {
                item.ResetToBeginning();
                item.PlayForward();
            }
        }

        TweenScale[] ts = content.GetComponents<TweenScale>();
        foreach (var item in ts)
        {
            if (item.tweenGroup == 0)
            {
                item.ResetToBeginning();
                item.PlayForward();
            }
        }


        ShopButton[] sbs = GetComponentsInChildren<ShopButton>();
        foreach (var item in sbs)
        {
            if (item.name.Contains("-off") && item.page.name.Contains(pageIndex.ToString()))
            {
                item.Toggle(true);
            }
        }
        StartCoroutine(GetComponent<Exchange>().ShowOnScreen());
        StartCoroutine(UpdateAllOriginal());
    }

    IEnumerator UpdateAllOriginal()
    {
        // Refreshes the labels of every active ExchangeButton in the scene, not only those on the
        // shown page.
        ExchangeButton[] exchangeButtons = FindObjectsOfType<ExchangeButton>();
        foreach (var item in exchangeButtons)
        {
            item.UpdateOriginal();
        }
        yield return new WaitForEndOfFrame();
    }


    public void Hide()
    {
        AudioManager2.Play("关闭返回");

        //当前正在显示的面板为空，以防计时面板的关闭按钮的按下事件误触发
        ShopButton.currentShowingPageName = string.Empty;

        TweenScale[] bgTs = bgScale.GetComponents<TweenScale>();
        foreach (var item in bgTs)
        {
            if (item.tweenGroup == 1)
            {
                item.ResetToBeginning();
                item.PlayForward();
            }
        }

        TweenScale[] ts = content.GetComponents<TweenScale>();
        foreach (var item in ts)
        {
            if (item.tweenGroup == 1)
            {
                item.ResetToBeginning();
                item.PlayForward();
            }
        }

        // Collapses the window at once; the object itself stays active.
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Returns to whichever caller opened the shop. A FoodCooking caller gets its resources
    /// refreshed and cooking reopened, using the current food if one is set, and a LotteryPanel
    /// caller is shown again. Both references are cleared afterwards so a later close does not
    /// repeat this.
    /// </summary>
    public void ReturnCookPanel()
    {
        if (invokeObj != null)
        {
            if (invokeObj.name == "FoodCooking")
            {
                FoodCookingPanel foodCookingPanel = invokeObj.GetComponent<FoodCookingPanel>();
                foodCookingPanel.UpdatePlayerResource();
                if (foodCookingPanel.CurrentCookingFood != null)
                {
                    foodCookingPanel.CookingFood(foodCookingPanel.CurrentCookingFood.FoodId, foodCookingPanel.invokeObj);
                }
                else
                {
                    foodCookingPanel.CookingFood(foodCookingPanel.invokeObj);
                }
            }
            else if (invokeObj.name == "LotteryPanel")
            {
                invokeObj.GetComponent<MainLottery>().Show();
            }
            invokeObj = null;
        }

        if (lifeUI1 != null)
        {
            // Reactivates the life UI and refreshes its label and icons to reflect any life change
            // made in the shop.
            lifeUI1.gameObject.SetActive(true);
            lifeUI1.UpdateLabel();
            lifeUI1.UpdateLifeIcons();
            lifeUI1 = null;
        }
    }

}
