// The map's cooking panels as their scripts find them: the dish request, the cook panel with four material slots, the
// cookbook, the backpack with its coins, the new turret tip, the turret gallery with the pets, their item prefabs, the
// cooking animations and the sounds they play.
using System;
using UnityEngine;

/// <summary>
/// Fills in the panels that MapPanels.Build created bare. Each helper takes one script component
/// and gives it the child objects and field references that script reads.
/// </summary>
public static class MapCooking
{
    public static void Build(Transform ui, MapPanels p)
    {
        BattlePrefabs.Register();
        // There must be an active object named SoundList in the scene, or Find returns null and
        // GetComponent throws. The four clips go after whatever the list already holds, so their
        // indices depend on clips added earlier.
        GameObject.Find("SoundList").GetComponent<SoundList>().AudioClips.AddRange(Parts.Clips("炒菜声音", "经验增长的声音", "获得奖励", "金币减少"));
        // The fallback Gril prefab is only a sprite named gril; a prefab that Resources.Load finds
        // is used unchanged.
        Prefab("Prefabs/Animator/FoodCooking/Gril", t => t.gameObject.AddComponent<UISprite>().spriteName = "gril");
        // One atlas serves every picture made by Pic. It lists two fixed sprite names plus the
        // image name of every material and every food from Global, so a script can set any of
        // those names on a Pic sprite.
        UIAtlas atlas = Parts.Add<UIAtlas>(ui, "FoodAtlas");
        foreach (string n in new[] { "sc-15", "food_002" }) atlas.spriteList.Add(new UISpriteData { name = n });
        foreach (MaterialInfo m in Global.GetMaterialInfoAll()) atlas.spriteList.Add(new UISpriteData { name = m.ImgName });
        foreach (FoodInfo f in Global.GetFoodInfoAll()) atlas.spriteList.Add(new UISpriteData { name = f.ImgName });

        // Tip fills the tip that MapPanels.Build already linked to the reward window. Cook then
        // links that same tip into the cook panel.
        Tip(p.reward.NewTurretPanel);
        Cook(p.foodCook, p, atlas);
        LevelCook(p.levelCook, p.foodCook, atlas);
        Cookbook(p.foodSelect, p.foodCook, atlas);
        Backpack(p.backpack, p.foodCook, atlas);
        // The gallery panel is created here, not in MapPanels, so the only way to open it is the
        // TurretDetailButton below, whose click calls detail.Init.
        TurretDetailPanel detail = Parts.Node(ui, "TurretDetailPanel", false).AddComponent<TurretDetailPanel>();
        Gallery(detail, p.foodCook);
        Parts.Button(ui, "TurretDetailButton", new EventDelegate(detail.Init));
    }

    // An inspector or Resources prefab, made once per run.
    static GameObject Prefab(string path, Action<Transform> build)
    {
        // Resources.Load gives null when no asset exists at the path. The as cast also gives null
        // when the asset is not a GameObject; in both cases a new object is made and build fills
        // it.
        GameObject go = Resources.Load(path) as GameObject;
        // build runs only on the object made here, never on a loaded asset.
        if (go == null) build((go = Parts.Prefab(path)).transform);
        return go;
    }

    static UISprite Pic(Transform parent, string name, UIAtlas atlas)
    {
        // Starts with an empty sprite name and points at the food atlas, so a script can later set
        // any material or food ImgName on it.
        UISprite s = Parts.Sprite(parent, name, "");
        s.atlas = atlas;
        return s;
    }

    static GameObject Off(Transform parent, string name, string sprite)
    {
        // A child made with the false flag, like the hidden panels, carrying one sprite; used for
        // the select, lock, new and strengthened markers of item prefabs.
        GameObject go = Parts.Node(parent, name, false);
        go.AddComponent<UISprite>().spriteName = sprite;
        return go;
    }

    static void Tip(NewTurretTip tip)
    {
        Transform t = tip.transform;
        // Title, name and description start empty, and both icons have no sprite name, so the tip
        // shows nothing until its script fills it.
        tip.TitleLabel = Parts.Label(t, "Title", "");
        tip.TowerIcon = Parts.Sprite(t, "TowerIcon", "");
        tip.ChowHoundIcon = Parts.Sprite(t, "ChowHoundIcon", "");
        tip.TowerName = Parts.Label(t, "Name", "");
        tip.TowerDetailed = Parts.Label(t, "Detailed", "");
        Parts.Button(t, "OKButton", new EventDelegate(tip.Hide));
    }

