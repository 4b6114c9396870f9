// The tutorials' own UI, in the battle (the "Scene" steps) and on the map (the "Level" steps): TutorialManage over the
// Tutorial with its UI camera (each step's hints, the clock between steps and Skip) and the mask camera looking down on
// the hole; the battle levels' LevelTutorials (what Main.Tutorial_ShowUI reveals), the seed levels' lands, and on the
// map the lives panel's help button.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the tutorial UI for either scene. Both public entry points that build steps begin with
/// Root, which makes TutorialManage and an inactive Tutorial with a UI camera, a mask camera, a
/// hole sprite, a wait clock and a Skip button. Each step is an inactive child of that UI camera,
/// made by Step. Each of its hints is an inactive "GuideN" child holding one text label, made by
/// Guide. Each step and its guides are then stored on Tutorial's or the step's fields. The battle
/// entry also fills Main.LevelTutorials. The two Map overloads adjust the map objects and the map
/// UI.
/// </summary>
public static class Tutorials
{
    // The levels whose steps (td.db) sow on the land "BuildPlatform7".
    static readonly int[] SeedLevels = { 7, 9 };

    /// <summary>
    /// Steps are built in a fixed sequence, and each is stored on a Tutorial field. CreateTower
    /// numbers its hints from 0; every other step numbers them from 1. Field names differ in case
    /// from step to step (Guide1, guide1), so each assignment has to use the step type's own field.
    /// </summary>
    public static void Battle(Main main)
    {
        Transform camera;
        Tutorial tutorial = Root(out camera);
        TutorialCreateTower create = Step<TutorialCreateTower>(camera, "CreateTower");
        // Fixed costs set on the steps (50 here, 20 for sowing); nothing in these files reads
        // them.
        create.towerEnerg = 50;
        create.Guide0 = Guide(create, 0, "建造炮塔消灭老鼠");
        create.Guide1 = Guide(create, 1, "点击这里");
        create.Guide2 = Guide(create, 2, "选择大炮");
        create.Guide3 = Guide(create, 3, "建造完成");
        tutorial.CreateTower = create;
        TutorialUpgradeTower upgrade = Step<TutorialUpgradeTower>(camera, "UpgradeTower");
        upgrade.Guide1 = Guide(upgrade, 1, "点击炮塔");
        upgrade.Guide2 = Guide(upgrade, 2, "升级炮塔");
        upgrade.Guide3 = Guide(upgrade, 3, "升级完成");
        tutorial.UpgradeTower = upgrade;
        // The chained assignment stores the step on Tutorial and keeps it in a local for wiring
        // its guides.
        TutorialRescindTower rescind = tutorial.rescindTower = Step<TutorialRescindTower>(camera, "RescindTower");
        rescind.guide1 = Guide(rescind, 1, "炮塔可以撤销");
        rescind.guide2 = Guide(rescind, 2, "点击炮塔");
        rescind.guide3 = Guide(rescind, 3, "撤销炮塔");
        rescind.guide4 = Guide(rescind, 4, "撤销返还一半能量");
        TutorialTowerSeniorSkill senior = tutorial.seniorskill = Step<TutorialTowerSeniorSkill>(camera, "TowerSeniorSkill");
        senior.Guide1 = Guide(senior, 1, "点击顶级炮塔");
        senior.Guide2 = Guide(senior, 2, "用一份食物强化");
        senior.Guide3 = Guide(senior, 3, "炮塔变强了");

        SeedRevelation reveal = tutorial.seedRevelation = Step<SeedRevelation>(camera, "SeedRevelation");
        reveal.guide1 = Guide(reveal, 1, "敌人来了");
        reveal.guide2 = Guide(reveal, 2, "炮塔旁边可以种菜");
        TutorialCreateSeed sow = tutorial.CreateSeed = Step<TutorialCreateSeed>(camera, "CreateSeed");
        sow.seedEnergCost = 20;
        sow.guide1 = Guide(sow, 1, "点击菜地");
        sow.guide2 = Guide(sow, 2, "选择种子");
        sow.guide3 = Guide(sow, 3, "种下了");
        TutorialSeedMaintain nurse = tutorial.SeedMaintain = Step<TutorialSeedMaintain>(camera, "SeedMaintain");
        nurse.guide1 = Guide(nurse, 1, "点击种子");
        nurse.guide2 = Guide(nurse, 2, "点击照料");
        nurse.guide3 = Guide(nurse, 3, "点击收获");
        nurse.guide4 = Guide(nurse, 4, "食材放进了菜篮子");
        nurse.guide5 = Guide(nurse, 5, "点击菜篮子");
        TutorialFertilizer ripen = tutorial.fertilizer = Step<TutorialFertilizer>(camera, "Fertilizer");
        ripen.guide1 = Guide(ripen, 1, "种子还在生长");
        ripen.guide2 = Guide(ripen, 2, "点击催熟剂");
        ExtraTaskSchedule task = tutorial.extraTaskSchedule = Step<ExtraTaskSchedule>(camera, "ExtraTaskSchedule");
        task.guide1 = Guide(task, 1, "点击查看任务");
        TutorialPan pan = tutorial.tutorialPan = Step<TutorialPan>(camera, "TutorialPan");
        pan.guide1 = Guide(pan, 1, "老鼠太多了");
        pan.guide2 = Guide(pan, 2, "点击平底锅");

        // Entries are keyed by LevelID. Levels 6 and 9 also carry a prop key and a quantity, while
        // level 7 gives only a name, so its prop fields keep their defaults.
        main.LevelTutorials = new List<LevelTutorialInfo>
        {
            new LevelTutorialInfo { LevelID = 6, TutorialName = "Pingdiguo", PropKeyID = 1, PropQuantity = 2 },
            new LevelTutorialInfo { LevelID = 7, TutorialName = "MaterialCultivate" },
            new LevelTutorialInfo { LevelID = 9, TutorialName = "RipeningAgent", PropKeyID = 5, PropQuantity = 1 }
        };
    }

