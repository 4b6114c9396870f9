// The battle's Resources prefabs: a map per level, the chowhounds, a creep per monster and a tower per turret with
// their lists, the bridge manager, the game-over effect, the life hearts and the UI items the panels copy.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BattlePrefabs
{
    // What the designer sets on a creep: move speed, HP and the energy it gives when killed.
    static readonly Dictionary<string, float[]> Creeps = new Dictionary<string, float[]>
    {
        { "Mouse", new[] { 1f, 10, 5 } }, { "Cockroach", new[] { 1.5f, 15, 6 } }, { "Fly", new[] { 2f, 8, 6 } }, { "BigMouse", new[] { 0.8f, 100, 20 } },
        { "PepperMouse", new[] { 1f, 30, 10 } }, { "SpicyMouse", new[] { 1f, 30, 10 } }
    };

    // And on an attacking creep (UnitCreepAttack): the lock it throws, its range and how often.
    static readonly Dictionary<string, float[]> Attackers = new Dictionary<string, float[]>
    {
        { "PepperMouse", new[] { (float)LockType.Pepper, 1.75f, 3 } }, { "SpicyMouse", new[] { (float)LockType.Spicy, 1.75f, 3 } }
    };

    // What the designer sets on a tower's first level: price in energy, damage, cooldown and range; two upgrades follow.
    static readonly Dictionary<string, float[]> Towers = new Dictionary<string, float[]>
    {
        { "Cannon", new[] { 50f, 4, 1, 2 } }, { "Catapult", new[] { 70f, 6, 1.5f, 2.5f } }, { "IceTower", new[] { 80f, 2, 1, 2 } },
        { "FireTower", new[] { 100f, 5, 0.8f, 2 } }, { "GoldTower", new[] { 90f, 3, 1, 2 } }, { "SaltTower", new[] { 90f, 3, 1, 2 } }
    };

    // On the ground (x, z; the camera looks down): the road from the top of the screen to the chowhound, the
    // platforms beside it and the seed lands.
    static readonly Vector3[] Road = { V(-2, 5.5f), V(-2, 0), V(2, 0), V(2, -5.5f) };
    static readonly Vector3[] Spots = { V(-1, 1.5f), V(-1, 3.5f), V(1, 1.5f), V(1, -1.5f), V(1, -3.5f), V(-1, -1.5f) };

    static Vector3 V(float x, float z) { return new Vector3(x, 0, z); }

    // Once per engine run (the first battle scene registers them).
    public static void Register()
    {
        if (Resources.Load("Prefabs/CreepListPrefab") != null) return;
        BattleTowers.Register();
        CreepListPrefab creeps = Parts.Prefab("Prefabs/CreepListPrefab").AddComponent<CreepListPrefab>();
        MonsterInfo monster;
        for (int id = 1; (monster = Global.DB.GetMonsterInfoByMonsterId(id)) != null; id++) creeps.creepList.Add(Creep(monster));
        TowerListPrefab towers = Parts.Prefab("Prefabs/TowerListPrefab").AddComponent<TowerListPrefab>();
        foreach (TurretInfo turret in Global.DB.GetTurretInfoAll()) towers.towerList.Add(Tower(turret));
        BattleAbilities.Register();
        for (int id = 1; id <= 50; id++) if (Global.DB.GetLevelInfoByID(id) != null) Map(id);
        foreach (ChowHoundInfo chow in Global.DB.GetAllChowHoundInfo()) Parts.Sprite(Parts.Prefab("Prefabs/ChowHound/ChowHound" + chow.ChowHoundInfoId).AddComponent<Animator>().transform, "Body", chow.IconName);
        Parts.Prefab("Prefabs/Architecture/BridgeManager").AddComponent<BridgeManager>();
        GameOverEffcet effect = Parts.Prefab("Prefabs/Animator/GameOverEffect/GameOverEffect").AddComponent<GameOverEffcet>();
        effect.gameObject.AddComponent<Animator>();
        effect.FailureEffect = Parts.Sprite(effect.transform, "FailureEffect", "failure").gameObject;
        effect.SuccessEffect = Parts.Sprite(effect.transform, "SuccessEffect", "success").gameObject;
        for (int i = 0; i <= 10; i++) Resources.Register("Life/heart-" + i.ToString("00"), new Sprite { name = "heart-" + i.ToString("00") });
        BattleSeeds.Register();
        UIItems();
        BattleEnd.Register();
    }

    static UnitCreep Creep(MonsterInfo monster)
    {
        float[] v = Creeps[monster.MonsterName];
        UnitCreep creep = (UnitCreep)Parts.Prefab("Prefabs/Creep/" + monster.MonsterName).AddComponent(Attackers.ContainsKey(monster.MonsterName) ? typeof(UnitCreepAttack) : typeof(UnitCreep));
        creep.gameObject.AddComponent<BoxCollider>();
        creep.ID = monster.MonsterId;
        creep.unitName = creep.iconName = monster.MonsterName;
        creep.moveSpeed = v[0];
        creep.HPAttribute.HP = creep.HPAttribute.fullHP = v[1];
        creep.value = new[] { (int)v[2] };
        BattleTowers.Creep(creep);
        if (creep is UnitCreepAttack) Attacker((UnitCreepAttack)creep, Attackers[monster.MonsterName]);
        return creep;
    }

    // A pepper is a PepperSkill on the tower, burning two seconds; a spicy lock holds the tower's fire for the class's three.
    static void Attacker(UnitCreepAttack creep, float[] v)
    {
        creep.lockType = (LockType)v[0];
        creep.attackRange = v[1];
        creep.attackInterval = v[2];
        creep.pepper = (GameObject)Resources.Load("Prefabs/Creep/Pepper");
        if (creep.pepper != null) return;
        creep.pepper = Parts.Prefab("Prefabs/Creep/Pepper");
        creep.pepper.AddComponent<PepperSkill>().duration = 2;
        creep.pepper.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "pepper" };
    }

    // Main copies a default tower from the prefab's thisObj, so the prefab has it set.
    static UnitTower Tower(TurretInfo turret)
    {
        float[] v = Towers[turret.TurretName];
        UnitTower tower = Parts.Prefab("Prefabs/Tower/" + turret.TurretName).AddComponent<UnitTower>();
        tower.gameObject.AddComponent<BoxCollider>();
        tower.thisObj = tower.gameObject;
        tower.unitName = turret.TurretName;
        tower.ID = tower.prefabID = turret.TurretId;
        tower.iconName = turret.TurretIconName;
        tower.baseStat = Stat((int)v[0], v[1], v[2], v[3]);
        tower.upgradeStat = new[] { Stat((int)v[0], v[1] * 1.5f, v[2], v[3]), Stat((int)(v[0] * 1.5f), v[1] * 2, v[2], v[3] + 0.5f) };
        BattleTowers.Tower(tower);
        return tower;
    }

    static TowerStat Stat(int cost, float damage, float cooldown, float range)
    {
        return new TowerStat { costs = new[] { cost }, damage = damage, cooldown = cooldown, range = range };
    }

    // The background with the chowhound's place, the ground the road grid spans, the road and the platforms.
    static void Map(int id)
    {
        Transform map = Parts.Prefab("Prefabs/Map/Map" + id).transform;
        Transform background = Parts.Node(map, "Background", false).transform;
        At(Parts.Node(background, "background-Chowhound").transform, V(2.5f, -5));
        Transform ground = Parts.Add<RouteNode>(map, "Ground").transform;
        ground.localScale = new Vector3(6, 1, 11);
        ground.gameObject.layer = LayerManager.LayerTerrain();
        ground.gameObject.AddComponent<BoxCollider>();
        PathTD path = Parts.Add<PathTD>(map, "Path");
        path.waypoints = Array.ConvertAll(Road, p => At(Parts.Node(path.transform, "Waypoint").transform, p));
        Transform platforms = Parts.Node(map, "BuildPlatforms").transform;
        for (int i = 0; i < Spots.Length; i++) Platform(platforms, "BuildPlatform" + (i + 1), Spots[i]);
        BattleSeeds.Lands(platforms);
        BattleTowers.Map(id, map);
        Tutorials.Map(id, map);
    }

    static Transform At(Transform t, Vector3 pos)
    {
        t.localPosition = pos;
        return t;
    }

    static void Platform(Transform parent, string name, Vector3 pos)
    {
        PlatformTD platform = Parts.Add<PlatformTD>(parent, name);
        At(platform.transform, pos).gameObject.layer = LayerManager.LayerPlatform();
        platform.gameObject.AddComponent<BoxCollider>();
    }

    // Items the panels copy: a turret of the picker, a seed button, a "+N" of energy and a task of the lose screen.
    static void UIItems()
    {
        Transform turret = Parts.Prefab("Prefabs/UI/TurretItem").transform;
        Parts.Sprite(turret, "Icon", "");
        Parts.Sprite(turret, "State", "");
        Parts.Label(turret, "Cost", "");
        Parts.Sprite(turret, "Mask", "mask");
        Parts.Node(turret, "Select", false).AddComponent<UISprite>().spriteName = "select";

        GameObject seed = Parts.Prefab("Prefabs/UI/SeedButton");
        seed.AddComponent<UIButton>();
        seed.AddComponent<BoxCollider>();
        SeedTypeItem item = seed.AddComponent<SeedTypeItem>();
        item.SeedSprite = Parts.Sprite(seed.transform, "Seed", "");
        item.SeedConsumeEnergy = Parts.Label(seed.transform, "Label", "");
        Parts.Node(seed.transform, "GreyIcon", false).AddComponent<UISprite>().spriteName = "grey";

        GameObject energy = Parts.Prefab("Prefabs/UI/Energy");
        energy.AddComponent<SelfDeactivator>();
        Parts.Label(energy.transform, "Value", "");

        Transform task = Parts.Prefab("Prefabs/UI/Task").transform;
        task.gameObject.AddComponent<UISprite>();
        Parts.Label(task, "Count", "");
        Parts.Sprite(task, "Sprite", "");
    }
}
