// The battle's abilities: the catalogue (Prefabs/AbilityListPrefab, one Ability per AbilityInfo row) with each one's
// effect prefab, the scene's copies of it in the AbilityManager, the level's perks and the diamond purchase TDDiamond.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class BattleAbilities
{
    // With the battle prefabs (once per engine run).
    public static void Register()
    {
        AbilityListPrefab list = Parts.Prefab("Prefabs/AbilityListPrefab").AddComponent<AbilityListPrefab>();
        list.abilityList = Global.DB.GetAllAbilityInfo().ConvertAll(Ability);
    }

    // What the designer sets per ability: its effect, its target and its cooldown (12 s).
    static Ability Ability(AbilityInfo info)
    {
        GameObject effect = Parts.Prefab("Prefabs/Ability/" + info.AbilityName);
        Ability ability = new Ability
        {
            ID = info.AbilityInfoId, name = info.AbilityName, CNname = info.AbilityNameCN, iconName = info.AbilityIconName,
            iconUnavailableName = info.AbilityIconName + "-grey", diamondCount = info.Diamond, cooldown = 12, visualEffect = effect
        };
        switch (info.AbilityName)
        {
            case "Pingdiguo": effect.AddComponent<GuoSkill>(); break;
            case "RollingPin":
                effect.AddComponent<RollingPin>();
                effect.AddComponent<BoxCollider>();
                effect.AddComponent<BattleTowers.Trigger>();
                effect.transform.localScale = new Vector3(1.5f, 1, 1.5f);
                break;
            case "PotCover":
                effect.AddComponent<PotCoverSkill>().animator = effect.AddComponent<Animator>();
                Clip(effect, "Hit");
                Clip(effect, "PlayEnd");
                break;
            case "Freezing":
                Freezing freezing = effect.AddComponent<Freezing>();
                freezing.duration = 3;
                freezing.effect = (GameObject)Resources.Load("Prefabs/Effect/Frozen");
                freezing.srPetal = Renderers(effect.transform, "Petal", 3);
                freezing.Snow = Renderers(effect.transform, "Snow", 3);
                freezing.fog = Renderers(effect.transform, "Fog", 0);
                freezing.fog.AddComponent<SpriteRenderer>();
                break;
            case "RipeningAgent":
                ability.targetArea = AbilityTargetArea.Seed;
                Clip(Parts.Node(effect.transform, "Agent").AddComponent<RipeningAgent>().gameObject, "AnimatorPlayEnd");
                break;
            case "Lid":
                ability.targetArea = AbilityTargetArea.Tower;
                Lid lid = effect.AddComponent<Lid>();
                lid.defenseDuration = 10;
                lid.lidEffect = Effect("LidEffect", 10);
                break;
            case "Rag":
                ability.targetArea = AbilityTargetArea.Tower;
                Rag rag = effect.AddComponent<Rag>();
                rag.defenseDuration = 10;
                rag.ragEffect = Effect("RagEffect", 10);
                break;
            case "Temptation":
                ability.targetArea = AbilityTargetArea.Road;
                effect.AddComponent<Temptation>();
                Parts.Sprite(effect.transform, "body", "temptation");
                break;
            case "Shield":
                ability.targetArea = AbilityTargetArea.EmptySpace;
                Shield shield = effect.AddComponent<Shield>();
                shield.DefenseNumber = 3;
                shield.Duration = 10;
                break;
        }
        return ability;
    }

    static GameObject Renderers(Transform parent, string name, int count)
    {
        GameObject node = Parts.Node(parent, name);
        for (int i = 1; i <= count; i++) Parts.Node(node.transform, name + i).AddComponent<SpriteRenderer>();
        return node;
    }

    // A sprite that stays for seconds.
    static GameObject Effect(string name, float seconds)
    {
        GameObject effect = Parts.Prefab("Prefabs/Ability/" + name);
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<DeactivatorTime>().duration = seconds;
        return effect;
    }

    // The event of the effect's clip, at its end.
    static void Clip(GameObject go, string message) { go.AddComponent<BattleTowers.AnimationEnd>().message = message; }

    // The scene's part: copies of the catalogue in the ability manager (button i uses ability i), the perks beside
    // GameControl (locked until paid for) and UINGUI saying what they give.
    public static void Scene(Main main)
    {
        MethodInfo copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        main.abilityManager.GetComponent<AbilityManager>().activeAbilityList = Global.GetAllAbilityPrefab().abilityList.ConvertAll(a => (Ability)copy.Invoke(a, null));
        main.gameControl.AddComponent<PerkManager>().perkList = new List<Perk>
        {
            new Perk { name = "Life regeneration", costs = new[] { 100 }, lifeRegen = 1, enableInlvl = true },
            new Perk { name = "Energy regeneration", costs = new[] { 100 }, resourceRegen = 2, enableInlvl = true },
            new Perk { name = "Wave bonus", costs = new[] { 100 }, lifeBonusWaveCleared = 1, enableInlvl = true }
        };
        main.uiNGUI.GetComponent<UINGUI>().showPerkMessage = true;
    }

    // The diamond purchase: the price and its diamonds sliding between LeftX and RightX, a dot per page, the arrows,
    // Buy and Close; the mask keeps taps off while they slide.
    public static void Diamond(Transform panel)
    {
        TDDiamond shop = Parts.Sprite(panel, "TDDiamond", "diamond-window").gameObject.AddComponent<TDDiamond>();
        Transform t = shop.transform;
        shop.dot1 = At(Parts.Sprite(t, "Dot1", "dot-bg").transform, -30);
        shop.dot2 = At(Parts.Sprite(t, "Dot2", "dot-bg").transform, 0);
        shop.dot3 = At(Parts.Sprite(t, "Dot3", "dot-bg").transform, 30);
        shop.dot = At(Parts.Sprite(t, "Dot", "dot").transform, -30).gameObject;
        shop.RMBsprite = Parts.Sprite(t, "RMB", "rmb").gameObject;
        shop.RMBlabel = Parts.Label(shop.RMBsprite.transform, "Label", "6元");
        shop.diamondSprite = Parts.Sprite(t, "Diamond", "diamond").gameObject;
        shop.diamondLabel = Parts.Label(shop.diamondSprite.transform, "Label", "60");
        shop.leftX = At(Parts.Node(t, "LeftX").transform, -400);
        shop.rightX = At(Parts.Node(t, "RightX").transform, 400);
        Parts.Button(t, "LeftButton", new EventDelegate(shop.LeftCilck));
        Parts.Button(t, "RightButton", new EventDelegate(shop.RightCilck));
        Parts.Label(Parts.Button(t, "BuyButton", new EventDelegate(shop.Buy)).transform, "Label", "购买");
        Parts.Button(t, "CloseButton", new EventDelegate(shop.Hide));
        shop.maskBox = Parts.Node(t, "MaskBox", false);
        shop.maskBox.AddComponent<BoxCollider>();
    }

    static Transform At(Transform t, float x)
    {
        t.localPosition = new Vector3(x, 0, 0);
        return t;
    }
}