    // On a seed level's map the free land SeedLand3 is the steps' BuildPlatform7; the MaterialCultivate level hides
    // its lands' looks until they are revealed.
    public static void Map(int id, Transform map)
    {
        // IndexOf returns -1 for any id other than 7 or 9, so every other level leaves the map as
        // it is.
        if (System.Array.IndexOf(SeedLevels, id) < 0) return;
        // The map must hold "BuildPlatforms/SeedLand3" here; the rename that follows makes it
        // answer to the name the steps look for.
        Transform land = map.Find("BuildPlatforms/SeedLand3");
        land.name = "BuildPlatform7";
        // Only level 7 does this. Passing true to GetComponentsInChildren includes inactive
        // platforms, and every platform with Land set hides its SeedLand object.
        if (id == 7) foreach (PlatformTD p in map.GetComponentsInChildren<PlatformTD>(true)) if (p.Land) p.SeedLand.SetActive(false);
    }

    /// <summary>
    /// Expects ui to already hold "TurretDetailPanel" and "FoodCooking/Gold"; the level selection
    /// scene calls this last, after MapPanels.Build.
    /// </summary>
    public static void Map(Transform ui)
    {
        TurretDetailPanel detail = ui.Find("TurretDetailPanel").GetComponent<TurretDetailPanel>();
        // The lives panel's help button opens the turret gallery (the strengthen step points at it).
        Transform lives = Parts.Node(Parts.Node(Parts.Node(ui, "LifeSystem").transform, "Anchor").transform, "Panel").transform;
        Parts.Button(lives, "HelpButton", new EventDelegate(detail.Init));
        // The gold counter of the cook panel takes taps (the cooking step turns them off).
        ui.Find("FoodCooking/Gold").gameObject.AddComponent<BoxCollider>();

        // The map's steps are built the same way as the battle's, hung under a second, separate
        // Tutorial root.
        Transform camera;
        Tutorial tutorial = Root(out camera);
        TutorialLevel level = tutorial.tutorialLevel = Step<TutorialLevel>(camera, "ToLevel");
        level.guide1 = Guide(level, 1, "点击第3关");
        ExtraTask extra = tutorial.extraTask = Step<ExtraTask>(camera, "ExtraTask");
        extra.guide1 = Guide(extra, 1, "完成任务多拿奖励");
        extra.guide2 = Guide(extra, 2, "过关的奖励");
        extra.guide3 = Guide(extra, 3, "点击开始");
        TutorialLevelCook cook = tutorial.cook = Step<TutorialLevelCook>(camera, "Cook");
        cook.guide1 = Guide(cook, 1, "食客想吃这道菜");
        cook.guide2 = Guide(cook, 2, "点击去做");
        TutorialLevelCooking cooking = tutorial.Cooking = Step<TutorialLevelCooking>(camera, "Cooking");
        // The three purchase hints share one text, one for each slot that the step fills.
        cooking.guide1 = Guide(cooking, 1, "食材不够, 点击购买");
        cooking.guide2 = Guide(cooking, 2, "食材不够, 点击购买");
        cooking.guide3 = Guide(cooking, 3, "食材不够, 点击购买");
        cooking.guide4 = Guide(cooking, 4, "点击开始烹饪");
        cooking.guide5 = Guide(cooking, 5, "菜做好了");
        TutorialBackpack backpack = tutorial.backpack = Step<TutorialBackpack>(camera, "Backpack");
        backpack.guide1 = Guide(backpack, 1, "这是你的食材");
        backpack.guide2 = Guide(backpack, 2, "点击出售");
        FoodBrowsing browse = tutorial.foodBrowsing = Step<FoodBrowsing>(camera, "FoodBrowsing");
        browse.guide1 = Guide(browse, 1, "这道菜的样子");
        browse.guide2 = Guide(browse, 2, "菜谱里的菜");
        browse.guide3 = Guide(browse, 3, "它的美味值");
        TutorialStrengthen strengthen = tutorial.strengthen = Step<TutorialStrengthen>(camera, "Strengthen");
        strengthen.guide1 = Guide(strengthen, 1, "点击帮助看看炮塔");
        strengthen.guide2 = Guide(strengthen, 2, "炮塔的星级");
        strengthen.guide3 = Guide(strengthen, 3, "用食物强化");
        strengthen.guide4 = Guide(strengthen, 4, "点击强化");
    }

