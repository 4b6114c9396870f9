/*
 * Plays battles in the map1-1 scene through Play's Battle and Type helpers and checks towers,
 * creeps and each level's props through statics such as GameControl, UINGUI, Global.Player,
 * ScoreManager and ResourceManager. Begin starts a level and waits out six seconds up to the first
 * creep; Build taps a platform and a tower button, then looks the tower up by its platform's
 * position, so a refused build comes back as null. FarTower gives an ice tower and the first
 * creep, and several tests call Hit on it directly to check effects without waiting for shots to
 * land. Energy figures follow a start of 150: an 80 ice tower leaves 70, a 50 cannon leaves 100.
 * Tests that boost with food reset the static TowerVegetable.currentVegetable in finally so it
 * does not carry into later tests.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

// The towers' jobs, played through the host in the "map1-1" scene.
public class TowersTests
{
    /// <summary>
    /// These prefixes join with object names to form both host command paths and GameObject.Find
    /// paths.
    /// </summary>
    const string Panel = "NGUI/Camera/Panel/", Platforms = "Scene/SceneItems/BuildPlatforms/";

    // Through the countdown up to the first creep.
    static void Begin(int level, Action save = null)
    {
        // save is handed to Battle; the tests use it to write player data such as unlocked land,
        // last level and food.
        Battle(level, save);
        Type("wait 6");
    }

    static UINGUI UI() { return UINGUI.instance; }
    /// <summary>
    /// Build compares tower positions with this platform transform's position.
    /// </summary>
    static Transform Platform(int id) { return GameObject.Find(Platforms + "BuildPlatform" + id).transform; }

    // Taps the platform and the tower's button; the tower standing there, if built.
    static UnitTower Build(int platform, int button, bool tap = true)
    {
        // tap is false when the test has already tapped the platform to read its buttons.
        if (tap) Type("tap " + Platforms + "BuildPlatform" + platform);
        Type("click " + Panel + "TowerButtons/Menu/ButtonTower" + button);
        // List.Find returns null when no tower stands on the platform, which is how a build
        // refused for short energy shows.
        return GameControl.GetAllTower().Find(t => t.transform.position == Platform(platform).position);
    }

    [Fact]
    public void ATapOpensThePanelOfWhatIsTappedAndTheNextTapClosesIt()
    {
        // The save writes land unlock data before the battle starts.
        Begin(3, () => Global.Player.SetPlayerData(PlayerDataType.LandUnLock, 1, 1, false));

        Type("tap " + Platforms + "BuildPlatform3");
        // A second tap on another platform closes the tower buttons rather than moving them to
        // platform 6.
        Assert.True(UI().uiTowerButtons.isOn);
        Type("tap " + Platforms + "BuildPlatform6");
        Assert.False(UI().uiTowerButtons.isOn);
        Assert.Null(GameObject.Find("Scene/ForbidPrompt"));

        // A ground tap shows the forbid prompt at (-0.5, 0, -0.5); on level 3 no upgrade tip is
        // shown, and the prompt is gone after 1 s.
        Assert.Contains("forbid", Type("tap Scene/SceneItems/Ground", "show Scene/ForbidPrompt"));
        Assert.Equal(new Vector3(-0.5f, 0, -0.5f), GameObject.Find("Scene/ForbidPrompt").transform.position);
        Assert.DoesNotContain("升级炮塔", Shown("NGUI/MessageTip"));
        Type("wait 1");
        Assert.Null(GameObject.Find("Scene/ForbidPrompt"));

        Type("tap " + Platforms + "SeedLand1");
        Assert.True(UI().uiSeedPanel.isOn);
        // The ground tap first closes the seed panel, then SeedLand2 opens the buy panel in its
        // place.
        Type("tap Scene/SceneItems/Ground", "tap " + Platforms + "SeedLand2");
        Assert.False(UI().uiSeedPanel.isOn);
        Assert.True(UI().uiSeedLandBuyPanel.isOn);

        // Tapping a creep selects it, marks it with an effect and closes the buy panel.
        Assert.Contains("select-creep", Type("tap Mouse(Clone)", "show NGUI/SelectCreepEffect"));
        Assert.False(UI().uiSeedLandBuyPanel.isOn);
        Assert.Same(GameObject.Find("Mouse(Clone)").GetComponent<UnitCreep>(), GameControl.GetSelectedCreep());

        UnitTower tower = Build(1, 1);
        Assert.Null(GameObject.Find(Panel + "TowerInfo"));
        // TowerInfo exists only once the tower is tapped; it lists the 50 price and a sell value
        // of 25, half of it.
        Assert.Contains("icon_05_01\n50\nButtonSell\n25\n", Type("tap Cannon(Clone)", "show " + Panel + "TowerInfo"));
        Assert.Same(tower, UINGUI.selectedTower);
    }

    [Fact]
    public void OnLevelTwoAForbiddenTapTipsUpgradingAndTheTutorialLetsOnlyItsPlatformBeTapped()
    {
        // Level 2 runs the tutorial, so Battle is used without Begin's six-second wait.
        Battle(2);
        string output = Type("wait 1", "tap Scene/SceneItems/Ground", "show Scene/ForbidPrompt", "show NGUI/MessageTip");
        Assert.Contains("forbid", output);
        Assert.Contains("升级炮塔比建新炮塔能获得更高攻击", output);

        // Some 12.5 s in, the tutorial lets neither platform 3 nor the ground react: no buttons
        // and no prompt.
        Type("wait 11.5", "tap " + Platforms + "BuildPlatform3", "tap Scene/SceneItems/Ground");
        Assert.False(UI().uiTowerButtons.isOn);
        Assert.Null(GameObject.Find("Scene/ForbidPrompt"));
        Type("tap " + Platforms + "BuildPlatform2");
        Assert.True(UI().uiTowerButtons.isOn);
        // During the tutorial only the first tower button exists.
        Assert.Null(GameObject.Find(Panel + "TowerButtons/Menu/ButtonTower2"));
        Type("click " + Panel + "TowerButtons/Menu/ButtonTower1");
        // The new tower is told apart by level 1 from level 2's default level 2 tower; building it
        // leaves 70 energy.
        Assert.Equal(Platform(2).position, GameControl.GetAllTower().Find(t => t.GetLevel() == 1).transform.position);
        Assert.Equal(70, Energy());
    }

    [Fact]
    public void ATowerIsBuiltForItsPriceAndItsButtonIsGreyWhenEnergyIsShort()
    {
        Begin(3);
        string buttons = Type("tap " + Platforms + "BuildPlatform3", "show " + Panel + "TowerButtons");
        // With 150 energy the three towers cost 50, 70 and 80 and none is grey.
        Assert.Contains("Cannon\n50\nButtonTower1\nCatapult\n70\nButtonTower1\nIceTower\n80\n", buttons);
        Assert.DoesNotContain("grey", buttons);
        UnitTower ice = Build(3, 3, false);
        Assert.Equal("IceTower", ice.unitName);
        Assert.Equal(70, Energy());
        // The range ring is shown 1.8 s after building and gone by 2.0 s.
        Assert.Contains("range", Type("wait 1.8", "show " + ice.name));
        Assert.DoesNotContain("range", Type("wait 0.2", "show " + ice.name));

        buttons = Type("tap " + Platforms + "BuildPlatform6", "show " + Panel + "TowerButtons");
        // Left with 70, the 80 ice button is grey while the 70 catapult is not; buying it leaves
        // 0, so the 50 cannon is refused.
        Assert.Contains("Catapult\n70\nButtonTower1\nIceTower\n80\ngrey\n", buttons);
        Assert.NotNull(Build(6, 2, false));
        Assert.Equal(0, Energy());
        Assert.Null(Build(1, 1));
        Assert.Equal(2, GameControl.GetAllTower().Count);
    }

    [Fact]
    public void TowersShootTheCreepsInRangeWhichDieAndPay()
    {
        Begin(3);
        // Crit chance 0 keeps the cannon's damage fixed.
        Build(1, 1).baseStat.crit.chance = 0;
        bool hit = false;
        // 45 steps of 0.1 s give the cannon 4.5 s; at no step may more than one hit effect exist.
        for (int i = 0; i < 45; i++)
        {
            hit |= Type("wait 0.1", "show Hit(Clone)").StartsWith("Hit");
            Assert.True(UnityEngine.Object.FindObjectsOfType<ShootHitEffect>().Length <= 1);
        }
        Assert.True(hit);
        Assert.Equal(1, ScoreManager.GetTotalCreepKill());
        // 150 minus the 50 cannon leaves 100, plus 5 for the one kill.
        Assert.Equal(100 + 5, Energy());
    }

    // The tower on a platform far from the road, hitting the first creep as its shots would.
    static UnitTower FarTower(out UnitCreep creep)
    {
        // The first creep is taken before the 2.5 s wait, and the ice tower on button 3 then goes
        // on platform 5.
        Begin(3);
        creep = GameControl.GetAllCreep()[0];
        Type("wait 2.5");
        return Build(5, 3);
    }

    [Fact]
    public void SlowsDoNotAddUp()
    {
        UnitCreep creep;
        UnitTower ice = FarTower(out creep);
        // Two hits 1 s apart leave the speed at 0.5, not 0.25; the slow then lasts past 1.5 s but
        // ends by 2.1 s after the second hit.
        ice.Hit(creep);
        Type("wait 1");
        ice.Hit(creep);
        Assert.Equal(0.5f, creep.moveSpeed);
        Type("wait 1.5");
        Assert.Equal(0.5f, creep.moveSpeed);
        Type("wait 0.6");
        Assert.Equal(1f, creep.moveSpeed);
    }

    [Fact]
    public void AClonedStatKeepsItsShotItsSettingsAndItsSlow()
    {
        UnitCreep creep;
        UnitTower ice = FarTower(out creep);
        // baseStat is changed in place and then cloned, so the clone must carry the shoot object,
        // these settings and the slow flag.
        TowerStat stat = ice.baseStat;
        stat.damageShieldOnly = true;
        stat.fireAnimationSpeed = stat.defenseDuration = 2;
        stat.strengthen.Slow.isSlow = false;
        ice.baseStat = stat.Clone();
        Assert.Same(stat.shootObject, ice.baseStat.shootObject);
        Assert.True(ice.baseStat.damageShieldOnly);
        Assert.Equal(2f, ice.baseStat.fireAnimationSpeed);
        Assert.Equal(2f, ice.baseStat.defenseDuration);
        // Even with isSlow false on the clone, the hit still halves the creep's speed.
        Assert.False(ice.baseStat.strengthen.Slow.isSlow);
        ice.Hit(creep);
        Assert.Equal(0.5f, creep.moveSpeed);
    }

    [Fact]
    public void AHitBringsItsLevelsEffects()
    {
        UnitCreep creep;
        UnitTower ice = FarTower(out creep);
        TowerStat stat = ice.baseStat;
        // Crit and stun are made certain, and a dot of 1 every 0.5 s for 1 s and a weak effect are
        // added.
        stat.crit.chance = stat.stun.chance = 1;
        stat.dot = new Dot { damage = 1, interval = 0.5f, duration = 1 };
        stat.weakEffect = new WeakEffect { damage = 0.2f, duration = 1.5f, probability = 1 };
        ice.Hit(creep);
        Vector3 at = creep.transform.position;
        // Straight after the hit the creep has 4 HP; at 0.5 s it is frozen and has not moved.
        Assert.Equal(4f, creep.GetCurrentHP());
        Type("wait 0.5");
        Assert.NotNull(creep.transform.Find("Frozen(Clone)"));
        Assert.Equal(at, creep.transform.position);
        Type("wait 0.7");
        Assert.Null(creep.transform.Find("Frozen(Clone)"));
        Assert.NotEqual(at, creep.transform.position);
        // By 1.2 s the freeze is gone, the creep moves again and the dot has taken it from 4 to 2.
        Assert.Equal(2f, creep.GetCurrentHP());
        Type("wait 0.5");
        Assert.Equal(4f, creep.GetCurrentHP());

        // With instant kill certain and crit off, one hit kills.
        stat.instantKill.chance = 1;
        stat.crit.chance = 0;
        ice.Hit(creep);
        Assert.True(creep.dead);
    }

    [Fact]
    public void UpgradeTakesItsPriceSellGivesHalfBackAndMarksShowWhatCanBeUpgraded()
    {
        Begin(3);
        // With 100 energy left after the cannon, the upgrade mark appears on it within 0.1 s.
        UnitTower tower = Build(3, 1);
        Type("wait 0.1");
        Assert.Equal(tower.transform.position, GameObject.Find("UpgradeReminder(Clone)").transform.position);
        Type("tap " + tower.name, "click " + Panel + "TowerInfo/ButtonUpgrade");
        Assert.Equal(2, tower.GetLevel());
        // The upgrade costs 50, taking 100 to 50, and the mark goes since the next upgrade costs
        // 75.
        Assert.Equal(50, Energy());
        Assert.Contains("range", Shown(tower.name));
        Assert.Null(GameObject.Find("UpgradeReminder(Clone)"));
        // At level 2 the info lists the 75 upgrade and a sell value of 50.
        Assert.Contains("icon_05_04\n75\nButtonSell\n50\n", Type("tap " + tower.name, "show " + Panel + "TowerInfo"));
        Type("click " + Panel + "TowerInfo/ButtonUpgrade");
        // With 50 energy the 75 upgrade is refused and the level stays 2.
        Assert.Equal(2, tower.GetLevel());

        Type("tap " + tower.name, "click " + Panel + "TowerInfo/ButtonSell");
        // Selling gives 50 back, taking 50 to 100.
        Assert.Equal(100, Energy());
        Assert.Empty(GameControl.GetAllTower());
    }

    [Fact]
    public void ATowerAtItsTopLevelUsesOneFoodForItsBoost()
    {
        // Last level 5 and two of food 1 are saved; 500 energy pays for both upgrades to the cap.
        Begin(3, () => { Global.Player.SetPlayerLastLevel(5); Global.Player.SetPlayerData(PlayerDataType.Food, 1, 2, false); });
        try
        {
            ResourceManager.GetResourceList()[0].value = 500;
            UnitTower tower = Build(3, 1);
            Type("tap " + tower.name, "click " + Panel + "TowerInfo/ButtonUpgrade", "tap " + tower.name, "click " + Panel + "TowerInfo/ButtonUpgrade");
            Assert.True(tower.IsLevelCapped());
            Assert.Contains("PT-04\n0\n", Type("tap " + tower.name, "show " + Panel + "TowerInfo"));
            // At the cap the info shows food and count 0, and the damage is 8.
            Assert.Equal(8f, tower.GetDamage());

            string output = Type("click " + Panel + "TowerInfo/ButtonUpgrade", "show " + tower.name, "show " + Panel + "ScHUD/Center/TowerVegetable");
            Assert.Equal(1, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Food, 1));
            // The boost uses one of the two food 1, raises damage from 8 to 12 and sets the
            // cooldown to 0.75.
            Assert.Equal(12f, tower.GetDamage());
            Assert.Equal(0.75f, tower.GetCooldown());
            Assert.Contains("SuperTurret\nfood\n", output);
            Assert.EndsWith("\n1\n", output);
            // The food marker is gone 1.3 s later.
            Assert.DoesNotContain("food", Type("wait 1.3", "show " + tower.name));
        }
        finally { TowerVegetable.currentVegetable = 0; }
    }

    [Fact]
    public void BoostsTakeTheFirstFoodUntilItIsGoneThenTheNext()
    {
        // One of food 1 and two of food 2 are saved.
        Begin(3, () => { Global.Player.SetPlayerLastLevel(5); Global.Player.SetPlayerData(PlayerDataType.Food, 2, 2, false); Global.Player.SetPlayerData(PlayerDataType.Food, 1, 1, false); });
        try
        {
            ResourceManager.GetResourceList()[0].value = 500;
            UnitTower tower = Build(3, 1);
            // Four clicks give two upgrades and two boosts: the first boost takes the only food 1,
            // the second one of the two food 2.
            for (int i = 0; i < 4; i++) Type("tap " + tower.name, "click " + Panel + "TowerInfo/ButtonUpgrade");
            Assert.Equal(0, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Food, 1));
            Assert.Equal(1, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Food, 2));
            Assert.Equal("1\n", Shown(Panel + "ScHUD/Center/TowerVegetable"));
        }
        finally { TowerVegetable.currentVegetable = 0; }
    }

    [Fact]
    public void TheLevelsDefaultTowerStandsOnItsPlatformAtItsLevel()
    {
        // Level 2's default tower is a level 2 cannon on platform 1, and its first cost entry is
        // 75.
        Battle(2);
        Type("wait 0.1");
        UnitTower tower = GameControl.GetAllTower()[0];
        Assert.Single(GameControl.GetAllTower());
        Assert.Equal("Cannon", tower.unitName);
        Assert.Equal(Platform(1).position, tower.transform.position);
        Assert.Equal(2, tower.GetLevel());
        Assert.Equal(75, tower.GetCost()[0]);
    }

    [Fact]
    public void LevelFivesBridgeSortsCreepsAndShowsOnItsTimerAndItsBombBlowsUpTheCreepsAround()
    {
        Begin(5);
        // The life is set to 100 before the minute-long waits below.
        GameControl.gameControl.playerLife = 100;
        Animator bridge = GameObject.Find("Bridge(Clone)").GetComponent<Animator>();
        UnitBomb bomb = GameObject.Find("Bomb(Clone)").GetComponent<UnitBomb>();
        Assert.Equal(Platform(4).position, bridge.transform.position);
        Assert.Equal(new Vector3(3, 0, -2.5f), bomb.transform.position);
        SpriteRenderer body = GameControl.GetAllCreep()[0].GetComponentInChildren<SpriteRenderer>();
        // The first creep's sort order is 7 at 9.4 s and 3 by 10.9 s.
        Type("wait 9.4");
        Assert.Equal(7, body.sortingOrder);
        Type("wait 1.5");
        Assert.Equal(3, body.sortingOrder);

        // The bomb can be selected like a creep; the catapult goes on platform 4, under the
        // bridge.
        Type("tap " + bomb.name);
        Assert.Same(bomb, GameControl.GetSelectedCreep());
        Build(4, 2);
        bool blast = false;
        // Within 1.5 s a blast shows, and at most one DeactivatorTime exists at a time.
        for (int i = 0; i < 15; i++)
        {
            blast |= Type("wait 0.1", "show Blast(Clone)").StartsWith("Blast");
            Assert.True(UnityEngine.Object.FindObjectsOfType<DeactivatorTime>().Length <= 1);
        }
        Assert.True(blast);
        Assert.True(bomb.GetCurrentHP() < 100);
        UnitCreep near = GameControl.GetAllCreep().Find(c => Vector3.Distance(c.transform.position, bomb.transform.position) < 1.5f);
        UnitCreep far = GameControl.GetAllCreep().Find(c => Vector3.Distance(c.transform.position, bomb.transform.position) > 2);
        // 100 damage sets off the bomb: the creep within 1.5 dies and the one beyond 2 lives.
        bomb.ApplyDamage(100);
        Assert.True(near.dead);
        Assert.False(far.dead);
        Assert.Contains("Death", Type("wait 0.2", "show Death(Clone)"));
        Assert.Null(GameObject.Find("Bomb(Clone)"));
        // The death effect is shown 0.2 s after the blast and gone 0.4 s later.
        Type("wait 0.4");
        Assert.Null(GameObject.Find("Death(Clone)"));

        float shown = 0;
        // Up to 1800 steps of 1/30 s, about 60 s, stop at the first frame the bridge's IsShow is
        // set; Time.time includes the earlier waits.
        for (int i = 0; i < 60 * 30 && shown == 0; i++)
        {
            Engine.Step(1f / 30);
            if (bridge.GetBool("IsShow")) shown = Time.time;
        }
        Assert.InRange(shown, 62, 64);
    }

    [Fact]
    public void ACreepEnteringTheInletComesOutAtTheOutletUntilTheTeleporterIsDestroyedAndBack()
    {
        Begin(3);
        TeleporterInfo inlet = GameObject.Find("TeleporterInlet(Clone)").GetComponent<TeleporterInfo>();
        // The inlet sits at (-2, 0, 0), the outlet at (2, 0, 4.5).
        Assert.Equal(new Vector3(-2, 0, 0), inlet.transform.position);
        Assert.Equal(new Vector3(2, 0, 4.5f), GameObject.Find("TeleporterOutlet(Clone)").transform.position);
        Assert.Equal(500f, inlet.HPAttribute.fullHP);
        UnitCreep first = GameControl.GetAllCreep()[0];
        Type("wait 5");
        // After 5 s the first creep has come out at the outlet's x = 2.
        Assert.Equal(2f, first.transform.position.x);
        Assert.InRange(first.transform.position.z, 4, 4.5f);

        Type("tap " + inlet.name);
        Assert.Same(inlet, GameControl.GetSelectedCreep());
        // 500 damage destroys both ends, and the next creep then stays on z = 0.
        inlet.ApplyDamage(500);
        Assert.Null(GameObject.Find("TeleporterInlet(Clone)"));
        Assert.Null(GameObject.Find("TeleporterOutlet(Clone)"));
        UnitCreep next = GameControl.GetAllCreep().Find(c => c.transform.position.z > 0.5f && c.transform.position.x < 0);
        Type("wait 1");
        Assert.Equal(0f, next.transform.position.z);

        Type("wait 9");
        // 10 s after it was destroyed the inlet is back at its full 500 HP.
        Assert.Equal(500f, GameObject.Find("TeleporterInlet(Clone)").GetComponent<TeleporterInfo>().GetCurrentHP());
        Type("wait 1.6");
        UnitCreep later = GameControl.GetAllCreep().Find(c => c.transform.position.z > 0.5f && c.transform.position.x < 0);
        // This waits at most 100 steps of 0.1 s, 10 s, for the creep to reach x >= 0.
        for (int i = 0; i < 100 && later.transform.position.x < 0; i++) Type("wait 0.1");
        Assert.True(later.transform.position.z > 4);
    }

    [Fact]
    public void APepperDemotesATowerTheInvincibleZoneEndsInvincibilityAndEnergyPopUpsGo()
    {
        Begin(3);
        UnitCreep creep = GameControl.GetAllCreep()[0];
        // The first 4 damage changes nothing and HP stays 10, but after 2.5 s the same damage
        // takes it to 6.
        creep.ApplyDamage(4);
        Assert.Equal(10f, creep.GetCurrentHP());
        Type("wait 2.5");
        creep.ApplyDamage(4);
        Assert.Equal(6f, creep.GetCurrentHP());

        // The cannon is upgraded to level 2 before the pepper is added.
        UnitTower tower = Build(5, 1);
        tower.Upgrade();
        PepperSkill pepper = new GameObject("Pepper").AddComponent<PepperSkill>();
        pepper.tower = tower;
        Type("wait 0.7");
        // The pepper drops the tower from level 2 to 1 between 0.7 and 0.9 s, then removes itself.
        Assert.Equal(2, tower.GetLevel());
        Type("wait 0.2");
        Assert.Equal(1, tower.GetLevel());
        Assert.Null(GameObject.Find("Pepper"));

        // 6 damage kills the creep at 6 HP; the "+5" energy pop-up shows and is gone 1 s later.
        creep.ApplyDamage(6);
        Assert.Contains("+5", Type("wait 0.1", "show " + Panel + "EnergyPanel"));
        Assert.DoesNotContain("+5", Type("wait 1", "show " + Panel + "EnergyPanel"));
    }

}
