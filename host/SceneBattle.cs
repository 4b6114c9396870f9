// The battle scene "map1-1", one for every level (Global.CurrentLevelId): the camera over the ground, the battle
// sounds, "Scene" with Main and the TDTK managers (inactive until Main has set up the level), the UI and the tutorial.
using System.Collections.Generic;
using UnityEngine;

public static class SceneBattle
{
    public static void Build()
    {
        BattlePrefabs.Register();
        Camera camera = Parts.Add<Camera>(null, "Main Camera");
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.orthographicSize = 5.65f;
        camera.gameObject.AddComponent<CameraControl>();
        SoundList sounds = Parts.Add<SoundList>(null, "SoundList");
        sounds.gameObject.AddComponent<AudioSource>();
        sounds.AudioClips = Parts.Clips("执行操作", "关闭返回", "界面弹出", "点击界面", "警告", "关卡开始前的倒数", "关卡开始", "关卡失败", "关卡胜利",
            "游戏通关", "获得奖励", "抽奖转盘旋转声", "能量收集", "食材成熟", "食材成长一个阶段的提示", "红狼锅", "锅盖道具", "全体冰冻道具");

        Main main = Parts.Add<Main>(null, "Scene");
        main.WaveInterval = 5;
        Transform tdtk = Parts.Node(main.transform, "TDTK").transform;
        main.gameControl = Manager<GameControl>(tdtk).gameObject;
        main.gameControl.AddComponent<ResourceManager>().resources[0].name = "Energy";
        main.gameControl.AddComponent<ScoreManager>();
        main.spawnManager = Manager<SpawnManager>(tdtk).gameObject;
        main.abilityManager = Manager<AbilityManager>(tdtk).gameObject;
        main.taskManager = Manager<TaskManager>(tdtk).gameObject;
        BuildManager build = Manager<BuildManager>(tdtk);
        main.buildManager = build.gameObject;
        build.towers = new List<UnitTower>(Global.GetAllTowerPrefab().towerList);
        build.towerAvaiList = build.towers.ConvertAll(t => new TowerAvailability { ID = t.prefabID, enabledInLvl = true });
        build.forbidPrompt = Parts.Node(main.transform, "ForbidPrompt", false);
        build.forbidPrompt.AddComponent<UISprite>().spriteName = "forbid";

        main.uiNGUI = BattleUI.Build(main);
        Tutorial();
    }

    static T Manager<T>(Transform tdtk) where T : Component
    {
        return Parts.Node(tdtk, typeof(T).Name, false).AddComponent<T>();
    }

    // The tutorial's own UI: its camera with the skip button and the level 1 steps, and the mask with its hole.
    static void Tutorial()
    {
        TutorialManage manage = Parts.Add<TutorialManage>(null, "TutorialManage");
        Tutorial tutorial = Parts.Node(manage.transform, "Tutorial", false).AddComponent<Tutorial>();
        manage.turorial = tutorial;
        tutorial.gameObject.AddComponent<UIRoot>();
        Transform camera = Parts.Add<UICamera>(tutorial.transform, "Camera").transform;
        camera.gameObject.AddComponent<Camera>();
        Transform mask = Parts.Node(tutorial.transform, "Mask").transform;
        tutorial.maskCamera = Parts.Add<Camera>(mask, "MaskCamera");
        tutorial.hollowed = Parts.Sprite(mask, "Hollowed", "hollowed").gameObject;
        tutorial.completeWait = Parts.Node(camera, "CompleteWait", false);
        tutorial.skipPanel = Parts.Button(camera, "SkipButton", new EventDelegate(tutorial.OnSkip)).gameObject;

        TutorialCreateTower create = Parts.Node(camera, "CreateTower", false).AddComponent<TutorialCreateTower>();
        create.towerEnerg = 50;
        create.Guide0 = Guide(create.transform, 0, "建造炮塔消灭老鼠");
        create.Guide1 = Guide(create.transform, 1, "点击这里");
        create.Guide2 = Guide(create.transform, 2, "选择大炮");
        create.Guide3 = Guide(create.transform, 3, "建造完成");
        tutorial.CreateTower = create;
        TutorialUpgradeTower upgrade = Parts.Node(camera, "UpgradeTower", false).AddComponent<TutorialUpgradeTower>();
        upgrade.Guide1 = Guide(upgrade.transform, 1, "点击炮塔");
        upgrade.Guide2 = Guide(upgrade.transform, 2, "升级炮塔");
        upgrade.Guide3 = Guide(upgrade.transform, 3, "升级完成");
        tutorial.UpgradeTower = upgrade;
    }

    static GameObject Guide(Transform step, int i, string text)
    {
        GameObject guide = Parts.Node(step, "Guide" + i, false);
        Parts.Label(guide.transform, "Text", text);
        return guide;
    }
}
