// The world map "LevelSelection": the level buttons along a road with the player's head, roadblocks and clouds, the
// map camera, the toolbar, the level popup, the lives panels, the pop-ups, the music and the UI sounds. The cooking and
// shop panels are only there as far as the map's scripts hold them.
using UnityEngine;

public static class SceneLevelSelection
{
    // The levels are 3 apart along x, up and down.
    static Vector3 At(int level) { return new Vector3((level - 1) * 3, level % 2 == 0 ? 1 : -1, 0); }

    // The levels whose way holds a reward node, by RewardWindow's type: materials, food, skills, diamonds (levels 2 and 3
    // ask for dishes; the head walks from level 2 on).
    static readonly int[] RewardLevels = { 6, 7, 8, 4 };

    public static void Build()
    {
        Parts.Audio("执行操作", "关闭返回", "界面弹出", "抽奖转盘旋转声", "获得奖励"); // a copy of the music manager brings the menu music back
        Camera camera = Parts.Add<Camera>(null, "Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.orthographicSize = 5.65f;
        camera.transform.position = new Vector3(0, 0, -10);
        CameraHorizontalMove move = camera.gameObject.AddComponent<CameraHorizontalMove>();
        Parts.Add<LifeSystem>(null, "LifeSystem");

        Transform ui = Parts.Node(null, "NGUI").transform;
        ui.gameObject.AddComponent<UIRoot>();
        ui.gameObject.AddComponent<UIRootExtend>();
        Parts.Add<Camera>(ui, "Camera").gameObject.AddComponent<UICamera>();
        MapPanels panels = MapPanels.Build(ui);
        Toolbar(ui, panels);
        LevelInfoPanel info = LevelInfo(ui, panels.lifeUI3);
        Popups.Build(ui);

        Transform buttons = Parts.Node(null, "LevelButtons").transform;
        Transform head = Parts.Sprite(buttons, "Head", "head").transform;
        Transform clouds = Parts.Node(null, "Clouds").transform;
        // A button per level of td.db from 1 on (the demo, level 16, opens from the toolbar).
        int levels = 0;
        while (Global.DB.GetLevelInfoByID(levels + 1) != null) levels++;
        move.maxX = At(levels).x;
        for (int level = 1; level <= levels; level++)
        {
            LevelSelect button = Level(buttons, level, head, info);
            if (level < levels) Way(button.transform, level);
            // The dishes asked before levels 3 and 4 (the cook tutorial's), and the reward nodes.
            if (level == 2 || level == 3) Roadblock(button.transform, level).lcp = panels.levelCook;
            int type = System.Array.IndexOf(RewardLevels, level);
            if (type >= 0)
            {
                Roadblock reward = Roadblock(button.transform, level);
                reward.rdw = panels.reward;
                reward.foodtype = type;
            }
            if (level > 1) Cloud(clouds, level);
        }
        Tutorials.Map(ui);
    }

    // levelbtn_N: tapped through its collider; its lock and "current" marks.
    static LevelSelect Level(Transform buttons, int level, Transform head, LevelInfoPanel info)
    {
        LevelSelect button = Parts.Sprite(buttons, "levelbtn_" + level, "level").gameObject.AddComponent<LevelSelect>();
        button.gameObject.AddComponent<BoxCollider>();
        button.transform.position = At(level);
        button.levelID = level;
        button.headObj = head;
        button.levelInfoPanel = info;
        Parts.Label(button.transform, "Number", level.ToString());
        button.currentIcon = Parts.Sprite(button.transform, "currentLevelBtn_" + level, "current").gameObject;
        button.lockIcon = Parts.Sprite(button.transform, "Lock", "lock").gameObject;
        return button;
    }

    // The road to the next level: two points above the middle of the way.
    static void Way(Transform button, int level)
    {
        Transform way = Parts.Add<MapToNext>(button, "MapToNext").transform;
        for (int i = 1; i <= 2; i++) Parts.Node(way, "Point" + i).transform.position = button.position + new Vector3(i, 2, 0);
    }

    // A node on the road to the next level, where the head stops: a dish to bring (lcp) or a reward (rdw).
    static Roadblock Roadblock(Transform button, int level)
    {
        Roadblock block = Parts.Sprite(button, "Roadblock", "roadblock").gameObject.AddComponent<Roadblock>();
        block.gameObject.AddComponent<BoxCollider>();
        block.transform.position = (At(level) + At(level + 1)) * 0.5f + new Vector3(0, 2, 0);
        block.headPos = Parts.Node(block.transform, "HeadPos").transform;
        block.headPos.localPosition = new Vector3(0, 0.5f, 0);
        block.grayIcon = Parts.Sprite(block.transform, "Gray", "roadblock-gray").gameObject;
        block.rdIcon = Parts.Node(block.transform, "Arrived", false);
        block.rdIcon.AddComponent<UISprite>().spriteName = "roadblock-yellow";
        block.colorFullIcon = Parts.Node(block.transform, "Done", false);
        block.colorFullIcon.AddComponent<UISprite>().spriteName = "roadblock-done";
        block.grayIcon2 = Parts.Node(block.transform, "Opened", false);
        block.grayIcon2.AddComponent<UISprite>().spriteName = "reward-opened";
        return block;
    }

    // Two clouds over the level, which part to x = ±7.
    static void Cloud(Transform clouds, int level)
    {
        MapCloud cloud = Parts.Add<MapCloud>(clouds, "Cloud" + level);
        cloud.TargetLevelID = level;
        cloud.transform.position = At(level);
        Parts.Sprite(cloud.transform, "Left", "cloud").transform.localPosition = new Vector3(-1, 0, 0);
        Parts.Sprite(cloud.transform, "Right", "cloud").transform.localPosition = new Vector3(1, 0, 0);
    }

    // The menu buttons (sprites ending in 1 when open, 2 when not) and the home, reset and demo buttons.
    static void Toolbar(Transform ui, MapPanels panels)
    {
        ToolButtonPanel tools = Parts.Add<ToolButtonPanel>(ui, "ToolPanel");
        tools.foodSelect = panels.foodSelect;
        tools.foodCook = panels.foodCook;
        tools.backpack = panels.backpack;
        tools.shop = panels.shop;
        Transform panel = Parts.Node(tools.transform, "Panel").transform;
        MenuButton(panel, "HelpButton", "help-1", SceneMain.Help(ui).Init);
        MenuButton(panel, "CookFoodButton", "cook-1", tools.CookFoodButtonClick);
        MenuButton(panel, "CookbookButton", "cookbook-1", tools.FoodSelectButtonClick);
        MenuButton(panel, "BackpackButton", "backpack-1", tools.BackpackButtonClick);
        MenuButton(panel, "ShopButton", "shop-1", tools.ShopButtonClick);
        Parts.Button(tools.transform, "HomeButton", new EventDelegate(tools.HomeButtonClick));
        Parts.Button(tools.transform, "ResetButton", new EventDelegate(tools.ResetButtonClick));
        Parts.Button(tools.transform, "DemoButton", new EventDelegate(tools.DemoButtonClick));
    }

    static void MenuButton(Transform panel, string name, string sprite, EventDelegate.Callback click)
    {
        Parts.Button(panel, name, click == null ? null : new EventDelegate(click)).GetComponent<UISprite>().spriteName = sprite;
    }

    // The level popup: number, two task slots (copies of a prefab), three reward slots, the eyes and the slobber.
    static LevelInfoPanel LevelInfo(Transform ui, LifeSystemUI3 lifeUI3)
    {
        LevelInfoPanel info = Parts.Node(ui, "LevelInfoPanel", false).AddComponent<LevelInfoPanel>();
        Transform t = info.transform;
        info.LifeUI3 = lifeUI3;
        info.LevelIndexLabel = Parts.Label(t, "LevelIndex", "");
        info.LevelTaskGrid = Parts.Node(t, "TaskPanel");
        info.TaskPanelItem = TaskItem();
        info.UIRewardPanel = Parts.Node(t, "RewardPanel");
        UIAtlas atlas = Atlas(t);
        for (int i = 0; i < 3; i++)
        {
            Transform slot = Parts.Node(info.UIRewardPanel.transform, "Reward" + i, false).transform;
            slot.gameObject.AddComponent<BoxCollider>();
            slot.gameObject.AddComponent<ItemClickTip>();
            Parts.Sprite(slot, "RewardIco", "").atlas = atlas;
            Parts.Label(slot, "RewardCount", "");
            Parts.Label(slot, "Name", "");
        }
        info.UIEye1 = Parts.Sprite(t, "Eye1", "eye01");
        info.UIEye2 = Parts.Sprite(t, "Eye2", "eye01");
        info.Slobber = Parts.Sprite(t, "Slobber", "koushui01");
        Parts.Button(t, "StartButton", new EventDelegate(info.StartClick));
        Parts.Button(t, "CloseButton", new EventDelegate(info.Hide));
        return info;
    }

    // The task slot prefab: the target's icon with its count in a box and the task's text.
    static GameObject TaskItem()
    {
        GameObject item = Resources.Load("UI/TaskPanelItem") as GameObject;
        if (item != null) return item;
        item = Parts.Prefab("UI/TaskPanelItem");
        item.AddComponent<UISprite>();
        Parts.Label(item.transform, "Count", "");
        Parts.Sprite(item.transform, "Box", "namber-kuang");
        Parts.Label(item.transform, "Label", "");
        return item;
    }

    // The popup's atlas: the materials' pictures and the fallback one.
    static UIAtlas Atlas(Transform parent)
    {
        UIAtlas atlas = Parts.Add<UIAtlas>(parent, "Atlas");
        atlas.spriteList.Add(new UISpriteData { name = "sc-15" });
        foreach (MaterialInfo m in Global.GetMaterialInfoAll()) atlas.spriteList.Add(new UISpriteData { name = m.ImgName });
        return atlas;
    }
}
