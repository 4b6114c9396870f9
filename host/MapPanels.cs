// The map's panels under NGUI: the lives bar and the "no lives" popup, and the cooking and shop panels
// (cook, cookbook, backpack, shop, new turret tip, dish request) as far as the toolbar and the roadblocks hold them,
// with the reward window of the reward nodes.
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
        LifeSystemUI1 lifeUI1 = LifePanels.UI1(ui);
        LifeSystemUI4 bar = Parts.Add<LifeSystemUI4>(ui, "LifePanel");
        bar.lifeSystemUI1 = lifeUI1;
        bar.count = Parts.Label(bar.transform, "Count", "");
        bar.timeLabel = Parts.Label(bar.transform, "Time", "");
        bar.DiamondCountLabel = Parts.Label(bar.transform, "Diamond", "");
        Parts.Button(bar.transform, "AddButton", new EventDelegate(bar.OnAddBtnClick));
        Parts.Button(bar.transform, "DiamondButton", new EventDelegate(bar.OnDiamondBtnClick));

        p.lifeUI3 = LifePanels.UI3(ui, lifeUI1);

        p.foodSelect = Panel<FoodSelect>(ui, "FoodSelect");
        p.foodCook = Panel<FoodCookingPanel>(ui, "FoodCooking");
        p.backpack = Panel<BackpackPanel>(ui, "BackpackPanel");
        p.shop = MapShop.Build(ui);
        p.levelCook = Panel<LevelCookPanel>(ui, "LevelCookPanel");
        NewTurretTip tip = Panel<NewTurretTip>(ui, "NewTurretTip");

        p.reward = Panel<RewardWindow>(ui, "RewardWindow");
        p.reward.backpack = p.backpack;
        p.reward.foodselect = p.foodSelect;
        p.reward.NewTurretPanel = tip;
        p.reward.UIMaterialType = Parts.Node(p.reward.transform, "Material", false);
        p.reward.UIFoodType = Parts.Node(p.reward.transform, "Food", false);
        p.reward.UIAbilityType = Parts.Node(p.reward.transform, "Ability", false);
        Parts.Sprite(p.reward.UIAbilityType.transform, "MaterialIco", "");
        Parts.Label(p.reward.UIAbilityType.transform, "RewardCount", "");
        Parts.Label(p.reward.UIAbilityType.transform, "MaterialDetailed", "");
        p.reward.UIDiamondType = Parts.Node(p.reward.transform, "Diamond", false);
        Parts.Label(p.reward.UIDiamondType.transform, "RewardCount", "");
        p.reward.OKButton = Parts.Button(p.reward.transform, "OKButton", new EventDelegate(p.reward.OkButtonClick));
        // By the last level, on the reward nodes' ways (SceneLevelSelection): 7 materials, 8 food, 9 skills, 5 diamonds.
        p.reward.RewardItems = new[] { Reward(7, 1, 2), Reward(8, 2, 1), Reward(9, 4, 1), Reward(5, 0, 10) };
        MapCooking.Build(ui, p);
        return p;
    }

    static RewardItem Reward(int level, int key, int quantity)
    {
        return new RewardItem { LevelId = level, RewardDatas = new[] { new PlayerPrefsDataValue { KeyId = key, Quantity = quantity } } };
    }

    static T Panel<T>(Transform ui, string name) where T : Component
    {
        return Parts.Node(ui, name, false).AddComponent<T>();
    }
}
