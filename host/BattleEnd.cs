// The battle's end: the pause menu's buttons with the lives pop-ups, the task tip behind the HUD's task button, the
// lose screen's gift pack, the win screen with its stars and the free lottery wheel; and the prefabs they copy.
using UnityEngine;

public static class BattleEnd
{
    const string Atlas = "Atlases/Game";

    // Once per engine run: an atlas with the materials' icons, a seed of the win screen, a task of the task tip and
    // the stars' and the growth value's effects.
    public static void Register()
    {
        UIAtlas atlas = Parts.Prefab(Atlas).AddComponent<UIAtlas>();
        foreach (MaterialInfo m in Global.DB.GetMaterialInfoAll()) atlas.spriteList.Add(new UISpriteData { name = m.ImgName });
        Transform seed = Parts.Prefab("Prefabs/UI/SeedItem").transform;
        seed.gameObject.AddComponent<UIDragScrollView>();
        seed.gameObject.AddComponent<BoxCollider>();
        seed.gameObject.AddComponent<ItemClickTip>();
        Icon(seed, "RewardIco");
        Parts.Label(seed, "Count", "");
        Parts.Label(seed, "Name", "");
        Transform task = Parts.Prefab("Prefabs/UI/TaskTipItem").transform;
        Parts.Sprite(task, "Icon", "");
        Parts.Label(task, "Count", "");
        Parts.Sprite(task, "Sprite", "");
        Parts.Label(task, "TaskExplanation", "");
        Parts.Sprite(Parts.Prefab("Prefabs/Animator/GameOverWin/effects").transform, "Stars", "win-effects");
        Parts.Prefab("Prefabs/Animator/FoodCooking/GrowthValueEffect").AddComponent<UISprite>().spriteName = "growth-effect";
    }

    public static void Build(Transform panel, UINGUI ui, TaskManager tasks)
    {
        UINGUIPauseMenu pause = ui.uiPauseMenu;
        // The buttons are added under the pause menu's existing AnchorCenter child, so the pause
        // menu must already have a child by that name.
        Transform center = pause.transform.Find("AnchorCenter");
        Parts.Button(center, "RestartButton", new EventDelegate(pause.OnRestartButton));
        Parts.Button(center, "ExitButton", new EventDelegate(pause.OnExit));
        Parts.Button(center, "MenuButton", new EventDelegate(pause.OnMenuButton));
        LifePanels.UI2(panel);
        // UI1's result is passed into UI3, so UI1 has to run before UI3, and only UI3's result is
        // kept on the pause menu; UI2's result is not stored anywhere here.
        pause.lifeUI3 = LifePanels.UI3(panel, LifePanels.UI1(panel));
        pause.LostLifeHeartEffect = LifePanels.Hearts(panel);

        // The task tip is not created here: a TaskTip child must already sit under the panel, and
        // this code only fills in its fields and adds its close button.
        TaskTip tip = panel.Find("TaskTip").GetComponent<TaskTip>();
        tip.LevelIndexLabel = Parts.Label(tip.transform, "Level", "");
        tip.TaskPanel = Parts.Node(tip.transform, "TaskPanel");
        // This is the TaskTipItem prefab that Register builds, so Register must have run before
        // Build.
        tip.TaskPanelItem = (GameObject)Resources.Load("Prefabs/UI/TaskTipItem");
        tip.UIRewardPanel = Rewards(tip.transform, "RewardCount");
        Parts.Button(tip.transform, "CloseButton", new EventDelegate(tip.Hide));
        // onClick.Add adds to any handlers the HUD's task button already has, so pressing it also
        // runs tip.Init.
        ui.uiHUD.buttonTask.rootObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(tip.Init));

