// The lives pop-ups of the map and the battle: buy a life (LifeSystemUI1), "quitting costs a life" (LifeSystemUI2),
// "no life left" with the refill time (LifeSystemUI3) and the hearts that show a life lost (LostLifeHeartEffect).
using UnityEngine;

public static class LifePanels
{
    // The hearts, the refill time, the buy button (the shop's life exchange, 8 diamonds: price, lives got, the
    // player's diamonds and lives) and the shop and close buttons.
    public static LifeSystemUI1 UI1(Transform parent)
    {
        LifeSystemUI1 ui1 = Parts.Node(parent, "LifeSystemUI1", false).AddComponent<LifeSystemUI1>();
        Transform t = ui1.transform;
        ui1.lifeIcons = new UISprite[LifeSystem.MaxLives];
        for (int i = 0; i < ui1.lifeIcons.Length; i++) ui1.lifeIcons[i] = Parts.Sprite(t, "Heart" + (i + 1), "heart");
        ui1.timeLabel = Parts.Label(t, "Time", "");
        ExchangeButton_Life buy = Parts.Button(t, "BuyButton", null).gameObject.AddComponent<ExchangeButton_Life>();
        buy.ShopItemExchangeId = 7;
        buy.Rate_FromNumLabel = Parts.Label(buy.transform, "Price", "");
        buy.Rate_ToNumLabel = Parts.Label(buy.transform, "Get", "");
        buy.original_FromNumLabel = Parts.Label(t, "Diamond", "");
        buy.original_ToNumLabel = Parts.Label(t, "Count", "");
        ui1.buyButton = buy;
        Parts.Button(t, "DiamondButton", new EventDelegate(ui1.OnDiamondBtnClick));
        Parts.Button(t, "CloseButton", new EventDelegate(ui1.OnCloseBtnClick));
        return ui1;
    }

    // Always active (the pause menu finds it), its mask and content hidden until shown.
    public static LifeSystemUI2 UI2(Transform parent)
    {
        LifeSystemUI2 ui2 = Parts.Add<LifeSystemUI2>(parent, "LifeSystemUI2");
        ui2.mask = Parts.Sprite(ui2.transform, "Mask", "mask");
        ui2.mask.gameObject.SetActive(false);
        ui2.content = Parts.Node(ui2.transform, "Content");
        Parts.Label(ui2.content.transform, "Text", "退出将失去一条生命");
        Parts.Button(ui2.content.transform, "OkButton", new EventDelegate(ui2.OnOkBtnClick));
        Parts.Button(ui2.content.transform, "CloseButton", new EventDelegate(ui2.OnCloseBtnClick));
        ui2.content.transform.localScale = Vector3.zero;
        return ui2;
    }

    public static LifeSystemUI3 UI3(Transform parent, LifeSystemUI1 ui1)
    {
        LifeSystemUI3 ui3 = Parts.Node(parent, "LifeSystemUI3", false).AddComponent<LifeSystemUI3>();
        ui3.lifeSystemUI1 = ui1;
        ui3.mask = Parts.Sprite(ui3.transform, "Mask", "mask");
        ui3.content = Parts.Node(ui3.transform, "Content");
        Parts.Sprite(ui3.content.transform, "Text", "no-life");
        ui3.timeLabel = Parts.Label(ui3.content.transform, "Time", "");
        Parts.Button(ui3.content.transform, "AddButton", new EventDelegate(ui3.OnAddBtnClick));
        Parts.Button(ui3.content.transform, "CloseButton", new EventDelegate(ui3.OnCloseBtnClick));
        return ui3;
    }

    // A heart per life, side by side, hidden until a life is lost; the lost one rises and fades.
    public static LostLifeHeartEffect Hearts(Transform parent)
    {
        LostLifeHeartEffect effect = Parts.Add<LostLifeHeartEffect>(parent, "LostLifeHeartEffect");
        effect.parent = Parts.Node(effect.transform, "Hearts", false);
        effect.hearts = new LostLifeHeart[LifeSystem.MaxLives];
        for (int i = 0; i < effect.hearts.Length; i++)
        {
            UISprite heart = Parts.Sprite(effect.parent.transform, "Heart" + (i + 1), "heart");
            heart.transform.localPosition = new Vector3((i - 2) * 60, 0, 0);
            TweenColor fade = heart.gameObject.AddComponent<TweenColor>();
            fade.to = new Color(1, 1, 1, 0);
            fade.duration = 1.5f;
            fade.enabled = false;
            effect.hearts[i] = heart.gameObject.AddComponent<LostLifeHeart>();
        }
        return effect;
    }
}
