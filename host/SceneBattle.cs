// The battle scene "map1-1", one for every level (Global.CurrentLevelId): the camera over the ground, the battle
// sounds, "Scene" with Main and the TDTK managers (inactive until Main has set up the level), the UI and the tutorial.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the battle scene. It makes a top-down camera, a sound list of named clips, and a "Scene"
/// object carrying Main, which is given a reference to each TDTK manager. Each manager lives on its
/// own inactive child of "TDTK", so none of them runs until something activates it. The UI, tower,
/// ability and tutorial builders run last because they take the filled-in Main.
/// </summary>
public static class SceneBattle
{
    public static void Build()
    {
        BattlePrefabs.Register();
        Camera camera = Parts.Add<Camera>(null, "Main Camera");
        // Placed 10 units above the origin and turned 90 degrees about x, the camera looks
        // straight down onto the ground plane.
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
        // This indexes resources[0], so the freshly added ResourceManager must already hold at
        // least one entry; that first entry is named "Cash".
        main.gameControl.AddComponent<ResourceManager>().resources[0].name = "Cash";
        main.gameControl.AddComponent<ScoreManager>();
        main.spawnManager = Manager<SpawnManager>(tdtk).gameObject;
        main.abilityManager = Manager<AbilityManager>(tdtk).gameObject;
        main.taskManager = Manager<TaskManager>(tdtk).gameObject;
        BuildManager build = Manager<BuildManager>(tdtk);
        main.buildManager = build.gameObject;
        // Every tower in the global list is copied in, and each gets an availability entry,
        // matched by prefabID, that enables it for this level.
        build.towers = new List<UnitTower>(Global.GetAllTowerPrefab().towerList);
        build.towerAvaiList = build.towers.ConvertAll(t => new TowerAvailability { ID = t.prefabID, enabledInLvl = true });
        // The prompt starts inactive and sits under "Scene", not under "TDTK".
        build.forbidPrompt = Parts.Node(main.transform, "ForbidPrompt", false);
        build.forbidPrompt.AddComponent<UISprite>().spriteName = "forbid";

        main.uiNGUI = BattleUI.Build(main);
        BattleTowers.Scene(main);
        BattleAbilities.Scene(main);
        Tutorials.Battle(main);
    }

    /// <summary>
    /// Each node is named after the type, for example "SpawnManager", and is created inactive.
    /// </summary>
    static T Manager<T>(Transform tdtk) where T : Component
    {
        return Parts.Node(tdtk, typeof(T).Name, false).AddComponent<T>();
    }
}