        ui.uiGameOverMenu.noviceSpree = GiftPack(panel);
        // The lottery window is built before the win screen because Win hands it to every star's
        // winBigStar.
        Win(ui.uiGameOverWin, tasks, Lottery(panel, ui.uiGameOverWin));
    }

    static UISprite Icon(Transform parent, string name)
    {
        UISprite icon = Parts.Sprite(parent, name, "");
        // This loads the atlas prefab that Register creates at the same path, with one sprite
        // entry per material image. Register itself calls Icon for the seed item, so the atlas has
        // to be created first there.
        icon.atlas = (UIAtlas)Resources.Load(Atlas, typeof(UIAtlas));
        return icon;
    }

    // Hidden slots for a level's rewards: icon, name and count; held, each shows its name.
    static GameObject Rewards(Transform parent, string count)
    {
        // This always makes three slots, named Reward1 to Reward3. The count label's name comes
        // from the caller: "RewardCount" for the task tip and "Count" for the win screen.
        GameObject rewards = Parts.Node(parent, "RewardPanel");
        for (int i = 1; i <= 3; i++)
        {
            // The null delegate gives the slot no click handler of its own; its tap behaviour
            // comes from the ItemClickTip added just below.
            Transform slot = Parts.Button(rewards.transform, "Reward" + i, null).transform;
            slot.gameObject.SetActive(false);
            slot.gameObject.AddComponent<ItemClickTip>();
            Icon(slot, "RewardIco");
            Parts.Label(slot, "Name", "");
            Parts.Label(slot, count, "");
        }
        return rewards;
    }

    // Pack 0 for the first levels, 1 for later ones: lives, gold and two props each.
    static NoviceSpree GiftPack(Transform panel)
    {
        NoviceSpree pack = Parts.Node(panel, "NoviceSpree", false).AddComponent<NoviceSpree>();
        Transform t = pack.transform;
        // Every array here is indexed by pack. Pack 0 gives 5 lives and 2000 gold at a price of 6,
        // and pack 1 gives 5 lives and 5000 gold at a price of 10.
        pack.LifeHeartCount = new[] { 5, 5 };
        pack.GoldCount = new[] { 2000, 5000 };
        pack.Price = new[] { 6, 10 };
        // Props holds keys 1 (×3) and 4 (×2), and Props2 holds keys 2 (×5) and 3 (×5).
        pack.Props = new[] { new PlayerPrefsDataValue { KeyId = 1, Quantity = 3 }, new PlayerPrefsDataValue { KeyId = 4, Quantity = 2 } };
        pack.Props2 = new[] { new PlayerPrefsDataValue { KeyId = 2, Quantity = 5 }, new PlayerPrefsDataValue { KeyId = 3, Quantity = 5 } };
        pack.Title = Parts.Sprite(t, "Title", "");
        pack.LifeLabel = Parts.Label(t, "Life", "");
        pack.GoldLabel = Parts.Label(t, "Gold", "");
        pack.PriceLabel = Parts.Label(t, "Price", "");
        pack.Prop1Icon = Parts.Sprite(t, "Prop1Icon", "");
        pack.Prop1NameLabel = Parts.Label(t, "Prop1Name", "");
        pack.Prop1CountLabel = Parts.Label(t, "Prop1Count", "");
        pack.Prop2Icon = Parts.Sprite(t, "Prop2Icon", "");
        pack.Prop2NameLabel = Parts.Label(t, "Prop2Name", "");
        pack.Prop2CountLabel = Parts.Label(t, "Prop2Count", "");
        Parts.Button(t, "BuyButton", new EventDelegate(pack.BuyBtnClick));
        Parts.Button(t, "CloseButton", new EventDelegate(pack.Hide));
        return pack;
    }

    // The wheel of eight prizes 45 degrees apart with its lights, the spin button (bumping until spun), the close
    // button and the prize won. Active in the scene: its Start hides it.
    static LotteryWindow Lottery(Transform panel, UINGUIGameOverWin win)
    {
        LotteryWindow lottery = Parts.Add<LotteryWindow>(panel, "LotteryWindow");
        Transform t = lottery.transform;
        lottery.gameOverWin = win;
        lottery.Turntable = Parts.Node(t, "Turntable").transform;
        lottery.LotteryItemsAngle = new int[8];
        for (int i = 0; i < 8; i++)
        {
            // Item i+1 sits at i*45 degrees, so Item1 is at 0, Item3 at 90 and Item8 at 315.
            lottery.LotteryItemsAngle[i] = i * 45;
            Parts.Sprite(lottery.Turntable, "Item" + (i + 1), "prize" + (i + 1));
        }
        lottery.RedLight = Parts.Node(t, "RedLight");
        lottery.YellowLight = Parts.Node(t, "YellowLight");
        for (int i = 0; i < 8; i++)
        {
            // Lights with an even index (0, 2, 4, 6) go under RedLight and odd ones under
            // YellowLight, four each. Each light's sprite name is its group's node name, and its
            // frame animation starts disabled.
            GameObject lights = i % 2 == 0 ? lottery.RedLight : lottery.YellowLight;
            Parts.Sprite(lights.transform, "Light" + i, lights.name).gameObject.AddComponent<UISpriteAnimation>().enabled = false;
        }
        GameObject spin = Parts.Button(t, "LotteryButton", new EventDelegate(lottery.Lottery)).gameObject;
        // The punch grows x and y by 0.1, leaves z alone, and repeats every second with no end.
        iTween.PunchScale(spin, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0), "time", 1f, "looptype", iTween.LoopType.loop));
        lottery.CloseButton = Parts.Button(t, "CloseButton", new EventDelegate(lottery.CloseButtonClick));
        lottery.Winning = Parts.Node(t, "Winning", false).transform;
        lottery.WinningContent = Parts.Node(lottery.Winning, "Content", false).transform;
        Parts.Label(lottery.WinningContent, "Count", "");
        return lottery;
    }

    // The top: title, three stars (each lights up with its glow), tasks, rewards and the harvested seeds; the
    // buttons below; the "game completed" mark past the last level.
    static void Win(UINGUIGameOverWin win, TaskManager tasks, LotteryWindow lottery)
    {
        win.taskManager = tasks;
        win.TaskPanelItem = (GameObject)Resources.Load("Prefabs/UI/Task");
        win.SeedPanelItem = (GameObject)Resources.Load("Prefabs/UI/SeedItem");
        win.WindowTop = Parts.Node(win.transform, "WindowTop");
        Transform top = win.WindowTop.transform;
        win.SuccessContent = Parts.Sprite(top, "SuccessContent", "");
        win.Stras = Parts.Node(top, "Stars");
        // This builds Star1 to Star3. Each star and its glow start hidden, and the glow's colour
        // tween starts disabled.
        for (int i = 1; i <= 3; i++)
        {
            UISprite star = Parts.Sprite(win.Stras.transform, "Star" + i, "star");
            star.gameObject.AddComponent<winBigStar>().Lottery = lottery;
            UISprite glow = Parts.Sprite(star.transform, "Glow", "star-glow");
            glow.gameObject.AddComponent<TweenColor>().enabled = false;
            glow.gameObject.SetActive(false);
            star.gameObject.SetActive(false);
        }
        win.TaskPanel = Parts.Add<UIGrid>(top, "TaskPanel").gameObject;
        win.RewardPanel = Rewards(top, "Count");
        // SeedGrid sits inside the "Seeds" scroll view. That is why the SeedItem prefab carries a
        // UIDragScrollView: drags on seeds scroll this view.
        win.SeedGrid = Parts.Add<UIGrid>(Parts.Add<UIScrollView>(top, "Seeds").transform, "SeedGrid").gameObject;
        win.SeedPanelLogo = Parts.Button(top, "SeedPanelLogo", null).gameObject;
        win.WindowDown = Parts.Node(win.transform, "WindowDown");
        win.ButtonMenu = Parts.Button(win.WindowDown.transform, "MenuButton", new EventDelegate(win.OnMenuButton));
        win.ButtonRestart = Parts.Button(win.WindowDown.transform, "RestartButton", new EventDelegate(win.OnRestartButton));
        win.ButtonNext = Parts.Button(win.WindowDown.transform, "NextButton", new EventDelegate(win.OnNextButton));
        win.TGover = Parts.Sprite(win.transform, "TGover", "TGover");
        // The "game completed" mark is created hidden.
        win.TGover.gameObject.SetActive(false);
    }
}
