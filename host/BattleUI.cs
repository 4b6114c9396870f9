// The battle's UI "NGUI" (inactive until Main has set up the level): UINGUI over the panels of its camera (the HUD,
// the turret picker and the countdown, the tower, seed and ability panels, the pause menu, the lose and win screens)
// and the pop-ups beside them.
using UnityEngine;

/// <summary>
/// Every member is static and keeps no state, so each call to Build makes a fresh, separate UI
/// tree; nothing here stops a second call from making a second root.
/// </summary>
public static class BattleUI
{
    /// <summary>
    /// The steps depend on their order: the HUD comes first because its "Center" node is where
    /// BattleTowers.Scene later puts the food count, and because FlyPaths takes ui.uiHUD. The
    /// countdown comes before the picker, which keeps a reference to it.
    /// </summary>
    public static GameObject Build(Main main)
    {
        GameObject root = Parts.Node(null, "NGUI", false);
        root.AddComponent<UIRoot>();
        UINGUI ui = root.AddComponent<UINGUI>();
        // The camera sits on layer 5, Unity's built-in UI layer, and its UICamera is what lets
        // NGUI take the taps on the colliders added below.
        Camera camera = Parts.Add<Camera>(root.transform, "Camera");
        camera.orthographicSize = 1;
        camera.gameObject.layer = 5;
        camera.gameObject.AddComponent<UICamera>();
        Transform panel = Parts.Node(camera.transform, "Panel").transform;

        ui.uiHUD = Hud(panel, ui);
        // The countdown is built hidden, with its "go-01" number and ring sprites.
        CountDownPanel countDown = Off<CountDownPanel>(panel, "CountDownPanel");
        countDown.uiTime = Parts.Sprite(countDown.transform, "Time", "go-01").gameObject;
        countDown.uiOuterRing = Parts.Sprite(countDown.transform, "OuterRing", "go-ring").gameObject;
        main.selectTurretPanel = Picker(panel, countDown);
        ui.uiTowerButtons = TowerButtons(panel);
        ui.uiTowerInfo = TowerInfo(panel);
        BattleSeeds.Panels(ui, panel);
        ui.uiAbilityButtons = AbilityButtons(panel);
        ui.uiPauseMenu = PauseMenu(panel);
        // main.taskManager must already carry a TaskManager, because both the lose screen and
        // BattleEnd.Build are handed that component.
        ui.uiGameOverMenu = LoseScreen(panel, main.taskManager.GetComponent<TaskManager>());
        ui.uiGameOverWin = Off<UINGUIGameOverWin>(panel, "GameOverWin");
        ui.uiEnergyPanel = Parts.Add<UIEnergyPanel>(panel, "EnergyPanel");
        // This prefab, like TurretItem and Task further down, is made by BattlePrefabs.UIItems, so
        // BattlePrefabs.Register has to have run before Build.
        ui.uiEnergyPanel.uiEnergy = (GameObject)Resources.Load("Prefabs/UI/Energy");
        ui.uiFoodBasket = BattleSeeds.Basket(panel);
        Parts.Add<TaskTip>(panel, "TaskTip");
        BattleEnd.Build(panel, ui, main.taskManager.GetComponent<TaskManager>());
        BattleAbilities.Diamond(panel);

        // The creep selection mark and the pop-ups hang off the root, not the panel, and start
        // hidden.
        ui.selectCreepEffect = Parts.Node(root.transform, "SelectCreepEffect", false);
        ui.selectCreepEffect.AddComponent<UISprite>().spriteName = "select-creep";
        ui.iTweenWaypoints = BattleSeeds.FlyPaths(root.transform, ui.uiHUD);
        Popups.Build(root.transform);
        Parts.Label(Parts.Add<MessagePanel>(root.transform, "MessagePanel").transform, "Text", "Press back again to quit");
        return root;
    }

    /// <summary>
    /// Makes an inactive child and adds T to it, so the panel stays hidden until something
    /// activates its object.
    /// </summary>
    static T Off<T>(Transform parent, string name) where T : Component
    {
        return Parts.Node(parent, name, false).AddComponent<T>();
    }

    /// <summary>
    /// Only rootObj is set; each caller picks the button's UISprite or children through that
    /// object.
    /// </summary>
    static NGUIButton Item(UIButton button) { return new NGUIButton { rootObj = button.gameObject }; }