    // TutorialManage, the Tutorial (inactive until a tutorial shows) with its UI camera, the clock, Skip and the mask.
    static Tutorial Root(out Transform camera)
    {
        // The field name "turorial" is used as it stands; the Tutorial object is created inactive
        // under the manager.
        TutorialManage manage = Parts.Add<TutorialManage>(null, "TutorialManage");
        Tutorial tutorial = manage.turorial = Parts.Node(manage.transform, "Tutorial", false).AddComponent<Tutorial>();
        tutorial.gameObject.AddComponent<UIRoot>();
        // UICamera is added first, and the Camera component goes onto that same object.
        camera = Parts.Add<UICamera>(tutorial.transform, "Camera").transform;
        camera.gameObject.AddComponent<Camera>();
        Transform mask = Parts.Node(tutorial.transform, "Mask").transform;
        tutorial.maskCamera = Parts.Add<Camera>(mask, "MaskCamera");
        // Like the battle camera, the mask camera sits 10 units up and is turned 90 degrees about
        // x to look straight down.
        tutorial.maskCamera.transform.position = new Vector3(0, 10, 0);
        tutorial.maskCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        tutorial.hollowed = Parts.Node(mask, "Hollowed", false);
        tutorial.hollowed.AddComponent<UISprite>().spriteName = "hollowed";
        tutorial.completeWait = Parts.Node(camera, "CompleteWait", false);
        // CompleteWait is given a duration of 1.5 on an inactive node under the UI camera.
        tutorial.completeWait.AddComponent<CompleteWait>().duration = 1.5f;
        // Skip is made as a button under the UI camera that calls OnSkip; the Tutorial keeps its
        // GameObject.
        tutorial.skipPanel = Parts.Button(camera, "SkipButton", new EventDelegate(tutorial.OnSkip)).gameObject;
        // The clock prefab is registered only once. When Resources.Load already finds it, for
        // instance from an earlier Root, the method returns with the tutorial fully wired.
        // Otherwise Parts.Prefab registers the clock and its parts are added, for example the
        // sprite "clock-HourPointer".
        if (Resources.Load("Prefabs/Animator/Tutorial/ClockWait") != null) return tutorial;
        Transform clock = Parts.Prefab("Prefabs/Animator/Tutorial/ClockWait").transform;
        foreach (string part in new[] { "HourPointer", "MinutePointer", "ClockBody", "LeftWave", "RightWave" }) Parts.Sprite(clock, part, "clock-" + part);
        foreach (string eye in new[] { "LeftEye", "RightEye" }) Parts.Sprite(Parts.Node(clock, eye).transform, "eyes", "clock-eyes");
        return tutorial;
    }

    /// <summary>
    /// The step's node is named by the caller, created inactive under the UI camera, and given the
    /// step component.
    /// </summary>
    static T Step<T>(Transform camera, string name) where T : Component
    {
        return Parts.Node(camera, name, false).AddComponent<T>();
    }

    /// <summary>
    /// For i = 2 this makes an inactive "Guide2" under the step, holding a single "Text" label.
    /// </summary>
    static GameObject Guide(Component step, int i, string text)
    {
        GameObject guide = Parts.Node(step.transform, "Guide" + i, false);
        Parts.Label(guide.transform, "Text", text);
        return guide;
    }
}
