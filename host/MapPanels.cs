// The map's panels under NGUI: the lives bar and the "no lives" popup, and the panels of the Cooking and Shop issues
// (cook, cookbook, backpack, shop, new turret tip, dish request) as far as the toolbar and the roadblocks hold them,
// with the reward window of the reward node on the way to level 4.
using UnityEngine;

public class MapPanels
{
    public LifeSystemUI3 lifeUI3;
    public FoodSelect foodSelect;
    public FoodCookingPanel foodCook;
    public BackpackPanel backpack;
    public ShopWindow shop;
    public LevelCookPanel levelCook;
    public RewardWindow reward;

    public static MapPanels Build(Transform ui)
    {
        MapPanels p = new MapPanels();
        LifeSystemUI1 lifeUI1 = Parts.Node(ui, "LifeSystemUI1", false).AddComponent<LifeSystemUI1>();
        LifeSystemUI4 bar = Parts.Add<LifeSystemUI4>(ui, "LifePanel");
        bar.lifeSystemUI1 = lifeUI1;
        bar.count = Parts.Label(bar.transform, "Count", "");
        bar.timeLabel = Parts.Label(bar.transform, "Time", "");
        bar.DiamondCountLabel = Parts.Label(bar.transform, "Diamond", "");
        Parts.Button(bar.transform, "AddButton", new EventDelegate(bar.OnAddBtnClick));
        Parts.Button(bar.transform, "DiamondButton", new EventDelegate(bar.OnDiamondBtnClick));

        p.lifeUI3 = Parts.Node(ui, "LifeSystemUI3", false).AddComponent<LifeSystemUI3>();
        p.lifeUI3.lifeSystemUI1 = lifeUI1;
        p.lifeUI3.mask = Parts.Sprite(p.lifeUI3.transform, "Mask", "mask");
        p.lifeUI3.content = Parts.Node(p.lifeUI3.transform, "Content");
        Parts.Sprite(p.lifeUI3.content.transform, "Text", "no-life");
        p.lifeUI3.timeLabel = Parts.Label(p.lifeUI3.content.transform, "Time", "");
        Parts.Button(p.lifeUI3.content.transform, "AddButton", new EventDelegate(p.lifeUI3.OnAddBtnClick));
        Parts.Button(p.lifeUI3.content.transform, "CloseButton", new EventDelegate(p.lifeUI3.OnCloseBtnClick));

        p.foodSelect = Panel<FoodSelect>(ui, "FoodSelect");
        p.foodCook = Panel<FoodCookingPanel>(ui, "FoodCooking");
        p.backpack = Panel<BackpackPanel>(ui, "BackpackPanel");
        p.shop = Panel<ShopWindow>(ui, "ShopWindow");
        p.levelCook = Panel<LevelCookPanel>(ui, "LevelCookPanel");
        NewTurretTip tip = Panel<NewTurretTip>(ui, "NewTurretTip");

        p.reward = Panel<RewardWindow>(ui, "RewardWindow");
        p.reward.backpack = p.backpack;
        p.reward.foodselect = p.foodSelect;
        p.reward.NewTurretPanel = tip;
        p.reward.UIMaterialType = Parts.Node(p.reward.transform, "Material", false);
        p.reward.UIFoodType = Parts.Node(p.reward.transform, "Food", false);
        p.reward.UIAbilityType = Parts.Node(p.reward.transform, "Ability", false);
        p.reward.UIDiamondType = Parts.Node(p.reward.transform, "Diamond", false);
        p.reward.OKButton = Parts.Button(p.reward.transform, "OKButton", new EventDelegate(p.reward.OkButtonClick));
        p.reward.RewardItems = new[] { new RewardItem { LevelId = 4, RewardDatas = new[] { new PlayerPrefsDataValue { KeyId = 1, Quantity = 2 } } } };
        return p;
    }

    static T Panel<T>(Transform ui, string name) where T : Component
    {
        return Parts.Node(ui, name, false).AddComponent<T>();
    }
}
