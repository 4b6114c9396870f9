// The map's shop window (tab pairs over four pages: 1 recharge, 2 gold, 3 props, 4 a life; the close and add-diamond
// buttons) and the paid lottery wheel with its button, as the shop and lottery scripts hold them.
using UnityEngine;

/// <summary>
/// Builds the shop window with four pages and tab pairs, the add-diamond and close buttons, the
/// payment object and the lottery wheel, all under the given UI root.
/// </summary>
public static class MapShop
{
    /// <summary>
    /// Page slide ends: a page moves 2000 units left (Out) or comes in from 2000 units right (In).
    /// </summary>
    static readonly Vector3 Out = new Vector3(-2000, 0, 0), In = new Vector3(2000, 0, 0);

    // The window stays active, hidden at scale zero, so that its scripts start with the map and run while it is closed.
    public static ShopWindow Build(Transform ui)
    {
        // The window object carries both ShopWindow and Exchange. It is also bgScale, so the open
        // tween grows the whole window from 0.9 and the content from 0.5.
        ShopWindow shop = Parts.Add<ShopWindow>(ui, "ShopWindow");
        shop.gameObject.AddComponent<Exchange>();
        shop.bgScale = shop.gameObject;
        Scales(shop.bgScale, 0.9f);
        shop.content = Parts.Node(shop.transform, "Content");
        Scales(shop.content, 0.5f);
        shop.mask = Parts.Sprite(shop.transform, "Mask", "mask").gameObject;
        // The mask starts inactive.
        shop.mask.SetActive(false);
        Transform c = shop.content.transform;

        Transform tabs = Parts.Node(c, "Tabs").transform;
        string[] names = { "Diamond", "Gold", "Props", "Life" };
        ShopButton diamondOff = null;
        for (int i = 0; i < names.Length; i++)
        {
            // Every page gets both slides: group 0 moves it from the centre to Out, and group 1
            // brings it from In to the centre.
            GameObject page = Parts.Node(c, "page" + (i + 1));
            Move(page, 0, Vector3.zero, Out);
            Move(page, 1, In, Vector3.zero);
            // Only page1 stays at the centre; the other three start at Out, out of view.
            if (i > 0) page.transform.localPosition = Out;
            Transform pair = Parts.Node(tabs, names[i]).transform;
            // The off and on tabs are opposite at start. For page1 the off tab hides, so Diamond
            // shows on; for i of 1 to 3 the on tab hides. For example, at i 2 Props-off stays and
            // Props-on hides.
            ShopButton off = Tab(pair, names[i] + "-off", page, i == 0);
            // isFirstClickOn is true only for Diamond-on.
            Tab(pair, names[i] + "-on", page, i > 0).isFirstClickOn = i == 0;
            if (i == 0) diamondOff = off;
        }
        // Find looks for direct children of the content by name, so these calls need the pages the
        // loop just made.
        Recharge(c.Find("page1"));
        Gold(c.Find("page2"));
        Props(c.Find("page3"));
        // The life page uses exchange 7, the same id as the buy button in LifePanels.UI1.
        ExchangeButton life = Exchanger<ExchangeButton_Life>(c.Find("page4"), "BuyLife", 7);
        // These labels go on page4, the button's parent, not on the button.
        life.original_FromNumLabel = Parts.Label(life.transform.parent, "Diamond", "");
        life.original_ToNumLabel = Parts.Label(life.transform.parent, "Lives", "");

        GameObject add = Parts.Sprite(c, "AddDiamondButton", "add-diamond").gameObject;
        add.AddComponent<BoxCollider>();
        // The add-diamond button gets the Diamond-off tab kept from the loop.
        add.AddComponent<AddDiamondButton>().DiamonNavBtnOff = diamondOff;
        // The close button calls Hide first and ReturnCookPanel second, in the order the delegates
        // were added.
        Parts.Button(c, "CloseButton", new EventDelegate(shop.Hide)).onClick.Add(new EventDelegate(shop.ReturnCookPanel));
        // PaymentScrpit sits under the UI root, outside the window, so the window's scale does not
        // apply to it.
        Parts.Add<PaymentScrpit>(ui, "PaymentScrpit");
        Lottery(ui, shop);
        shop.transform.localScale = Vector3.zero; // last: a child parented later would keep its world scale, zero
        return shop;
    }

    static ShopButton Tab(Transform pair, string name, GameObject page, bool hideOnStart)
    {
        // Each tab's sprite name is the same as its object name, for example Gold-on.
        ShopButton tab = Parts.Sprite(pair, name, name).gameObject.AddComponent<ShopButton>();
        tab.gameObject.AddComponent<BoxCollider>();
        // Tab objects get the navButton tag, and each one holds the page it belongs to.
        tab.gameObject.tag = "navButton";
        tab.page = page;
        tab.hideOnStart = hideOnStart;
        return tab;
    }