    static void LevelCook(LevelCookPanel lcp, FoodCookingPanel cook, UIAtlas atlas)
    {
        Transform t = lcp.transform;
        lcp.FoodSprite = Pic(t, "FoodSprite", atlas);
        lcp.UIEye1 = Parts.Sprite(t, "Eye1", "eye01");
        lcp.UIEye2 = Parts.Sprite(t, "Eye2", "eye01");
        lcp.Slobber = Parts.Sprite(t, "Slobber", "koushui01");
        // The button gets no click delegate. Its CookingButtonClick component carries the
        // reference to this panel's object and to the cook panel instead.
        CookingButtonClick click = Parts.Button(t, "CookButton", null).gameObject.AddComponent<CookingButtonClick>();
        click.UILevelCookPanel = lcp.gameObject;
        click.FoodCooking = cook;
        // CookButton is the same object that carries the CookingButtonClick.
        lcp.CookButton = click.gameObject;
        Parts.Button(t, "CloseButton", new EventDelegate(lcp.Hide));
    }

    // The pot: empty (clouds over it) or cooking a dish with its materials, the gold, the growth bar and the stars.
    static void Cook(FoodCookingPanel c, MapPanels p, UIAtlas atlas)
    {
        Transform t = c.transform;
        // The cook panel reaches the tip, backpack, shop and cookbook only through these
        // references, all set by MapPanels.Build before this call.
        c.NewTurretPanel = p.reward.NewTurretPanel;
        c.Backpack = p.backpack;
        c.Shop = p.shop;
        c.UISelectFood = p.foodSelect.gameObject;
        c.FoodName = Parts.Label(t, "FoodName", "");
        Transform gold = Parts.Node(t, "Gold").transform;
        c.GoldIcon = Parts.Sprite(gold, "GoldIcon", "gold").gameObject;
        c.UIGold = Parts.Label(gold, "Count", "");
        Parts.Button(gold, "AddGoldButton", new EventDelegate(c.AddGoldButtonClick));
        c.UIGrowthValue = Parts.Label(t, "GrowthValue", "");
        Transform bar = Parts.Node(t, "GrowthBar").transform;
        c.UIProgressBar = Parts.Sprite(bar, "Bar", "bar");
        c.UIProgressBarValue = Parts.Label(bar, "Value", "");
        c.NextTurretSprite = Parts.Sprite(bar, "NextTurret", "");
        // The two pot states are siblings: NoCooking (with the clouds) is made active and Cooking
        // with the false flag, so an empty pot is what the panel starts with.
        c.UInocook = Parts.Node(t, "NoCooking");
        Transform cloud = Parts.Node(c.UInocook.transform, "Cloud").transform;
        Parts.Sprite(cloud, "Left", "cloud");
        Parts.Sprite(cloud, "Right", "cloud");
        c.UIcook = Parts.Node(t, "Cooking", false);
        Transform cooking = c.UIcook.transform;
        c.FoodSprite = Pic(cooking, "FoodSprite", atlas).gameObject;
        c.UIGril2 = Parts.Sprite(cooking, "Gril2", "gril").gameObject;
        // The start button is disabled as built, so a click does nothing until the cook panel's
        // script enables it.
        c.StartButton = Parts.Button(cooking, "StartButton", new EventDelegate(c.StartButtonClick));
        c.StartButton.isEnabled = false;
        // Both FoodSelectButton2 inside the cooking view and FoodSelectButton on the panel call
        // SelectFoodButtonClick, so the cookbook opens from either pot state.
        Parts.Button(cooking, "FoodSelectButton2", new EventDelegate(c.SelectFoodButtonClick));
        c.UIFoodMaterialContent = Parts.Node(cooking, "FoodMaterialContent");
        // Exactly four slots, each an inactive child of UIFoodMaterialContent, so a recipe can
        // show at most four materials.
        for (int i = 0; i < 4; i++) Slot(c, atlas);
        c.UISelectFoodButton = Parts.Button(t, "FoodSelectButton", new EventDelegate(c.SelectFoodButtonClick)).gameObject;
        c.DepotButton = Parts.Button(t, "DepotButton", new EventDelegate(c.BackpackButtonClick));
        Parts.Button(t, "ExitButton", new EventDelegate(c.CloseBtnClicked));
        // Three star sprites under a Stars node made with the false flag.
        c.Stars = Parts.Node(t, "Stars", false);
        for (int i = 1; i <= 3; i++) Parts.Sprite(c.Stars.transform, "Star" + i, "star");
        c.GrowthValueTween = Parts.Node(t, "GrowthValueTween", false).transform;
        // The growth tween's label sits one level down, under Content, inside GrowthValueTween.
        Parts.Label(Parts.Node(c.GrowthValueTween, "Content").transform, "Value", "");
    }

