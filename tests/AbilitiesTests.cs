/*
 * Drives a battle through text commands (click, tap, drag, wait, show) and checks the ability bar,
 * each ability's effect, the perks and the diamond purchase against the saved player data and the
 * scene objects. Every test starts with Battle or Begin, which write the save in the setup lambda
 * handed to Play.Battle and wait out the countdown, so every later wait is battle time. Button,
 * Use, Count and Mask all address one bar slot by ability id. Creeps and Places take a snapshot of
 * the creeps, so a stun shows up as positions that don't change. Tests that set Billing.answer
 * restore it in a finally block, so a failed assertion cannot leave a paid answer in place for the
 * next test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

// The abilities' jobs, played through the host in the battle scene "map1-1".
public class AbilitiesTests
{
    /// <summary>
    /// UI paths below are built by plain concatenation onto Panel. Messages is the HUD area where
    /// toasts such as "Ability is on cooldown" or "Invalid position" are read.
    /// </summary>
    const string Panel = "NGUI/Camera/Panel/";
    const string Messages = Panel + "ScHUD/Center";
    const string Diamond = Panel + "TDDiamond";
    // Ability ids (AbilityInfo rows), which are also their places in the bar.
    const int Wok = 1, Pin = 2, PotCover = 3, Freeze = 4, Ripening = 5, Lid = 6, Rag = 7, Lure = 8, Shield = 9;

    // A new save past level lastLevel with two of each ability given and the diamonds, then the level's battle through
    // its countdown (the bar shows from the second level on).
    static void Battle(int level, int diamonds = 0, int lastLevel = 3, params int[] skills)
    {
        // Each listed skill gets a count of 2 in the save. That is why the tests expect 2 before a
        // use and 1 after it.
        Play.Battle(level, () =>
        {
            Global.Player.SetPlayerLastLevel(lastLevel);
            Global.Player.SetDiamond(diamonds);
            foreach (int id in skills) Global.Player.SetPlayerData(PlayerDataType.Skill, id, 2);
        });
        Type("wait 3");
    }

    // Level 1 (one road) up to its fourth mouse on the road.
    static void Begin(int diamonds, params int[] skills)
    {
        // lastLevel is always 3, so the ability bar exists even though the battle is level 1. The
        // test at the top of the bar section shows that lastLevel 1 leaves it out.
        Battle(1, diamonds, 3, skills);
        Type("wait 6");
    }

    /// <summary>
    /// Ids double as slot numbers: Shield (9) is ButtonAbility9.
    /// </summary>
    static string Button(int id) { return Panel + "AbilityButtons/ButtonAbility" + id; }
    /// <summary>
    /// Returns what the click printed, so a refusal can be asserted from the return value as well
    /// as from the HUD.
    /// </summary>
    static string Use(int id) { return Type("click " + Button(id)); }
    static int Count(int id) { return Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, id); }
    /// <summary>
    /// The Mask sprite's fill is the cooldown left. It is near 1 right after a use and near 0 once
    /// the cooldown has run out.
    /// </summary>
    static float Mask(int id) { return GameObject.Find(Button(id) + "/Mask").GetComponent<UISprite>().fillAmount; }
    /// <summary>
    /// Walks up to the root and joins the names with slashes. The tap then addresses this one creep
    /// by its full path, even though every mouse is named Mouse(Clone).
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
    static List<UnitCreep> Creeps() { return GameControl.GetAllCreep(); }
    static List<Vector3> Places(List<UnitCreep> creeps) { return creeps.ConvertAll(c => c.transform.position); }

    // A cannon built on the platform through the tower menu.
    static UnitTower Build(int platform)
    {
        string at = "Scene/SceneItems/BuildPlatforms/BuildPlatform" + platform;
        Type("tap " + at, "click " + Panel + "TowerButtons/Menu/ButtonTower1", "wait 0.5");
        // The new tower is matched by having exactly the platform's position. If the build was
        // refused, Find gives null.
        return GameControl.GetAllTower().Find(t => t.transform.position == GameObject.Find(at).transform.position);
    }

    // Up to the creep's spawn (level 4's first wave ends with a pepper and a spicy mouse).
    static void WaitFor(string creep)
    {
        // Gives up after 300 steps of 0.1 s (30 seconds of game time) without failing. The
        // caller's own asserts then catch a creep that never came.
        for (int i = 0; i < 300 && GameObject.Find(creep) == null; i++) Type("wait 0.1");
    }

    // Whether the tower hits the creeps near it within a second (they are given HP enough to last).
    static bool Shoots(UnitTower tower)
    {
        // Only creeps within 2 units count. The NotEmpty check fails the test instead of letting
        // an empty list return false.
        List<UnitCreep> near = Creeps().FindAll(c => Vector3.Distance(c.transform.position, tower.transform.position) < 2);
        Assert.NotEmpty(near);
        // With 1000 HP a single hit cannot kill, so a hit shows as HP below 1000 rather than as a
        // destroyed creep.
        near.ForEach(c => c.HPAttribute.HP = 1000);
        Type("wait 1");
        return near.Exists(c => c.GetCurrentHP() < 1000);
    }

    // The ability bar.

    [Fact]
    public void TheBarShowsEachAbilitysCountOrItsDiamondPriceFromTheSecondLevelOn()
    {
        Battle(1, lastLevel: 1);
        // With lastLevel 1 the bar is not built at all.
        Assert.Null(GameObject.Find(Button(1)));

        // The last line of a slot is the count held, or the diamond price when none is held. Pin
        // has 2, while Freezing (20) and Shield (15) show their prices.
        Battle(3, 0, 3, Pin);
        Assert.Equal("ButtonAbility1\nRollingPin\nmask\n2\n", Shown(Button(Pin)));
        Assert.Equal("ButtonAbility1\nFreezing\nmask\n20\n", Shown(Button(Freeze)));
        Assert.Equal("ButtonAbility1\nShield\nmask\n15\n", Shown(Button(Shield)));

        Global.Player.SetPlayerData(PlayerDataType.Skill, Freeze, 3);
        // The save was changed directly, so the bar is refreshed by hand before it is read again.
        UINGUI.instance.uiAbilityButtons.UpdateAllAbilityButtons();
        Assert.Equal("ButtonAbility1\nFreezing\nmask\n3\n", Shown(Button(Freeze)));
    }

    // Using an ability.

    [Fact]
    public void AnAbilityWithoutTargetFiresAtOnceUsesOneAndThenCoolsDown()
    {
        Begin(0, Pin);
        Use(Pin);
        // One use turns the sprite to its -grey form, fills the mask and takes the count from 2 to
        // 1.
        Assert.Equal("ButtonAbility1\nRollingPin-grey\nmask\n1\n", Shown(Button(Pin)));
        Assert.True(Mask(Pin) > 0.9f);
        Assert.Equal(1, Count(Pin));
        Assert.NotNull(GameObject.Find("RollingPin(Clone)"));

        // The refusal may print on the click or on the HUD, so both texts are searched. The count
        // must stay at 1.
        Assert.Contains("Ability is on cooldown", Use(Pin) + Shown(Messages));
        Assert.Equal(1, Count(Pin));
        // 14 seconds is past the twelve-second cooldown, so the plain sprite is back.
        Type("wait 14");
        Assert.Equal("ButtonAbility1\nRollingPin\nmask\n1\n", Shown(Button(Pin)));
        Assert.True(Mask(Pin) < 0.01f);
        Use(Pin);
        Assert.Equal(0, Count(Pin));
        // With the count at 0, the slot falls back to Pin's diamond price of 10.
        Assert.Contains("\n10\n", Shown(Button(Pin)));
    }

    [Fact]
    public void EachUseCoolsDownForItsTwelveSecondsOnly()
    {
        Begin(0, Wok);
        // A second use cools down in the same twelve seconds, so the cooldown does not grow from
        // one use to the next.
        for (int use = 0; use < 2; use++)
        {
            Use(Wok);
            Assert.Contains("pingdiguo-grey", Shown(Button(Wok)));
            Assert.True(Mask(Wok) > 0.9f);
            Type("wait 12");
            Assert.Contains("pingdiguo\n", Shown(Button(Wok)));
            Assert.True(Mask(Wok) < 0.01f);
        }
    }

    [Fact]
    public void WithNoneLeftTheDiamondPriceBuysAUseAndTooFewDiamondsOpenTheDiamondScreen()
    {
        // No skills are given. A Pin use therefore costs its price of 10, and 25 − 10 leaves 15.
        Begin(25);
        Use(Pin);
        Assert.Equal(15, Global.Player.GetDiamond());
        Assert.NotNull(GameObject.Find("RollingPin(Clone)"));

        // Freezing costs 20 and only 15 are left. No diamonds are taken, no effect spawns, and the
        // diamond screen opens at full scale with the game paused.
        Use(Freeze);
        Type("wait 0.3");
        Assert.Equal(15, Global.Player.GetDiamond());
        Assert.Equal(Vector3.one, GameObject.Find(Diamond).transform.localScale);
        Assert.True(GameControl.IsPause());
        Assert.Null(GameObject.Find("Freezing(Clone)"));
    }

    [Fact]
    public void ATargetedAbilityWaitsForATapOnItsTarget()
    {
        Begin(0, Lure);
        Use(Lure);
        Assert.Equal(2, Count(Lure));
        // A tap on a build platform is refused and costs nothing, so the count stays at 2.
        Assert.Contains("Invalid position", Type("tap Scene/SceneItems/BuildPlatforms/BuildPlatform1", "wait 0.2", "show " + Messages));
        Assert.Equal(2, Count(Lure));
        Assert.Null(GameObject.Find("Temptation(Clone)"));

        Use(Lure);
        // A second press before any tap cancels the aim, so the tap after it uses nothing. The
        // next press aims again, and its tap on a mouse uses one.
        Use(Lure);
        Type("tap Mouse(Clone)");
        Assert.Equal(2, Count(Lure));
        Use(Lure);
        Type("tap Mouse(Clone)");
        Assert.Equal(1, Count(Lure));
        Assert.Contains("Temptation-grey", Shown(Button(Lure)));
    }

    // The abilities' effects.

    [Fact]
    public void TheRollingPinRollsUpTheRoadAndHitsEachCreepOnceForAHundred()
    {
        Begin(0, Pin);
        // Two more seconds put more mice on the road. Only the creeps taken here are checked
        // afterwards.
        Type("wait 2");
        List<UnitCreep> creeps = Creeps();
        creeps.ForEach(c => c.HPAttribute.HP = 1000);
        Use(Pin);
        Type("wait 10");
        Assert.Null(GameObject.Find("RollingPin(Clone)"));
        // Each creep goes from 1000 to 900, so each was hit exactly once for 100. By then the pin
        // has run its course and is gone.
        Assert.All(creeps, c => Assert.Equal(900, c.GetCurrentHP()));
    }

    [Fact]
    public void ThePotCoverCrushesTheAttackingCreepsOnly()
    {
        Battle(4, 0, 4, PotCover);
        WaitFor("SpicyMouse(Clone)");
        Type("wait 2.5");
        // others holds every creep that is not a UnitCreepAttack. The count check proves that
        // exactly two attackers are on the road.
        List<UnitCreep> others = Creeps().FindAll(c => !(c is UnitCreepAttack));
        Dictionary<UnitCreep, Vector3> at = new Dictionary<UnitCreep, Vector3>();
        others.ForEach(c => at[c] = c.transform.position);
        Assert.Equal(others.Count + 2, Creeps().Count);
        Use(PotCover);
        Type("wait 0.6");
        // The attackers are past the invincible zone; the first cockroach may reach the chowhound meanwhile.
        others.RemoveAll(c => c == null);
        Assert.NotEmpty(others);
        // Only the others remain, so both attackers were removed. Each remaining creep still has
        // 15 HP and has moved, so it was neither hurt nor stopped.
        Assert.Equal(others, Creeps());
        Assert.All(others, c => { Assert.Equal(15, c.GetCurrentHP()); Assert.NotEqual(at[c], c.transform.position); });
        Assert.Null(GameObject.Find("PotCover(Clone)"));
    }

    [Fact]
    public void FreezingPausesTheGameThenStunsEveryCreep()
    {
        Begin(0, Freeze);
        Use(Freeze);
        List<UnitCreep> creeps = Creeps();
        List<Vector3> at = Places(creeps);
        int paused = 0;
        // Counts 0.1 s steps while the game reports a pause. The pause must last between 8 and 25
        // of them, and the creeps must not move meanwhile.
        for (; paused < 50 && GameControl.IsPause(); paused++) Type("wait 0.1");
        Assert.InRange(paused, 8, 25);
        Assert.Equal(at, Places(creeps));
        Type("wait 2.5");
        // Still unmoved 2.5 s after the pause, each with a Frozen(Clone) child. One more second
        // and they move again.
        Assert.Equal(at, Places(creeps));
        Assert.All(creeps, c => Assert.NotNull(c.transform.Find("Frozen(Clone)")));
        Type("wait 1");
        Assert.NotEqual(at, Places(creeps));
    }

    [Fact]
    public void TheWokStunsEveryCreep()
    {
        Begin(0, Wok);
        Use(Wok);
        List<UnitCreep> creeps = Creeps();
        List<Vector3> at = Places(creeps);
        // Same stun window as Freezing, but without the pause: still after 2.5 s, moving after 3.5
        // s.
        Type("wait 2.5");
        Assert.Equal(at, Places(creeps));
        Type("wait 1");
        Assert.NotEqual(at, Places(creeps));
    }

    // The pepper and the spicy mouse throw at the cannon they pass first, then at the one under the lid and the rag.
    [Fact]
    public void AttackingCreepsLockAndDemoteATowerButNeitherLockComesThroughTheLidAndTheRag()
    {
        Battle(4, 0, 4, Lid, Rag);
        // The 100 extra resource pays for two cannons and their upgrades.
        GameControl.GainResource(100);
        UnitTower bare = Build(2), covered = Build(3);
        bare.Upgrade();
        covered.Upgrade();
        // Renamed so that taps and Shown can tell it from the bare tower, which keeps the name
        // Cannon(Clone).
        covered.name = "Covered";
        WaitFor("PepperMouse(Clone)");
        Use(Lid);
        Type("tap Covered");
        Use(Rag);
        Type("tap Covered", "wait 1");
        Assert.Contains("pepper", Shown("Cannon(Clone)"));
        Type("wait 0.6");
        Assert.False(Shoots(bare));
        // Tapping the tower opens its info panel, the show captures it, and the second tap closes
        // it again. The expected lines are 50, the sell button, then 25.
        Assert.Contains("50\nButtonSell\n25\n", Type("tap Cannon(Clone)", "show " + Panel + "TowerInfo", "tap Cannon(Clone)"));

        Type("wait 6.5");
        Assert.True(Shoots(covered));
        // Six and a half seconds later the covered cannon still fires, keeps level 2 and carries
        // no pepper mark.
        Assert.Equal(2, covered.GetLevel());
        Assert.DoesNotContain("pepper", Shown("Covered"));
    }

    [Fact]
    public void TheLureSendsTheCreepsNearItBack()
    {
        Begin(0, Lure);
        UnitCreep creep = Creeps()[0];
        float walked = creep.GetDistanceMoved();
        Use(Lure);
        Type("tap " + PathOf(creep.transform), "wait 0.2");
        // The creep's distance moved drops by more than 0.5 within 0.2 s, so it was pushed back
        // along the road.
        Assert.True(creep.GetDistanceMoved() < walked - 0.5f);
        Assert.NotNull(GameObject.Find("Temptation(Clone)/body"));
        Type("wait 2.5");
        Assert.Null(GameObject.Find("Temptation(Clone)"));
    }

    [Fact]
    public void TheShieldKeepsTheLivesOfThreeCreepsThatGetThrough()
    {
        Begin(0, Shield);
        Type("wait 8");
        Use(Shield);
        int kept = 0;
        Action keep = () => kept++;
        // OnLifeDefense fires once for each life the shield keeps. The handler is removed in
        // finally so the static event does not carry it into later tests.
        GameControl.OnLifeDefense += keep;
        try
        {
            // Waits up to 15 seconds for the first life to be lost, starting from 10 lives.
            for (int i = 0; i < 30 && GameControl.GetPlayerLife() == 10; i++) Type("wait 0.5");
        }
        finally { GameControl.OnLifeDefense -= keep; }
        // Three lives kept and then the fourth creep through costs one, taking the life from 10 to
        // 9.
        Assert.Equal(3, kept);
        Assert.Equal(9, GameControl.GetPlayerLife());
    }

    [Fact]
    public void TheRipeningAgentRipensEverySeedAndIsKeptWhileNoneIsGrowing()
    {
        Begin(0, Ripening);
        Use(Ripening);
        // With no seed planted the use is refused and the count stays at 2.
        Assert.Equal(2, Count(Ripening));

        // Tapping SeedLand3 and choosing seed type 0 plants Seed1(Clone).
        Type("tap Scene/SceneItems/BuildPlatforms/SeedLand3", "click " + Panel + "SeedPanel/Table/SeedTypeButton0");
        UnitSeed seed = GameObject.Find("Seed1(Clone)").GetComponent<UnitSeed>();
        Assert.False(seed.IsMature);
        Use(Ripening);
        Type("wait 1");
        Assert.True(seed.IsMature);
        Assert.Equal(1, Count(Ripening));
    }

    // Perks.

    [Fact]
    public void UnlockedPerksGiveLifeForAClearedWaveAndLifeAndEnergyEachSecond()
    {
        Begin(0);
        // Life is lowered to 5 so that a gained life shows as 6.
        GameControl.gameControl.playerLife = 5;
        GameControl.GainResource(100);
        Assert.True(PerkManager.Unlock(2));
        // Resources start at 100 (the next test takes 50 away and sees 50). Adding 100 and paying
        // perk 2's price of 100 leaves 100.
        Assert.Equal(100, ResourceManager.GetResourceList()[0].value);
        string output = "";
        for (int i = 0; i < 5 && GameControl.GetPlayerLife() == 5; i++)
        {
            // Every creep is killed each second until a cleared wave gives the perk's life, for at
            // most 5 seconds.
            foreach (UnitCreep c in Creeps()) c.ApplyDamage(1000);
            output += Type("wait 1", "show " + Messages);
        }
        Assert.Equal(6, GameControl.GetPlayerLife());
        Assert.Contains("Generated 1 life!", output);

        GameControl.GainResource(100);
        Assert.True(PerkManager.Unlock(0));
        Type("wait 1");
        Assert.Equal(7, GameControl.GetPlayerLife());
        GameControl.GainResource(100);
        Assert.True(PerkManager.Unlock(1));
        int energy = ResourceManager.GetResourceList()[0].value;
        Assert.Contains("Generated 2 Cash!", Type("wait 1") + Shown(Messages));
        // At least 2 more energy, since kills may add more within the same second.
        Assert.True(ResourceManager.GetResourceList()[0].value >= energy + 2);
    }

    [Fact]
    public void APerkNeedsItsPriceAndGivesNothingWhileThePlayIsPaused()
    {
        Begin(0);
        GameControl.GainResource(-50);
        // At 50 resource perk 0 is not affordable: IsAvailable gives 4, and the failed unlock
        // takes nothing.
        Assert.Equal(4, PerkManager.GetAllPerks()[0].IsAvailable());
        Assert.False(PerkManager.Unlock(0));
        Assert.Equal(50, ResourceManager.GetResourceList()[0].value);

        GameControl.GainResource(50);
        Assert.True(PerkManager.Unlock(1));
        // A perk cannot be unlocked twice. Perk 1 cost 100, which leaves 0, and it adds nothing
        // over 2 paused seconds.
        Assert.False(PerkManager.Unlock(1));
        GameControl.GameParuse();
        Type("wait 2");
        Assert.Equal(0, ResourceManager.GetResourceList()[0].value);
    }

    // The diamond purchase.

    [Fact]
    public void TheDiamondScreenChoosesAPriceAndOnlyAPaidBillingGivesItsDiamonds()
    {
        Begin(0);
        Type("click " + Panel + "ScHUD/Center/AnchorTop/ButtonBuyDim", "wait 0.3");
        Assert.True(GameControl.IsPause());
        Assert.Contains("6元\ndiamond\n60\n", Shown(Diamond));

        // RightButton goes to the next price, and a left drag of 100 goes one price further.
        Type("click " + Diamond + "/RightButton", "wait 1.2");
        Assert.Contains("10元\ndiamond\n120\n", Shown(Diamond));
        Type("drag " + Diamond + " -100 0", "wait 1.2");
        Assert.Contains("20元\ndiamond\n300\n", Shown(Diamond));

        Type("click " + Diamond + "/BuyButton");
        // With the default Billing.answer of "0" the buy fails and no diamonds are given. Setting
        // "1" makes it succeed and adds the 300 shown.
        Assert.Contains("购买失败！", Shown("NGUI/MessageWindow"));
        Assert.Equal(0, Global.Player.GetDiamond());
        Billing.answer = "1";
        try { Type("click " + Diamond + "/BuyButton"); }
        finally { Billing.answer = "0"; }
        Assert.Contains("购买成功！", Shown("NGUI/MessageWindow"));
        Assert.Equal(300, Global.Player.GetDiamond());

        Type("click " + Diamond + "/CloseButton", "wait 0.3");
        // Closing the screen unpauses the game and scales the screen to zero.
        Assert.False(GameControl.IsPause());
        Assert.Equal(Vector3.zero, GameObject.Find(Diamond).transform.localScale);
    }

    [Fact]
    public void ASwipeRightGoesBackAPageAndTheFirstPageIsTheLeftmost()
    {
        Begin(0);
        Type("click " + Panel + "ScHUD/Center/AnchorTop/ButtonBuyDim", "click " + Diamond + "/LeftButton", "wait 1.2");
        Assert.Contains("6元\ndiamond\n60\n", Shown(Diamond));
        // LeftButton on the first page stays there. A left drag followed by a right drag comes
        // back to it, so the buy gives 60.
        Type("drag " + Diamond + " -100 0", "wait 1.2", "drag " + Diamond + " 100 0", "wait 1.2");
        Assert.Contains("6元\ndiamond\n60\n", Shown(Diamond));
        Billing.answer = "1";
        try { Type("click " + Diamond + "/BuyButton"); }
        finally { Billing.answer = "0"; }
        Assert.Equal(60, Global.Player.GetDiamond());
    }
}
