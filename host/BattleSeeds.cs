// The seed parts of the battle: the seed lands of a map, a seed per MaterialType ("Seed{typeId}") with its
// stages and harvest fly-outs, the seed panel, the seed info, the land-buy panel, the food basket and the fly paths.
using System.Collections.Generic;
using UnityEngine;

public static class BattleSeeds
{
    // On the ground (x, z): SeedLand1 and 2 are sold for diamonds (saved by LandId), 3 and 4 are free in every map.
    static readonly Vector3[] Spots = { new Vector3(-1, 0, -3.5f), new Vector3(-2.5f, 0, -2), new Vector3(-2.5f, 0, -4.5f), new Vector3(1, 0, 3.5f) };
    /// <summary>
    /// Spots with an index below this count are sold. Index 0 becomes LandId 1, index 1 becomes
    /// LandId 2, and both start locked. Indices 2 and 3 get LandId 0 and start unlocked.
    /// </summary>
    const int SoldLands = 2;

    // Once per engine run, before the UI that copies them.
    public static void Register()
    {
        // The unavailable prefab is made first because it serves two roles: it is the parent of
        // its own mask and it is also parts[2].
        GameObject unavailable = Look(null, "Prefabs/Seed/Unavailable", "land-resting");
        Look(unavailable.transform, "Mask", "resting-mask").AddComponent<RectMaskEffect>();
        // Seed reads this array by position: 0 is the upgrade effect, 1 the upgrade reminder, 2
        // the resting land, 3 the energy fly-out and 4 the food fly-out. Every seed prefab shares
        // these same objects.
        GameObject[] parts = { Look(null, "Prefabs/Seed/UpgradeEffect", "seed-grown"), Look(null, "Prefabs/Seed/UpgradeReminder", "seed-upgrade"), unavailable,
            FlyOut("EnergyFlyOut", "iTweenWaypoint", "energy-fly"), FlyOut("FoodFlyOut", "iTweenWaypointShiCai", "food-fly") };
        // Only the energy fly-out gets a value label. It is placed under the JumpOut sprite that
        // FlyOut created, and it becomes that fly-out's nums.
        parts[3].GetComponent<NGUItest>().nums = Parts.Label(parts[3].transform.Find("JumpOut"), "Value", "").gameObject;
        foreach (MaterialType type in Global.DB.GetMaterialTypeAll()) Seed(type.MaterialTypeId, parts);

        Transform effect = Parts.Node(Parts.Prefab("Prefabs/Seed/LandUnLockEffect").transform, "Effect").transform;
        effect.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "land-opened" };
        // The unlock effect grows from zero scale. When the tween finishes, it calls EffectEnd on
        // the LandUnLockEffect. Panels later loads this prefab as the buy panel's UnLockEffect.
        TweenScale grow = effect.gameObject.AddComponent<TweenScale>();
        grow.from = Vector3.zero;
        grow.onFinished.Add(new EventDelegate(effect.gameObject.AddComponent<LandUnLockEffect>(), "EffectEnd"));