    // A material of the recipe: its picture, "needed/held" (the slot's first label), and a buy button with the price.
    static void Slot(FoodCookingPanel c, UIAtlas atlas)
    {
        // The slot object is itself the material picture. It is deactivated at once, so an unused
        // slot shows nothing.
        Transform slot = Pic(c.UIFoodMaterialContent.transform, "FoodMaterial", atlas).transform;
        slot.gameObject.SetActive(false);
        // Created before the Price node's Label, so a search for the slot's first label reaches
        // count and not the price.
        Parts.Label(slot, "count", "");
        FoodMaterialContentItem item = slot.gameObject.AddComponent<FoodMaterialContentItem>();
        item.CookPanel = c;
        // The buy button gets no delegate; the FoodMaterialContentItem on the slot holds it along
        // with the Price node.
        item.BuyButton = Parts.Button(slot, "BuyButton", null);
        item.Price = Parts.Node(slot, "Price");
        Parts.Label(item.Price.transform, "Label", "");
    }

    // Awake and started at scale 0 (its Start fills the cuisine tabs that Init opens).
    static void Cookbook(FoodSelect f, FoodCookingPanel cook, UIAtlas atlas)
    {
        Transform t = f.transform;
        // Activated here so that the cookbook's scripts run with the map; it stays hidden through
        // the scale set at the end.
        f.gameObject.SetActive(true);
        f.FoodCooking = cook;
        // recommendQuantity is a fixed 3.
        f.recommendQuantity = 3;
        // FoodType refers to the grid, not to its scroll view; the grid is a child of the scroll
        // view named FoodType.
        f.FoodType = Parts.Add<UIGrid>(Parts.Add<UIScrollView>(t, "FoodType").transform, "Grid").gameObject;
        f.TypeLeftButton = Parts.Button(t, "LeftMoveButton", null).gameObject;
        f.TypeRightButton = Parts.Button(t, "RightMoveButton", null).gameObject;
        // Each cuisine tab item can be dragged to scroll the list, takes clicks through its
        // collider, and has a label, a select marker made with the false flag, and a mask.
        f.FoodTypeItem = Prefab("UI/FoodTypeItem", i =>
        {
            i.gameObject.AddComponent<UIDragScrollView>();
            i.gameObject.AddComponent<BoxCollider>();
            Parts.Label(i, "Label", "");
            Off(i, "select", "select");
            Parts.Sprite(i, "Mask", "mask");
        });
        f.FoodList = Parts.Add<UIGrid>(Parts.Node(t, "FoodList").transform, "Grid").gameObject;
        // Each dish item carries FoodSelectItem and a collider, and has its icon from the food
        // atlas, a name label, a gourmet sprite with its value, and a select marker made with the
        // false flag.
        f.FoodListItem = Prefab("UI/FoodListItem", i =>
        {
            i.gameObject.AddComponent<FoodSelectItem>();
            i.gameObject.AddComponent<BoxCollider>();
            Pic(i, "FoodIcon", atlas);
            Parts.Label(i, "Label", "");
            Parts.Sprite(i, "Sprite", "gourmet");
            Parts.Label(i, "GourmetValue", "");
            Off(i, "select", "select");
        });
        Transform detail = Parts.Node(t, "FoodDetailed").transform;
        f.CurrentFoodSprite = Pic(detail, "FoodSprite", atlas);
        f.FoodNameLabel = Parts.Label(detail, "FoodName", "");
        // The lock level label is a child of the lock-level sprite.
        f.LockLevelLabel = Parts.Label(Parts.Sprite(detail, "LockLevel", "lock-level").transform, "Level", "");
        Transform text = Parts.Add<UIPanel>(detail, "Text").transform;
        // The scroll bar is made under FoodDetailed beside Text, not inside it, and is linked to
        // the text panel's scroll view as its vertical bar.
        text.gameObject.AddComponent<UIScrollView>().verticalScrollBar = Parts.Add<UIProgressBar>(detail, "ScrollBar");
        f.FoodDetailedLabel = Parts.Label(text, "Label", "");
        Parts.Button(t, "CookButton", new EventDelegate(f.CookButtonClick));
        Parts.Button(t, "CloseButton", new EventDelegate(f.CloseButtonClick));
        // z stays 1 while x and y are zero. It is set after every child has been added, so the
        // children are made under an unscaled parent.
        t.localScale = new Vector3(0, 0, 1);
    }