    // Page 1: three dots carrying the offers (3, 4, 5; before the first recharge 6, 13, 14), the indicator, the offer
    // shown (regular or first-recharge, each flying out and in by tween groups 2 to 5), the arrows and the buy button.
    static void Recharge(Transform page)
    {
        Transform dots = Parts.Node(page, "Dots").transform;
        // The PageDot script is on the indicator sprite, and the three offer dots are its
        // siblings.
        PageDot pager = Parts.Sprite(dots, "Indicator", "dot-on").gameObject.AddComponent<PageDot>();
        pager.dots = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            pager.dots[i] = Parts.Sprite(dots, "Dot" + i, "dot").transform;
            // The dots sit at x = -30, 0 and 30 for i = 0, 1 and 2.
            pager.dots[i].localPosition = new Vector3(i * 30 - 30, 0, 0);
            Exchange_Recorder offer = pager.dots[i].gameObject.AddComponent<Exchange_Recorder>();
            offer.ShopItemExchangeId = 3 + i;
            // For i = 0 the first-recharge id is set directly to 6; for i = 1 and 2 it is 12 + i,
            // which gives 13 and 14.
            offer.ShopItemExchange_PreferentialId = i == 0 ? 6 : 12 + i;
        }
        // Each offer set holds a single object, built by Offer.
        Transform rate = Offer(page, "Offer", out pager.exs);
        pager.Rate_FromNumLabel = Parts.Label(rate, "Price", "");
        pager.Rate_ToNumLabel = Parts.Label(rate, "Diamonds", "");
        Transform first = Offer(page, "FirstOffer", out pager.PreferentialExs);
        pager.Preferential_FromNumLabel = Parts.Label(first, "Price", "");
        pager.Old_ToNumLabel = Parts.Label(first, "OldDiamonds", "");
        pager.Preferential_ToNumLabel = Parts.Label(first, "Diamonds", "");
        pager.Preferential_ToIcon = Parts.Sprite(first, "Badge", "");
        pager.PreferentialIcon = Parts.Sprite(page, "FirstRecharge", "first-recharge");
        Parts.Button(page, "PreviousButton", new EventDelegate(pager.Previous));
        Parts.Button(page, "NextButton", new EventDelegate(pager.Next));
        // The recharge button gets no delegate; its ExchangeButton_Recharge reads the offer
        // through pageDot.
        ExchangeButton_Recharge buy = Parts.Button(page, "RechargeButton", null).gameObject.AddComponent<ExchangeButton_Recharge>();
        buy.pageDot = pager;
        buy.DiamondLabel = Parts.Label(page, "Diamond", "");
    }

    static Transform Offer(Transform page, string name, out GameObject[] set)
    {
        GameObject offer = Parts.Node(page, name);
        // The offers slide 600 units: group 2 goes from the centre to the left, 3 from the left to
        // the centre, 4 from the centre to the right and 5 from the right to the centre. All start
        // disabled.
        Vector3 left = new Vector3(-600, 0, 0), right = new Vector3(600, 0, 0);
        Move(offer, 2, Vector3.zero, left);
        Move(offer, 3, left, Vector3.zero);
        Move(offer, 4, Vector3.zero, right);
        Move(offer, 5, right, Vector3.zero);
        set = new[] { offer };
        return offer.transform;
    }

    // Page 2: diamonds for gold at the rates of exchanges 1 and 2, above what the player holds of both.
    static void Gold(Transform page)
    {
        // Both exchange buttons share these two labels, so both show the same diamond and gold
        // counts.
        UILabel diamonds = Parts.Label(page, "Diamond", ""), gold = Parts.Label(page, "Gold", "");
        for (int id = 1; id <= 2; id++)
        {
            ExchangeButton b = Exchanger<ExchangeButton>(page, "Exchange" + id, id);
            b.original_FromNumLabel = diamonds;
            b.original_ToNumLabel = gold;
        }
    }

    static T Exchanger<T>(Transform page, string name, int id) where T : ExchangeButton
    {
        T b = Parts.Button(page, name, null).gameObject.AddComponent<T>();
        b.ShopItemExchangeId = id;
        // The rate labels are children of the button itself, while the held-count labels are set
        // by the caller.
        b.Rate_FromNumLabel = Parts.Label(b.transform, "From", "");
        b.Rate_ToNumLabel = Parts.Label(b.transform, "To", "");
        return b;
    }

    // Page 3: props 1 to 5 (exchanges 8 to 12) with the count held and the highlight, and the selected one's buy button.
    static void Props(Transform page)
    {
        ExchangeButton_Props buy = Parts.Button(page, "BuyProp", null).gameObject.AddComponent<ExchangeButton_Props>();
        buy.ButtonLabel = Parts.Label(buy.transform, "Price", "");
        buy.DiamondLabel = Parts.Label(page, "Diamond", "");
        buy.Title = Parts.Label(page, "Title", "");
        buy.jieshao = Parts.Label(page, "Detail", "");
        buy.datu = Parts.Sprite(page, "Picture", "");
        for (int id = 1; id <= 5; id++)
        {
            Props_Recorder prop = Parts.Add<Props_Recorder>(page, "Prop" + id);
            prop.gameObject.AddComponent<BoxCollider>();
            // Prop ids 1 to 5 map to exchanges 8 to 12. Each icon's sprite name comes from the
            // ability with the same id.
            prop.gameObject.AddComponent<Exchange_Recorder>().ShopItemExchangeId = 7 + id;
            prop.PropsId = id;
            // The count label and the glow object are children of each prop.
            prop.icon = Parts.Sprite(prop.transform, "Icon", Global.DB.GetAbilityInfoById(id).AbilityIconName);
            prop.xianyou = Parts.Label(prop.transform, "Count", "");
            prop.guanghui = Parts.Sprite(prop.transform, "Glow", "glow").gameObject;
        }
    }

    // The wheel: a slot per WorldMap prize, Item<id> at 360/n degrees apart, the lights, the prize box and the buttons.
    static void Lottery(Transform ui, ShopWindow shop)
    {
        MainLottery lottery = Parts.Node(ui, "LotteryPanel", false).AddComponent<MainLottery>();
        Transform t = lottery.transform;
        lottery.Shop = shop;
        lottery.Turntable = Parts.Sprite(t, "Turntable", "turntable").transform;
        var prizes = Global.DB.GetLotteryInfoByType((int)LotteryType.WorldMap);
        lottery.LotteryItemsAngle = new int[prizes.Count];
        foreach (LotteryInfo prize in prizes)
        {
            // The index is LotteryInfoID - 9, so the prize ids must run from 9 to 8 + n, or the
            // array index goes out of range. Division is integer: with n = 8, id 12 gives i 3 and
            // angle 1080/8 + 180/8 = 135 + 22 = 157.
            int i = prize.LotteryInfoID - 9, angle = lottery.LotteryItemsAngle[i] = 360 * i / prizes.Count + 180 / prizes.Count;
            // Each prize sprite turns by the negative of its angle about z, and the same angle is
            // kept in LotteryItemsAngle.
            Parts.Sprite(lottery.Turntable, "Item" + prize.LotteryInfoID, "prize" + prize.LotteryInfoID).transform.localRotation = Quaternion.Euler(0, 0, -angle);
        }
        lottery.RedLight = Lights(t, "RedLight");
        lottery.YellowLight = Lights(t, "YellowLight");
        lottery.Winning = Parts.Node(t, "Winning", false).transform;
        lottery.WinningContent = Parts.Node(lottery.Winning, "Content").transform;
        Parts.Label(lottery.WinningContent, "Count", "");
        lottery.StartButton = Parts.Button(t, "StartButton", new EventDelegate(lottery.OnStartButtonClick));
        // The start button has a label child, and the lottery opens through the LotteryButton
        // placed under the UI root.
        Parts.Label(lottery.StartButton.transform, "Label", "");
        lottery.CloseButton = Parts.Button(t, "CloseButton", new EventDelegate(lottery.CloseButtonClick));
        Parts.Button(ui, "LotteryButton", new EventDelegate(lottery.Show));
    }

    static GameObject Lights(Transform parent, string name)
    {
        GameObject lights = Parts.Node(parent, name);
        // There are four lights per colour. Each uses the group's name as its sprite name, with
        // its UISpriteAnimation turned off.
        for (int i = 0; i < 4; i++) Parts.Sprite(lights.transform, "Light" + i, name).gameObject.AddComponent<UISpriteAnimation>().enabled = false;
        return lights;
    }

    // The open (group 0) and close (group 1) scale tweens, waiting disabled as set in a prefab.
    static void Scales(GameObject go, float from)
    {
        for (int group = 0; group < 2; group++)
        {
            TweenScale tween = go.AddComponent<TweenScale>();
            tween.tweenGroup = group;
            // Group 0 opens from from to full size, for example content from 0.5 to 1. Group 1
            // closes from 1 to 0. Both take 0.3 s.
            tween.from = group == 0 ? Vector3.one * from : Vector3.one;
            tween.to = group == 0 ? Vector3.one : Vector3.zero;
            tween.duration = 0.3f;
            tween.enabled = false;
        }
    }

    static void Move(GameObject go, int group, Vector3 from, Vector3 to)
    {
        TweenPosition tween = go.AddComponent<TweenPosition>();
        tween.tweenGroup = group;
        tween.from = from;
        tween.to = to;
        // Every slide takes 0.5 s and is added disabled.
        tween.duration = 0.5f;
        tween.enabled = false;
    }
}