    // Life, waves, score and the buttons come with the countdown's end (UINGUI.ShowScreenUI); the energy is always shown.
    static UINGUIHUD Hud(Transform panel, UINGUI ui)
    {
        UINGUIHUD hud = Parts.Add<UINGUIHUD>(panel, "ScHUD");
        Transform center = Parts.Node(hud.transform, "Center").transform;
        hud.TopUIAnchor = Parts.Node(center, "AnchorTopUI");
        // Pause, settings and fast-forward sit under an inactive "AnchorCenter", so they appear
        // only once that node is shown.
        Transform top = hud.TopUIAnchor.transform, buttons = Parts.Node(top, "AnchorCenter", false).transform;
        ui.UIPauseButton = Parts.Button(buttons, "PauseButton", new EventDelegate(ui.OnPauseButton)).gameObject;
        ui.UIPauseButton.GetComponent<UISprite>().spriteName = "button-01";
        Parts.Button(buttons, "SetSystemButton", new EventDelegate(ui.OnConfigure));
        hud.buttonFastForward = Item(Parts.Button(buttons, "ButtonFF", new EventDelegate(ui.OnFFButton)));
        hud.buttonFastForward.rootObj.GetComponent<UISprite>().spriteName = "X2";
        // The Life node's SpriteRenderer is not stored anywhere.
        Off<SpriteRenderer>(top, "Life");
        hud.Wave = Parts.Node(top, "Wave", false);
        Parts.Label(hud.Wave.transform, "LabelWave", "");
        Parts.Sprite(hud.Wave.transform, "CurrentWave", "CurrentWave").width = 200;
        hud.lbScore = Off<UILabel>(top, "Score");
        Transform timer = Parts.Node(top, "Timer", false).transform;
        hud.lbTimer = Parts.Label(timer, "Text", "");
        hud.lbTimerVal = Parts.Label(timer, "Value", "");

        hud.BottomLeftUI = Parts.Node(center, "AnchorBottomLeft", false);
        hud.buttonTask = Item(Parts.Button(hud.BottomLeftUI.transform, "TaskButton", null));
        hud.buttonTask.rootObj.GetComponent<UISprite>().spriteName = "rw-16";
        // Builds Task1 and Task2 under the task button, each with a hidden "yes" sprite.
        for (int i = 1; i <= 2; i++) Parts.Sprite(Parts.Node(hud.buttonTask.rootObj.transform, "Task" + i).transform, "Sprite", "yes").gameObject.SetActive(false);
        hud.buttonSeedList = Item(Parts.Button(hud.BottomLeftUI.transform, "SeedListButton", new EventDelegate(ui.OnFoodBasket)));
        hud.TopRightUI = Parts.Node(center, "AnchorTop", false);
        Parts.Button(hud.TopRightUI.transform, "ButtonBuyDim", new EventDelegate(hud.OnBuyDimButtonClick));

        UISprite energy = Parts.Sprite(center, "Cash", "energy");
        Parts.Label(energy.transform, "Label", "");
        // energyItem and the first entry of rscItems are two separate NGUIRscItem objects that
        // share the same Cash sprite, so updates through either one reach the same label.
        hud.energyItem = new NGUIRscItem { rootObj = energy.gameObject };
        hud.rscItems.Add(new NGUIRscItem { rootObj = energy.gameObject });
        // ButtonPerkMenu is a plain node that starts active and has no button or handler.
        hud.buttonPerkMenu = Parts.Node(center, "ButtonPerkMenu");
        ui.lbGlobalMessage = Parts.Label(center, "GlobalMessage", "").gameObject;
        return hud;
    }

    // Turrets to pick from (copies of the TurretItem prefab), the chosen one's details, five slots and Start.
    static SelectTurret Picker(Transform panel, CountDownPanel countDown)
    {
        SelectTurret picker = Off<SelectTurret>(panel, "SelectTurret");
        Transform t = picker.transform;
        picker.countDownPanel = countDown;
        picker.TurretItem = (GameObject)Resources.Load("Prefabs/UI/TurretItem");
        picker.TurretGrid = Parts.Add<UIGrid>(t, "TurretGrid").gameObject;
        picker.TurretIcon = Parts.Sprite(t, "TurretIcon", "");
        picker.TurretName = Parts.Label(t, "TurretName", "");
        picker.TurretDetailed = Parts.Label(t, "TurretDetailed", "");
        picker.StartButton = Parts.Button(t, "StartButton", new EventDelegate(picker.Hide));
        Parts.Label(picker.StartButton.transform, "Label", "开始");
        // Builds five slots, SelectTurret1 to SelectTurret5. All five call the same
        // OnSelectTurretClick, and each has its Mask and State sprites hidden.
        for (int i = 1; i <= 5; i++)
        {
            Transform slot = Parts.Button(t, "SelectTurret" + i, new EventDelegate(picker.OnSelectTurretClick)).transform;
            Off<UISprite>(slot, "Mask").spriteName = "mask";
            Off<UISprite>(slot, "State").spriteName = "state";
        }
        return picker;
    }