    // Named "Backpack" as the tutorial finds it; the coins are copies of an inactive Jinbi that fly to the gold.
    static void Backpack(BackpackPanel b, FoodCookingPanel cook, UIAtlas atlas)
    {
        Transform t = b.transform;
        b.name = "Backpack";
        b.FoodCooking = cook;
        // This gold label is also where the flying coins land, through the Jinbi target below.
        b.UIGold = Parts.Label(t, "Gold", "");
        b.MaterialTab = Parts.Button(t, "MaterialTab", null);
        b.FoodTab = Parts.Button(t, "FoodTab", null);
        b.materialSlicedSprite = Parts.Sprite(t, "MaterialBack", "back").gameObject;
        b.foodSlicedSprite = Parts.Sprite(t, "FoodBack", "back").gameObject;
        // Materials and food each get their own scroll view holding a grid named Table. The tab
        // buttons get no delegate here.
        b.UIMaterialView = Parts.Add<UIScrollView>(t, "MaterialPanel").gameObject;
        b.materialTable = Parts.Add<UIGrid>(b.UIMaterialView.transform, "Table");
        b.UIFoodView = Parts.Add<UIScrollView>(t, "FoodPanel").gameObject;
        b.foodTable = Parts.Add<UIGrid>(b.UIFoodView.transform, "Table");
        b.FoodCount = Parts.Node(t, "FoodCount");
        Parts.Label(b.FoodCount.transform, "Count", "");
        // A material item has its picture, name, count and sell price, a new marker made with the
        // false flag, a lock sprite, a sell button with no delegate, and a JinbiPos child.
        b.UIMaterialItem = Prefab("UI/BackpackMaterialItem", i =>
        {
            Pic(i, "MaterialSprite", atlas);
            Parts.Label(i, "MaterialName", "");
            Parts.Label(i, "MaterialCount", "");
            Parts.Label(i, "SellPrice", "");
            Off(i, "NewSprite", "new");
            Parts.Sprite(i, "Lock", "lock");
            Parts.Button(i, "SellButton", null);
            Parts.Add<JinbiPos>(i, "JinbiPos");
        });
        // A food item has its picture, name, count and a new marker made with the false flag, but
        // no sell button.
        b.UIFoodItem = Prefab("UI/BackpackFoodItem", i =>
        {
            Pic(i, "FoodSprite", atlas);
            Parts.Label(i, "FoodNameLabel", "");
            Parts.Label(i, "CountLabel", "");
            Off(i, "NewSprite", "new");
        });
        // The Jinbi template is made with the false flag. b.jinbi holds it for copying, and
        // jinbiPanel is the active node beside it.
        Jinbi coins = Parts.Node(t, "Jinbi", false).AddComponent<Jinbi>();
        coins.gameObject.AddComponent<UISprite>().spriteName = "jinbi";
        coins.target = b.UIGold.transform;
        b.jinbi = coins.gameObject;
        b.jinbiPanel = Parts.Node(t, "JinbiPanel").transform;
        Parts.Button(t, "CloseButton", new EventDelegate(b.CloseButtonClick));
    }