        GameObject item = Parts.Prefab("Prefabs/UI/FoodBasketItem");
        // The atlas lives on the basket item itself, with one entry per material image, and its
        // child Sprite draws from it.
        UIAtlas atlas = item.AddComponent<UIAtlas>();
        foreach (MaterialInfo m in Global.DB.GetMaterialInfoAll()) atlas.spriteList.Add(new UISpriteData { name = m.ImgName });
        Parts.Sprite(item.transform, "Sprite", "").atlas = atlas;
        Parts.Label(item.transform, "GoodName", "");
        Parts.Label(item.transform, "Number", "");
    }

    // A world sprite under parent, or a prefab at that path when parent is null.
    static GameObject Look(Transform parent, string name, string sprite)
    {
        GameObject go = parent == null ? Parts.Prefab(name) : Parts.Node(parent, name);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return go;
    }

    // Grows in stages on the pause-aware timer (its bar: SeedGrowEffect/Mask), shows MatureStatus when ripe.
    static void Seed(int id, GameObject[] parts)
    {
        UnitSeed seed = Look(null, "Prefabs/Seed/Seed" + id, "seed-shadow").AddComponent<UnitSeed>();
        seed.gameObject.AddComponent<BoxCollider>();
        seed.unitName = "Seed" + id;
        seed.UnavailableTime = 5;
        seed.UpgradeEffect = parts[0];
        seed.upgradeReminder = parts[1];
        seed.unavailableSprite = parts[2];
        seed.enerySp = parts[3];
        seed.shicaiSp = parts[4];
        seed.SeedSprite = Look(seed.transform, "SeedSprite", "seed" + id);
        // Each seed sprite gets a material of its own.
        seed.SeedSprite.renderer.material = new Material();
        seed.StatusSprites = new Texture[3];
        // These are the three stage textures. For type 4, for example, they are seed4-0, seed4-1
        // and seed4-2.
        for (int i = 0; i < 3; i++) seed.StatusSprites[i] = new Texture { name = "seed" + id + "-" + i };
        seed.MatureStatus = Look(seed.transform, "MatureStatus", "mature" + id);
        seed.MatureStatus.SetActive(false);
        Look(Look(seed.transform, "SeedGrowEffect", "grow-bar").transform, "Mask", "grow-mask").AddComponent<RectMaskEffect>();
    }

    // A harvest fly-out: it jumps out (PlayPts), then flies along its path to the HUD and goes (NGUItest).
    static GameObject FlyOut(string name, string path, string sprite)
    {
        NGUItest fly = Parts.Prefab("Prefabs/Seed/" + name).AddComponent<NGUItest>();
        // The path name must match a pathName that FlyPaths creates ("iTweenWaypoint" or
        // "iTweenWaypointShiCai") for the fly-out to follow it.
        fly.itePathName = path;
        fly.moveTweenEvent = fly.gameObject.AddComponent<iTweenEvent>();
        // The move tween runs for 2 s and then calls Des. The jump-out tween below runs for 0.3 s
        // and then calls Play. Both wait disabled until started.
        fly.moveScaleTweens = Tween(fly.gameObject, 2, fly, "Des");
        Parts.Add<ParticleSystem>(fly.transform, "Particles");
        fly.jumpOutScaleTweens = Tween(Parts.Sprite(fly.transform, "JumpOut", sprite).gameObject, 0.3f, fly, "Play");
        fly.jumpOutScaleTweens.from = Vector3.zero;
        return fly.gameObject;
    }

    static TweenScale Tween(GameObject go, float duration, MonoBehaviour target, string end)
    {
        TweenScale tween = go.AddComponent<TweenScale>();
        tween.duration = duration;
        // The EventDelegate calls the method named by end on target, by name.
        tween.onFinished.Add(new EventDelegate(target, end));
        tween.enabled = false;
        return tween;
    }

    public static void Lands(Transform parent)
    {
        // Spots has four entries, so each map gets SeedLand1 to SeedLand4.
        for (int i = 0; i < Spots.Length; i++)
        {
            PlatformTD land = Parts.Add<PlatformTD>(parent, "SeedLand" + (i + 1));
            land.transform.localPosition = Spots[i];
            land.gameObject.layer = LayerManager.LayerPlatform();
            land.gameObject.AddComponent<BoxCollider>();
            land.Land = true;
            land.LandId = i < SoldLands ? i + 1 : 0;
            land.IsUnLock = i >= SoldLands;
            land.SeedLand = Look(land.transform, "Land", "");
            SeedLandType type = land.SeedLand.AddComponent<SeedLandType>();
            type.Icon = land.SeedLand.GetComponent<SpriteRenderer>();
            type.LandSprite = new[] { new Sprite { name = "land-1" }, new Sprite { name = "land-2" } };
            land.lockMark = Look(land.transform, "Lock", "padlock");
        }
    }

    // The seed panel (off screen until shown), the seed info over a seed and the land-buy pop-up.
    public static void Panels(UINGUI ui, Transform panel)
    {
        UINGUISeedPanel seeds = Parts.Add<UINGUISeedPanel>(panel, "SeedPanel");
        // This position parks the panel off screen until it is shown.
        seeds.transform.localPosition = new Vector3(-900, -1000, 0);
        seeds.UISeedListTable = Parts.Add<UITable>(seeds.transform, "Table");
        seeds.UISeedButton = (GameObject)Resources.Load("Prefabs/UI/SeedButton");
        seeds.upgradeReminder = (GameObject)Resources.Load("Prefabs/Seed/UpgradeReminder");
        // SeedPrefabs follows GetMaterialTypeAll's order, the same loop Register uses to build
        // Seed{id}. Register must therefore have run first, or Resources.Load finds nothing.
        seeds.SeedPrefabs = Global.DB.GetMaterialTypeAll().ConvertAll(t => (GameObject)Resources.Load("Prefabs/Seed/Seed" + t.MaterialTypeId)).ToArray();
        ui.uiSeedPanel = seeds;

        UINGUISeedInfo info = Parts.Add<UINGUISeedInfo>(panel, "SeedInfo");
        // The nurse button is wrapped in an NGUIButton. Its cost label sits under an energy icon.
        info.butNurse = new NGUIButton { rootObj = Parts.Button(info.transform, "ButtonUpgrade", new EventDelegate(info.OnNurseButton)).gameObject };
        info.nurseCostLabel = Parts.Label(Parts.Sprite(info.butNurse.rootObj.transform, "Cost", "energy").transform, "NurseCost", "");
        ui.uiSeedInfo = info;

        SeedLandBuyPanel buy = Parts.Node(panel, "SeedLandBuyPanel", false).AddComponent<SeedLandBuyPanel>();
        Parts.Sprite(buy.transform, "Diamond", "diamond");
        buy.DiamondQuantityLabel = Parts.Label(buy.transform, "Quantity", "");
        buy.Mask = Parts.Sprite(buy.transform, "Mask", "mask");
        // This is the unlock effect prefab that Register builds.
        buy.UnLockEffect = (GameObject)Resources.Load("Prefabs/Seed/LandUnLockEffect");
        Parts.Button(buy.transform, "BuyButton", new EventDelegate(buy.OnBuyClick));
        ui.uiSeedLandBuyPanel = buy;
    }

    public static FoodBasket Basket(Transform panel)
    {
        FoodBasket basket = Parts.Node(panel, "FoodBasket", false).AddComponent<FoodBasket>();
        Transform center = Parts.Node(basket.transform, "AnchorCenter").transform;
        // This fixed tip is the empty-basket message.
        Parts.Label(center, "Tip", "菜篮子是空的");
        basket.grid = Parts.Add<UIGrid>(center, "Grid");
        basket.FoodListItem = (GameObject)Resources.Load("Prefabs/UI/FoodBasketItem");
        Parts.Button(center, "CloseButton", new EventDelegate(basket.OnClose));
        return basket;
    }

    // The paths the fly-outs take to the HUD's energy and basket (the icons they look up by tag), shown with the HUD.
    public static iTweenPath[] FlyPaths(Transform root, UINGUIHUD hud)
    {
        // The tags are set on the HUD's energy item and seed list button, so the fly-outs can look
        // these icons up by tag.
        hud.energyItem.rootObj.tag = "eneryIcon";
        hud.buttonSeedList.rootObj.tag = "shicaiIcon";
        List<iTweenPath> paths = new List<iTweenPath>();
        foreach (string name in new[] { "iTweenWaypoint", "iTweenWaypointShiCai" })
        {
            // There is one hidden path node per fly-out, with its node name equal to its pathName.
            // Each path's ItweenPathShiCaiInit gets both HUD icons, whichever path it belongs to.
            iTweenPath path = Parts.Node(root, name, false).AddComponent<iTweenPath>();
            path.pathName = name;
            ItweenPathShiCaiInit init = path.gameObject.AddComponent<ItweenPathShiCaiInit>();
            init.Cash = hud.energyItem.rootObj;
            init.SeedListButton = hud.buttonSeedList.rootObj;
            paths.Add(path);
        }
        return paths.ToArray();
    }
}