    // The first tower button, which UINGUITowerButtons copies for the others.
    static UINGUITowerButtons TowerButtons(Transform panel)
    {
        UINGUITowerButtons buttons = Parts.Add<UINGUITowerButtons>(panel, "TowerButtons");
        // ButtonTower1 sits inside a UITable named "Menu", and after Build towerButtons holds this
        // one entry only. It is added with no click handler.
        Transform button = Parts.Button(Parts.Add<UITable>(buttons.transform, "Menu").transform, "ButtonTower1", null).transform;
        Parts.Sprite(button, "Icon", "");
        Parts.Label(button, "CostVal", "");
        Off<UISprite>(button, "GreyIcon").spriteName = "grey";
        buttons.towerButtons.Add(Item(button.GetComponent<UIButton>()));
        return buttons;
    }

    static UINGUITowerInfo TowerInfo(Transform panel)
    {
        UINGUITowerInfo info = Parts.Add<UINGUITowerInfo>(panel, "TowerInfo");
        // Each cost label is a child of its own button, so it moves and hides with that button.
        info.butUpgrade = Item(Parts.Button(info.transform, "ButtonUpgrade", new EventDelegate(info.OnUpgradeButton)));
        Parts.Node(info.butUpgrade.rootObj.transform, "UpgradeBackground");
        Parts.Label(info.butUpgrade.rootObj.transform, "UpgradeCost", "");
        info.butSell = Item(Parts.Button(info.transform, "ButtonSell", new EventDelegate(info.OnSellButton)));
        Parts.Label(info.butSell.rootObj.transform, "SellCost", "");
        return info;
    }

    // The first ability button (count or diamond price, cooldown mask), which the others copy.
    static UINGUIAbilityButtons AbilityButtons(Transform panel)
    {
        UINGUIAbilityButtons abilities = Off<UINGUIAbilityButtons>(panel, "AbilityButtons");
        // The button is added with no delegate, and its TweenScale is added disabled so it does
        // not play until it is enabled.
        Transform button = Parts.Button(abilities.transform, "ButtonAbility1", null).transform;
        button.gameObject.AddComponent<ButtonAbilityItem>();
        button.gameObject.AddComponent<TweenScale>().enabled = false;
        Parts.Sprite(button, "Icon", "");
        // A fill of 0 means the mask starts empty, so no cooldown is shown at first.
        Parts.Sprite(button, "Mask", "mask").fillAmount = 0;
        // "diamond" and "countBG" each hold their own label named Count.
        Parts.Label(Parts.Node(button, "diamond").transform, "Count", "");
        Parts.Label(Parts.Node(button, "countBG").transform, "Count", "");
        abilities.abilityButtons.Add(Item(button.GetComponent<UIButton>()));
        return abilities;
    }

    // Off screen until shown; the volume sliders and toggles as in the main menu's settings.
    static UINGUIPauseMenu PauseMenu(Transform panel)
    {
        UINGUIPauseMenu pause = Parts.Add<UINGUIPauseMenu>(panel, "PauseMenu");
        // Unlike the panels built with Off, this one stays active and is only moved aside.
        pause.transform.localPosition = new Vector3(1200, 0, 0);
        Transform center = Parts.Node(pause.transform, "AnchorCenter").transform;
        pause.sliderVolumeMusic = Slider(center, "SliderMusic");
        pause.sliderVolumeSFX = Slider(center, "SliderEffects");
        Parts.Button(center, "ButtonBackgroundMusic", null).gameObject.AddComponent<UIToggle>();
        Parts.Button(center, "ButtonVolumeEffects", null).gameObject.AddComponent<UIToggle>();
        Parts.Button(center, "ResumeButton", new EventDelegate(pause.OnResumeButton));
        return pause;
    }

    static UISlider Slider(Transform parent, string name)
    {
        // The slider's sprite takes the same name as its node. The BoxCollider is what lets NGUI
        // receive drags on it.
        UISlider slider = Parts.Sprite(parent, name, name).gameObject.AddComponent<UISlider>();
        slider.gameObject.AddComponent<BoxCollider>();
        return slider;
    }

    static UINGUIGameOverMenu LoseScreen(Transform panel, TaskManager tasks)
    {
        // The TaskPanel grid and the Task prefab are both handed to UINGUIGameOverMenu, and the
        // grid sits under the "lose" window sprite.
        UINGUIGameOverMenu lose = Off<UINGUIGameOverMenu>(panel, "GameOverMenu");
        lose.taskManager = tasks;
        lose.TaskPanelItem = (GameObject)Resources.Load("Prefabs/UI/Task");
        lose.WindowTop = Parts.Sprite(lose.transform, "WindowTop", "lose").gameObject;
        lose.TaskPanel = Parts.Add<UIGrid>(lose.WindowTop.transform, "TaskPanel").gameObject;
        lose.WindowDown = Parts.Node(lose.transform, "WindowDown");
        Parts.Button(lose.WindowDown.transform, "MenuButton", new EventDelegate(lose.OnMenuButton));
        Parts.Button(lose.WindowDown.transform, "RestartButton", new EventDelegate(lose.OnRestartButton));
        return lose;
    }
}