    // The turret tab (list, detail, strengthening, unlocking) and the pet tab.
    static void Gallery(TurretDetailPanel d, FoodCookingPanel cook)
    {
        Transform t = d.transform;
        // The gallery reaches the cook panel through this reference; CookingButtonClick is wired
        // on its CookingButton.
        d.FoodCooking = cook;
        d.TurretButton = Parts.Button(t, "TurretButton", null).gameObject;
        d.ChowHoundButton = Parts.Button(t, "ChowHoundButton", null).gameObject;
        d.StarCountLabel = Parts.Label(t, "StarCount", "");
        d.FoodCountLabel = Parts.Label(t, "FoodCount", "");
        Parts.Button(t, "CookingButton", new EventDelegate(d.CookingButtonClick));
        Parts.Button(t, "CloseButton", new EventDelegate(d.Hide));

        // The turret tab is made active and the pet tab with the false flag, so the turret tab is
        // the one seen when the gallery opens.
        Transform turrets = (d.TurretTab = Parts.Node(t, "TurretTab")).transform;
        d.TurretGrid = Parts.Add<UIGrid>(Parts.Add<UIScrollView>(turrets, "TurretList").transform, "Grid").gameObject;
        // A turret list item can be dragged and clicked, and has an icon plus lock and
        // strengthened markers made with the false flag.
        d.TurretItem = Prefab("UI/TurretDetailItem", i =>
        {
            i.gameObject.AddComponent<UIDragScrollView>();
            i.gameObject.AddComponent<BoxCollider>();
            Parts.Sprite(i, "icon", "");
            Off(i, "Lock", "lock");
            Off(i, "Strengthen", "strengthened");
        });
        d.TurretIcon = Parts.Sprite(turrets, "Icon", "");
        d.TurretName = Parts.Label(turrets, "Name", "");
        d.TurretDescriptionLabel = Parts.Label(turrets, "Description", "");
        d.TurretDamageSprite = Parts.Sprite(turrets, "Damage", "damage");
        d.TurretSpeedSprite = Parts.Sprite(turrets, "Speed", "speed");
        // LockCondition, NoStrengthen and YesStrengthen are all made with the false flag. Each
        // holds the controls for one turret state, and none is shown at build.
        d.LockCondition = Parts.Node(turrets, "LockCondition", false);
        Parts.Label(d.LockCondition.transform, "GrowthValueLabel", "");
        d.DiamondUnLockBtn = Parts.Button(turrets, "DiamondUnLockButton", new EventDelegate(d.DiamondUnLockBtnClick)).gameObject;
        Transform no = (d.NoStrengthen = Parts.Node(turrets, "NoStrengthen", false)).transform;
        // The star count and food count labels are children of their sprites inside NoStrengthen.
        d.turretStarLabel = Parts.Label(Parts.Sprite(no, "Star", "star").transform, "Count", "");
        d.turretEmpiricalLabel = Parts.Label(Parts.Sprite(no, "Empirical", "food").transform, "Count", "");
        Transform bar = Parts.Node(no, "StrengthenBar").transform;
        d.turretEmpiricalBar = Parts.Sprite(bar, "Bar", "bar");
        // Food strengthening is the button inside StrengthenBar; diamond strengthening is a
        // separate button beside the bar.
        Parts.Button(bar, "StrengthenButton", new EventDelegate(d.FoodStrengthenButtonClick));
        d.diamondStrengthenButton = Parts.Button(no, "DiamondStrengthenButton", new EventDelegate(d.DiamondStrengthenButtonClick)).gameObject;
        Transform yes = (d.YesStrengthen = Parts.Node(turrets, "YesStrengthen", false)).transform;
        d.strengthenDamageLabel = Parts.Label(yes, "Damage", "");
        d.strengthenSpeedLabel = Parts.Label(yes, "Speed", "");
        d.strengthenEffectLabel = Parts.Label(yes, "Effect", "");

        Transform pets = (d.ChowHoundTab = Parts.Node(t, "ChowHoundTab", false)).transform;
        d.ChowHoundGrid = Parts.Add<UIGrid>(pets, "Grid").gameObject;
        // In a pet item, the button's delegate is bound to that same item's OnButtonClick. The
        // lock and select markers are made with the false flag.
        d.ChowHoundItemPre = Prefab("UI/ChowHoundItem", i =>
        {
            ChowHoundItem item = i.gameObject.AddComponent<ChowHoundItem>();
            i.gameObject.AddComponent<BoxCollider>();
            item.Icon = Parts.Sprite(i, "Icon", "");
            item.LockSprite = Off(i, "Lock", "lock");
            item.Select = Off(i, "Select", "select");
            item.Button = Parts.Button(i, "Button", new EventDelegate(item.OnButtonClick));
            Parts.Label(item.Button.transform, "Label", "");
        });
        d.ChowHoundIcon = Parts.Sprite(pets, "Icon", "");
        // The pet icon carries a UISpriteAnimation as built.
        d.ChowHoundIcon.gameObject.AddComponent<UISpriteAnimation>();
        d.ChowHoundName = Parts.Label(pets, "Name", "");
        d.ChowHoundDescriptionLabel = Parts.Label(pets, "Description", "");
        d.GrowthValueLabel = Parts.Label(pets, "GrowthValue", "");
    }
}
