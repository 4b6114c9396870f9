using UnityEngine;
using System;

/// <summary>
/// Lives popup: the lives as hearts, the refill time and a life bought for diamonds through its
/// ExchangeButton_Life (the shop's life exchange); the diamond button opens the shop. The callback
/// given to Show gets, when the popup closes, whether a level can be played now.
/// </summary>
public class LifeSystemUI1 : MonoBehaviour
{
    public UILabel timeLabel;
    public UISprite[] lifeIcons;
    public ExchangeButton_Life buyButton;

    private Action<bool> callback;

    void Start()
    {
        LifeSystem ls = FindObjectOfType<LifeSystem>();
        ls.OnUpdateTimeLabelEvent += new LifeSystem.OnUpdateTimeLabel(l_OnUpdateTimeLabelEvent);
        ls.OnLifeCountChangedEvent += new LifeSystem.OnLifeCountChanged(l_OnLifeCountChangedEvent);
    }

    void l_OnUpdateTimeLabelEvent(string timeStr)
    {
        timeLabel.text = timeStr;
    }

    void l_OnLifeCountChangedEvent(LifeSystem l)
    {
        UpdateLifeIcons();
    }

    public void Show()
    {
        Show(null);
    }

    public void Show(Action<bool> callback)
    {
        this.callback = callback;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", "easeOutBack"));
        UpdateLabel();
        UpdateLifeIcons();
    }

    /// <summary>
    /// The price and the player's diamonds and lives on the buy button; "Full" here, as the refill
    /// timer sends nothing while lives stay full.
    /// </summary>
    public void UpdateLabel()
    {
        buyButton.SetParameters(Global.DB.GetExchangeList().Find(e => e.ShopItemExchangeId == buyButton.ShopItemExchangeId));
        if (FindObjectOfType<LifeSystem>().IsFull())
        {
            timeLabel.text = "Full";
        }
    }

    public void UpdateLifeIcons()
    {
        int count = FindObjectOfType<LifeSystem>().GetCurrentLifeCount();
        for (int i = 0; i < lifeIcons.Length; i++)
        {
            lifeIcons[i].spriteName = i < count ? "heart" : "heart-empty";
        }
    }

    /// <summary>
    /// Hidden while the shop is open; the shop's ReturnCookPanel shows it again.
    /// </summary>
    public void OnDiamondBtnClick()
    {
        AudioManager2.Play("执行操作");
        ShopWindow sw = FindObjectOfType<ShopWindow>();
        if (sw != null)
        {
            gameObject.SetActive(false);
            sw.OpenFromLifeShop(this, 1);
        }
    }

    public void OnCloseBtnClick()
    {
        AudioManager2.Play("关闭返回");
        gameObject.SetActive(false);
        if (callback != null)
        {
            Action<bool> c = callback;
            callback = null;
            c(FindObjectOfType<LifeSystem>().CanPlay());
        }
    }
}
