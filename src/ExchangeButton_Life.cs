/*
 * Lets the player trade diamonds for one life. Its two labels come from player data and from the
 * scene's LifeSystem, and they are re-read whenever that system raises its life-count event. An
 * exchange calls SetDiamond with -8 and adds one life only when lives are neither infinite nor
 * full and the player holds at least 8 diamonds.
 */
using UnityEngine;

public class ExchangeButton_Life : ExchangeButton
{
    void Start()
    {
        LifeSystem ls = FindObjectOfType<LifeSystem>();
        // Subscribes so the labels also follow life changes made outside this button.
        ls.OnLifeCountChangedEvent += new LifeSystem.OnLifeCountChanged(ls_OnLifeCountChangedEvent);
    }

    void ls_OnLifeCountChangedEvent(LifeSystem l)
    {
        UpdateOriginal();
    }

    public override void UpdateOriginal()
    {
        if (original_FromNumLabel != null)
        {
            original_FromNumLabel.text = (Global.Player.GetIntData(shopItemExchange.FromShopItemName)).ToString();
        }
        if (original_ToNumLabel != null)
        {
            LifeSystem ls = FindObjectOfType<LifeSystem>();
            original_ToNumLabel.text = ls.GetCurrentLifeCount().ToString();
        }
    }

    protected override void Exchange()
    {
        int playerDiamond = Global.Player.GetDiamond();
        LifeSystem ls = FindObjectOfType<LifeSystem>();
        if (!ls.IsInfinite() && !ls.IsFull())
        {
            if (playerDiamond >= 8)
            {
                Global.Player.SetDiamond(-8);
                ls.AddLifeOnce();
                UpdateOriginal();
            }
        }
    }
}
