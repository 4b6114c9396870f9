// The towers' part of the battle: the shots and effects the tower prefabs carry, the range mark, the effects, the
// architecture and teleporter prefabs, the maps' teleporters and invincibility zone, the food count, the boost and
// the upgrade marks; and two parts of the engine that have no stand-in: trigger contacts and animation ends.
using System.Collections.Generic;
using UnityEngine;

public static class BattleTowers
{
    public static void Register()
    {
        Parts.Prefab("ScenePrefab/RangeIndicatorF").AddComponent<SpriteRenderer>().sprite = new Sprite { name = "range" };
        Effect("Frozen");
        Ends<ShootHitEffect>(Effect("Hit"), "EffectPlayEnd");
        Effect("Blast").AddComponent<DeactivatorTime>().duration = 0.5f;
        GameObject death = Ends<CreepDeathEffect>(Effect("Death"), "CreepDeathEnd");
        GameObject rise = Effect("SuperTurret").transform.Find("Play").gameObject;
        rise.AddComponent<IncreasedResource>();
        rise.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "food" };
        Effect("UpgradeReminder").AddComponent<UpgradeReminder>();

        UnitBridge bridge = Parts.Prefab("Prefabs/Architecture/Bridge").AddComponent<UnitBridge>();
        bridge.gameObject.AddComponent<Animator>();
        bridge.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "bridge" };
        Zone<UnderBridge>(bridge.transform, new Vector3(1, 0, 0)).AddComponent<BoxCollider>();
        Zone<OnBridge>(bridge.transform, new Vector3(1, 0, 1)).AddComponent<BoxCollider>();
        UnitBomb bomb = Target(Parts.Prefab("Prefabs/Architecture/Bomb").AddComponent<UnitBomb>(), death);
        bomb.effRange = 1.5f;
        bomb.damage = 100;
        foreach (string end in new[] { "Inlet", "Outlet" })
        {
            TeleporterInfo teleporter = Target(Parts.Prefab("Prefabs/Teleporter/Teleporter" + end).AddComponent<TeleporterInfo>(), death);
            teleporter.CDTime = 10;
            teleporter.IconAnimator = Parts.Node(teleporter.transform, "Icon").AddComponent<Animator>();
        }
    }

    // A placeholder sprite named as the effect, with the part that plays ("Play").
    static GameObject Effect(string name)
    {
        GameObject effect = Parts.Prefab("Prefabs/Effect/" + name);
        effect.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        Parts.Node(effect.transform, "Play");
        return effect;
    }

    // The effect's clip calls the script's event at its end, after half a second.
    static GameObject Ends<T>(GameObject effect, string message) where T : Component
    {
        Transform play = effect.transform.Find("Play");
        play.gameObject.AddComponent<T>();
        AnimationEnd end = play.gameObject.AddComponent<AnimationEnd>();
        end.message = message;
        return effect;
    }

    static GameObject Zone<T>(Transform parent, Vector3 pos) where T : Component
    {
        GameObject zone = Parts.Add<T>(parent, typeof(T).Name).gameObject;
        zone.transform.localPosition = pos;
        zone.AddComponent<Trigger>();
        return zone;
    }

    // A building the player taps like a creep and the towers then shoot; it leaves the death effect.
    static T Target<T>(T building, GameObject death) where T : UnitArchitecture
    {
        building.gameObject.layer = LayerManager.LayerCreep();
        building.gameObject.AddComponent<BoxCollider>();
        building.isHostHit = true;
        building.deadEffect = death;
        building.HPAttribute.HP = building.HPAttribute.fullHP = 100;
        building.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = building.name };
        return building;
    }

    // What the designer sets on a tower's levels besides the price, damage, cooldown and range: its shot and effects,
    // and on the top level the food boost.
    public static void Tower(UnitTower tower)
    {
        ShootObject shot = Parts.Prefab("Prefabs/Shoot/" + tower.unitName + "Shot").AddComponent<ShootObject>();
        shot.hitEffect = (GameObject)Resources.Load("Prefabs/Effect/Hit");
        List<TowerStat> stats = new List<TowerStat>(tower.upgradeStat) { tower.baseStat };
        foreach (TowerStat s in stats)
        {
            s.shootObject = shot.transform;
            if (tower.unitName == "Cannon") s.crit = new Critical { chance = 0.2f, dmgMultiplier = 2 };
            if (tower.unitName == "IceTower")
            {
                s.slow = new Slow { slowFactor = 0.5f, duration = 2, probability = 1 };
                s.stun = new Stun { duration = 1, chance = 0.2f };
                s.buff.effect = (GameObject)Resources.Load("Prefabs/Effect/Frozen");
            }
            if (tower.unitName == "FireTower") s.dot = new Dot { damage = 1, interval = 0.5f, duration = 2 };
            if (tower.unitName == "GoldTower") s.instantKill.chance = 0.05f;
            if (tower.unitName == "SaltTower") s.weakEffect = new WeakEffect { damage = 0.3f, duration = 3, probability = 0.3f };
        }
        if (tower.unitName == "Catapult")
        {
            shot.explodeRange = 1;
            shot.hitEffect = (GameObject)Resources.Load("Prefabs/Effect/Blast");
        }
        TowerStat top = tower.upgradeStat[tower.upgradeStat.Length - 1];
        top.strengthen.Damage = top.damage / 2;
        top.strengthen.Cooldown = top.cooldown / 4;
    }

    // A body the bridges draw above or below; it comes in invincible, up to the map's zone.
    public static void Creep(UnitCreep creep)
    {
        creep.invincible = true;
        Parts.Node(creep.transform, "BodyBase").AddComponent<SpriteRenderer>().sprite = new Sprite { name = creep.unitName };
    }

    // On every map a zone that ends a creep's invincibility; on a level with a teleporter its inlet on the road's first
    // bend and its outlet on a way out as long as the rest of the road.

    public static void Map(int id, Transform map)
    {
        Zone<InvincibleState>(map, new Vector3(-2, 0, 3));
        if (Global.DB.GetLevelTeleporterByLevelID(id) == null) return;
        PathTD exit = Parts.Add<PathTD>(map, "TeleporterPath");
        exit.waypoints = new[] { Waypoint(exit, new Vector3(2, 0, 4.5f)), Waypoint(exit, new Vector3(2, 0, -5.5f)) };
        DebugShowSelfTD inlet = map.GetComponentsInChildren<PathTD>(true)[0].waypoints[1].gameObject.AddComponent<DebugShowSelfTD>();
        inlet.IsInlet = true;
        inlet.OutletSelfTD = exit.waypoints[0].gameObject.AddComponent<DebugShowSelfTD>();
        inlet.gameObject.AddComponent<Trigger>();
        inlet.OutletSelfTD.gameObject.AddComponent<Trigger>();
    }

    static Transform Waypoint(PathTD path, Vector3 pos)
    {
        Transform point = Parts.Node(path.transform, "Waypoint").transform;
        point.localPosition = pos;
        return point;
    }

    // The food count beside the energy (from level 4 on), the boost's effect and the upgrade marks.
    public static void Scene(Main main)
    {
        UINGUI ui = main.uiNGUI.GetComponent<UINGUI>();
        ui.uiTowerInfo.SuperTurretEffect = (GameObject)Resources.Load("Prefabs/Effect/SuperTurret");
        TowerVegetable food = Parts.Add<TowerVegetable>(ui.uiHUD.transform.Find("Center"), "TowerVegetable");
        food.labelCount = Parts.Label(food.transform, "Count", "");
        UpgradeReminderManager marks = Parts.Add<UpgradeReminderManager>(main.transform, "UpgradeReminderManager");
        marks.upgradeReminder = ((GameObject)Resources.Load("Prefabs/Effect/UpgradeReminder")).GetComponent<UpgradeReminder>();
    }

    // The engine's trigger contacts, seen from above: a creep coming inside this object's box (position and local scale)
    // sends OnTriggerEnter to the object's scripts, while the object's collider, if it has one, is enabled.
    public sealed class Trigger : MonoBehaviour
    {
        readonly List<UnitCreep> inside = new List<UnitCreep>();

        void Update()
        {
            Collider own = GetComponent<Collider>();
            Vector3 half = transform.localScale * 0.5f;
            foreach (UnitCreep creep in FindObjectsOfType<UnitCreep>())
            {
                Vector3 d = creep.transform.position - transform.position;
                bool now = (own == null || own.enabled) && Mathf.Abs(d.x) <= half.x && Mathf.Abs(d.z) <= half.z;
                if (now == inside.Contains(creep)) continue;
                if (!now) inside.Remove(creep);
                else
                {
                    inside.Add(creep);
                    gameObject.SendMessage("OnTriggerEnter", creep.GetComponent<Collider>());
                }
            }
        }
    }

    // The end of an effect's animation clip: its event, half a second of game time after the object shows.
    public sealed class AnimationEnd : MonoBehaviour
    {
        public string message;
        float played;

        void OnEnable() { played = 0; }

        void Update()
        {
            if (played > 0.5f || (played += Time.deltaTime) <= 0.5f) return;
            gameObject.SendMessage(message, null);
        }
    }
}
