/*
 * Plays the game's tutorials through the Play host's text commands and checks three things: the
 * hint text under the tutorial camera, the tutorial progress kept in the save, and whether the
 * game is paused. Battle tests go through Play.Battle with a save edited by a callback, then set a
 * high life count so long waits cannot lose the level. Map tests build the save themselves in Map
 * and start from the main menu. Steps are separated by fixed waits, so each wait encodes how long
 * a tutorial step takes before its next hint is read.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// The tutorials, played through the host: the battle steps in "map1-1", the map steps on "LevelSelection".
public class TutorialsTests
{
    /// <summary>
    /// Path prefixes joined with child names for GameObject.Find and for the host's tap, click and
    /// show commands: NGUI buttons, build platforms and the tutorial's own objects.
    /// </summary>
    const string Panel = "NGUI/Camera/Panel/", Platforms = "Scene/SceneItems/BuildPlatforms/", Steps = "TutorialManage/Tutorial/";

    // A new save past lastLevel (changed by save), the program up to the main menu, then the level's battle with many lives.
    static void Battle(int level, int lastLevel = 1, Action save = null)
    {
        // The callback runs after the last level is set, so a test's save edit can override
        // anything, including the tutorial progress.
        Play.Battle(level, () => { Global.Player.SetPlayerLastLevel(lastLevel); if (save != null) save(); });
        // Set only after Play.Battle returns, on the running battle's GameControl, so 1000 lives
        // outlast every wait in these tests.
        GameControl.gameControl.playerLife = 1000;
    }

    /// <summary>
    /// Reads the Tutorial entry keyed by the type's int value; the tests compare it with the step
    /// reached, e.g. 2 after level 3's map tutorial.
    /// </summary>
    static int Progress(TutorialType type) { return Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)type); }

    static string Hints() { return Shown(Steps + "Camera"); }

    // Play goes on until the hint shows (at most a minute).
    static void Until(string hint)
    {
        // Each pass plays one second of game time, so 60 passes cap the wait at a minute; the
        // assert then fails with the last hint text.
        for (int i = 0; i < 60 && !Hints().Contains(hint); i++) Type("wait 1");
        Assert.Contains(hint, Hints());
    }

    static bool Paused() { return GameControl.IsPause(); }

    [Fact]
    public void OnLevelTwoATowerIsBuiltUpgradedAndSoldAsPointedAtAndThenTheWavesGoOn()
    {
        Battle(2);
        // The first hint appears within 12 s of the battle opening; show returns the tutorial
        // camera's text in the same call.
        Assert.Contains("点击这里", Type("wait 12", "show " + Steps + "Camera"));
        Type("tap " + Platforms + "BuildPlatform2", "wait 0.5");
        Assert.Contains("选择大炮", Hints());
        // The 3 s wait covers the build before the hint moves on to the built tower.
        Type("click " + Panel + "TowerButtons/Menu/ButtonTower1", "wait 3");
        Assert.Contains("点击炮塔", Hints());

        // While the upgrade is pointed at, selling is off.
        Type("tap " + Platforms + "BuildPlatform2", "click " + Panel + "TowerInfo/ButtonSell");
        // Captured while the tap has the tower selected, so its level can still be read after the
        // upgrade.
        UnitTower tower = GameControl.selectedTower;
        Assert.Contains("升级炮塔", Hints());
        Type("click " + Panel + "TowerInfo/ButtonUpgrade", "wait 5.5");
        // One upgrade, given 5.5 s, takes the tower from level 1 to 2.
        Assert.Equal(2, tower.GetLevel());
        Assert.Contains("点击炮塔", Hints());
        Assert.Equal(0, GameObject.Find(Steps + "Camera/RescindTower/Guide2").transform.position.z); // on the UI plane
        // With the upgrade done, the same tap and sell now go through and show the refund hint
        // while the game stays paused.
        Type("tap " + Platforms + "BuildPlatform2", "click " + Panel + "TowerInfo/ButtonSell", "wait 1");
        Assert.Contains("撤销返还一半能量", Hints());
        Assert.True(Paused());

        // After 4 s the tutorial camera is destroyed, and the battle is neither paused nor in
        // tutorial mode, so it is back in normal play.
        Type("wait 4");
        Assert.Null(GameObject.Find(Steps + "Camera"));
        Assert.Single(GameControl.GetAllTower());
        Assert.False(Paused() || GameControl.gameControl.IsTutorial);
    }

    [Fact]
    public void OnLevelSixTheRevelationSkipsOnTheTopTowerIsBoostedAndThePanIsGivenAndUsed()
    {
        // Two of food 1 give the top tower something to be boosted with; the no-dish test below
        // leaves this out.
        Battle(6, 6, () => Global.Player.SetPlayerData(PlayerDataType.Food, 1, 2));
        Assert.Contains("敌人来了", Type("wait 9.5", "show " + Steps + "Camera"));
        // Each SkipButton click moves the revelation on by one page; the 0.2 s wait lets the next
        // page load before it is read.
        Assert.Contains("炮塔旁边可以种菜", Type("click " + Steps + "Camera/SkipButton", "show " + Steps + "Camera"));
        Assert.Contains("点击顶级炮塔", Type("click " + Steps + "Camera/SkipButton", "wait 0.2", "show " + Steps + "Camera"));

        // The level starts with one tower, and it is the top tower that BuildPlatform1 holds.
        UnitTower tower = GameControl.GetAllTower()[0];
        float damage = tower.GetDamage();
        // On a top tower, ButtonUpgrade spends a dish instead of raising the level: damage goes up
        // and food 1 drops from 2 to 1.
        Type("tap " + Platforms + "BuildPlatform1", "click " + Panel + "TowerInfo/ButtonUpgrade", "wait 2.5");
        Assert.True(tower.GetDamage() > damage);
        Assert.Equal(1, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Food, 1));
        Assert.Equal(1, Progress(TutorialType.Scene));
        // The ability buttons stay hidden until the pan step gives the pan.
        Assert.Null(GameObject.Find(Panel + "AbilityButtons"));

        Until("点击平底锅");
        Assert.Equal(2, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 1));
        // Using the pan ends its step, which moves Scene progress from 1 to 2.
        Type("click " + Panel + "AbilityButtons/ButtonAbility1", "wait 2");
        Assert.Equal(2, Progress(TutorialType.Scene));
        Assert.False(Paused());
    }

    [Fact]
    public void OnLevelSixWithNoDishTheBoostIsSkippedAndTheWavesGoOn()
    {
        Battle(6, 6);
        // The same two skips as above; with no dish, the step after them must not be the boost.
        Type("wait 9.5", "click " + Steps + "Camera/SkipButton", "click " + Steps + "Camera/SkipButton", "wait 0.2");
        Assert.DoesNotContain("点击顶级炮塔", Hints());
        Type("wait 10");
        // Reaching wave 2 within 10 s shows the battle did not stall on the skipped step.
        Assert.True(SpawnManager.GetCurrentWaveID() >= 2);
    }

    [Fact]
    public void OnLevelSixWithTheCannonSoldInTheCountdownTheRevelationEndsAndTheWavesGoOn()
    {
        Battle(6, 6);
        // The cannon is sold at 2 s, before the revelation starts at 9.5 s, so the steps run with
        // no tower to point at.
        Type("wait 2", "tap Cannon(Clone)", "click " + Panel + "TowerInfo/ButtonSell", "wait 7.5");
        Assert.Empty(GameControl.GetAllTower());
        Assert.Contains("敌人来了", Hints());
        // The host's printed output for the skip must not mention an exception.
        Assert.DoesNotContain("Exception", Type("click " + Steps + "Camera/SkipButton", "wait 0.2"));
        Type("click " + Steps + "Camera/SkipButton", "wait 10");
        Assert.True(SpawnManager.GetCurrentWaveID() >= 2);
    }

    [Fact]
    public void OnLevelSixThePanStepPointsAtTheMiceOnceAndASkipEndsIt()
    {
        Battle(6, 6);
        Type("wait 9.5", "click " + Steps + "Camera/SkipButton", "click " + Steps + "Camera/SkipButton");
        // Each look at the hints plays 0.1 s; with Until's 1 s steps a second prompt's return goes unseen.
        for (int i = 0; i < 600 && !Hints().Contains("老鼠太多了"); i++) { }
        Type("click " + Steps + "Camera/SkipButton", "wait 0.5");
        Assert.DoesNotContain("老鼠太多了", Hints());
        Assert.Contains("点击平底锅", Hints());
    }

    [Fact]
    public void OnLevelSevenTheLandsShowAtTheFourthWaveAndASeedIsSownNursedAndHarvestedIntoTheBasket()
    {
        Battle(7, 7);
        // The land object does not exist until the fourth wave.
        Assert.Null(GameObject.Find(Platforms + "BuildPlatform7/Land"));
        Type("wait 10");
        // Sets energy to exactly 60, so the later check for 120 is measured from this base.
        GameControl.GainResource(60 - Energy());
        Until("点击菜地");
        Assert.Equal(120, Energy());
        Assert.NotNull(GameObject.Find(Platforms + "BuildPlatform7/Land"));

        // Taps the platform and sows the first seed type; 1 s lets the seed appear before its hint
        // is read.
        Type("tap " + Platforms + "BuildPlatform7", "click " + Panel + "SeedPanel/Table/SeedTypeButton0", "wait 1");
        Assert.Contains("点击种子", Hints());
        Type("tap Seed1(Clone)");
        Transform upgrade = GameObject.Find(Panel + "SeedInfo/ButtonUpgrade").transform, hint = GameObject.Find(Steps + "Camera/SeedMaintain/Guide2").transform;
        // Each position is projected by its own camera (the tutorial's and NGUI's), and the
        // difference is taken in screen pixels.
        Vector3 onScreen = Tutorial.instance.GetUICamera().camera.WorldToScreenPoint(hint.position) - UINGUI.uiCam.WorldToScreenPoint(upgrade.position);
        // Within one pixel on both x and y counts as on the button; z is ignored.
        Assert.True(Mathf.Abs(onScreen.x) < 1 && Mathf.Abs(onScreen.y) < 1, "the hint is off the upgrade button by " + onScreen);
        // The upgrade nurses the seed, and a second tap after it harvests the seed.
        Type("click " + Panel + "SeedInfo/ButtonUpgrade", "wait 1", "tap Seed1(Clone)", "wait 0.5");
        Assert.Contains("食材放进了菜篮子", Hints());
        // Opening the seed list after the basket hint ends the tutorial within 3 s and closes the
        // basket.
        Type("wait 4", "click " + Panel + "ScHUD/Center/AnchorBottomLeft/SeedListButton", "wait 3");
        Assert.Null(GameObject.Find(Steps + "Camera"));
        Assert.Null(GameObject.Find(Panel + "FoodBasket"));
        Assert.False(Paused());
    }

    [Fact]
    public void OnLevelNineTheRipeningAgentGivenRipensTheSownSeed()
    {
        Battle(9, 9);
        Until("点击菜地");
        // 7.5 s covers the sowing and the hints before the ripening agent step.
        Type("tap " + Platforms + "BuildPlatform7", "click " + Panel + "SeedPanel/Table/SeedTypeButton0", "wait 7.5");
        Assert.Contains("点击催熟剂", Hints());
        Assert.Equal(2, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 5));

        Type("click " + Panel + "AbilityButtons/ButtonAbility5", "wait 2.5");
        // Using ability 5 ripens the first seed and moves Scene progress to 5.
        Assert.True(GameControl.GetAllSeed()[0].IsMature);
        Assert.Equal(5, Progress(TutorialType.Scene));
        Assert.False(Paused());
    }

    [Fact]
    public void OnLevelNineAfterTheRipeningStepASownSeedRipensAtOnce()
    {
        // Scene progress 5 marks the ripening step as passed before the battle opens.
        Battle(9, 9, () => Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)TutorialType.Scene, 5, false));
        Until("点击菜地");
        Type("tap " + Platforms + "BuildPlatform7", "click " + Panel + "SeedPanel/Table/SeedTypeButton0", "wait 0.5");
        // Half a second is enough here: the seed is already mature and no tutorial step is
        // showing.
        Assert.True(GameControl.GetAllSeed()[0].IsMature);
        Assert.Null(GameObject.Find(Steps + "Camera"));
        Assert.False(Paused());
    }

    [Fact]
    public void OnLevelEightTheTaskButtonIsTheOnlyButtonUntilTheTasksAreSeen()
    {
        Battle(8, 8);
        string hud = Panel + "ScHUD/Center/";
        Assert.Contains("点击查看任务", Type("wait 10", "show " + Steps + "Camera"));
        // The pause button is disabled while the task hint shows, so the pause click below has no
        // effect.
        Assert.False(GameObject.Find(hud + "AnchorTopUI/AnchorCenter/PauseButton").GetComponent<UIButton>().enabled);
        Type("click " + hud + "AnchorTopUI/AnchorCenter/PauseButton", "click " + hud + "AnchorBottomLeft/TaskButton", "wait 2.5");
        // Opening the tasks takes Scene progress to 3 and gives back the pause button.
        Assert.Equal(3, Progress(TutorialType.Scene));
        Assert.Null(GameObject.Find(Panel + "TaskTip"));
        Assert.False(Paused());
        Assert.True(GameObject.Find(hud + "AnchorTopUI/AnchorCenter/PauseButton").GetComponent<UIButton>().enabled);
    }

    // A new player's save at lastLevel with the menu id (changed by save), then Start on the main menu up to the map and the commands.
    static string Map(int lastLevel, int menu, Action save, params string[] commands)
    {
        // Each call starts from an empty persistent folder, so progress from an earlier Map call
        // in the same test does not carry over.
        Sandbox.NewPersistentFolder();
        // A save stamped with another version gets a new player's resources first, before level
        // and menu are set over them.
        if (Global.Player.GetVersion() != Global.PlayerVersion)
        {
            Global.Player.InitPlayerResource();
            Global.Player.SetVersion(Global.PlayerVersion);
        }
        Global.Player.SetPlayerLastLevel(lastLevel);
        Global.Player.SetMenu(menu);
        // These globals are static and outlive the save folder, so every run resets them to a
        // fresh start's values.
        Global.BackMapFromTDsceneByWin = Global.IsNextButDown = Global.IsDemo = false;
        Global.LastCameraPos = Vector3.zero;
        if (save != null) save();
        // Run starts the program and runs the commands, returning what the host printed.
        return Run(commands);
    }

    [Fact]
    public void OnLevelThreeTheMapOpensOnTheTutorialPointingAtTheLevelThenItsTasksAndStartIsHeldTillThenAndItDoesNotComeBack()
    {
        Map(3, 0, null, "wait 1");
        Assert.Contains("点击第3关", Hints());
        // While the map tutorial runs, the help button's collider is off.
        Assert.False(GameObject.Find("NGUI/LifeSystem/Anchor/Panel/HelpButton").GetComponent<Collider>().enabled);

        // This first press of Start is held: it raises the menu id to 1 and switches to the tasks
        // hint, and the scene stays on LevelSelection.
        Type("tap LevelButtons/levelbtn_3", "wait 1", "click NGUI/LevelInfoPanel/StartButton");
        Assert.Equal(1, Global.Player.GetMenuId());
        Assert.Contains("完成任务多拿奖励", Hints());
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        // After the 6 s task hint, Start opens the battle and Level progress reaches 2.
        Type("wait 6", "click NGUI/LevelInfoPanel/StartButton", "wait 1");
        Assert.Equal("map1-1", Application.loadedLevelName);
        Assert.Equal(2, Progress(TutorialType.Level));

        // A fresh run from the main menu with the same save must go straight to the battle, with
        // no tutorial step holding Start.
        Engine.Reset();
        Printed(() => Host.Run(new StringReader("click NGUI/MainPanel/StartButton\nwait 1\ntap LevelButtons/levelbtn_3\nwait 1\nclick NGUI/LevelInfoPanel/StartButton\nwait 1")));
        Assert.Equal("map1-1", Application.loadedLevelName);
    }

    [Fact]
    public void OnTheWayToLevelFourTheDishIsCookedAsPointedAtAndTheMenuOpensAndTheHeadWalksOn()
    {
        // After level 3's win the head waits at the dish request on level 3's way.
        Map(4, 1, () => Global.BackMapFromTDsceneByWin = true, "wait 5", "tap LevelButtons/levelbtn_3/Roadblock", "wait 4");
        Assert.Contains("点击去做", Hints());
        Type("click NGUI/LevelCookPanel/CookButton", "wait 1");
        Assert.Contains("食材不够, 点击购买", Hints());
        // The cook panel's exit is disabled until the dish is cooked.
        Assert.False(GameObject.Find("NGUI/FoodCooking/ExitButton").GetComponent<Collider>().enabled);

        string buy = "click NGUI/FoodCooking/Cooking/FoodMaterialContent/FoodMaterial11/BuyButton";
        // Two purchases of material 11 give enough to cook; after that the hint points at Start.
        Type(buy, buy, "wait 1");
        Assert.Contains("点击开始烹饪", Hints());
        // Cooking plus the walk fit in 15 s: Level progress 3 and menu id 2 enable the cook
        // button, and the head stands on level 4 at x 9, y 1.
        Type("click NGUI/FoodCooking/Cooking/StartButton", "wait 15");
        Assert.Equal(3, Progress(TutorialType.Level));
        Assert.Equal(2, Global.Player.GetMenuId());
        Assert.Contains("cook-1", Shown("NGUI/ToolPanel/Panel"));
        Assert.Contains("roadblock-done", Shown("LevelButtons/levelbtn_3/Roadblock"));
        Assert.Equal(new Vector3(9, 1, 0), GameObject.Find("LevelButtons/Head").transform.position);
    }

    [Fact]
    public void OnLevelFiveTheMapOpensTheBackpackWhereOnlyTheFirstMaterialCanBeSoldTillItIsShown()
    {
        // Level progress 3 and menu id 3 skip the tutorials before the backpack.
        Map(5, 3, () => Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)TutorialType.Level, 3, false), "wait 5");
        Assert.Contains("点击出售", Hints());
        string table = "NGUI/Backpack/MaterialPanel/Table/";
        Type("click " + table + "Material1/SellButton");
        Assert.Equal(2, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Material, 1));

        // Selling the later material ends the step: Level progress 4 and the backpack closes.
        Type("click " + table + "Material25/SellButton", "wait 4");
        Assert.Equal(4, Progress(TutorialType.Level));
        Assert.Null(GameObject.Find("NGUI/Backpack"));
    }

    [Fact]
    public void OnLevelSixTheCookbookIsShownDishByDishAndClosesAfterTheClock()
    {
        // Menu id 4 lets the cookbook open; its close button stays disabled during the step.
        Map(6, 4, null, "click NGUI/ToolPanel/Panel/CookbookButton", "wait 1");
        Assert.Contains("这道菜的样子", Hints());
        Assert.False(GameObject.Find("NGUI/FoodSelect/CloseButton").GetComponent<Collider>().enabled);
        // Each skip shows the next dish page; 0.1 s lets the page change.
        Type("click " + Steps + "Camera/SkipButton", "wait 0.1", "click " + Steps + "Camera/SkipButton", "wait 0.1");
        Assert.Contains("它的美味值", Hints());
        // The step closes by itself after its clock, setting Level progress 5 and turning help
        // back on.
        Type("wait 7");
        Assert.Equal(5, Progress(TutorialType.Level));
        Assert.Null(GameObject.Find("NGUI/FoodSelect"));
        Assert.True(GameObject.Find("NGUI/LifeSystem/Anchor/Panel/HelpButton").GetComponent<Collider>().enabled);
    }

    /// <summary>
    /// Level 1 gets 3 stars and level 2 the rest, so Stars(6) is 3 + 3 and Stars(5) is 3 + 2, with
    /// two of food 1.
    /// </summary>
    static void Stars(int stars)
    {
        Global.Player.SetPlayerData(PlayerDataType.LevelStars, 1, 3);
        Global.Player.SetPlayerData(PlayerDataType.LevelStars, 2, stars - 3);
        Global.Player.SetPlayerData(PlayerDataType.Food, 1, 2);
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)TutorialType.Level, 2); // level 3's map tutorial done
    }

    [Fact]
    public void WithSixStarsAndTwoDishesClosingTheCookPanelShowsHowToStrengthenATurret()
    {
        string close = "click NGUI/FoodCooking/ExitButton";
        // Closing the cook panel is what brings up the strengthen step.
        Map(3, 3, () => Stars(6), "click NGUI/ToolPanel/Panel/CookFoodButton", "wait 1", close, "wait 2");
        Assert.Contains("点击帮助看看炮塔", Hints());
        Type("click NGUI/LifeSystem/Anchor/Panel/HelpButton", "wait 1");
        Assert.Contains("炮塔的星级", Hints());
        // 14 s lets the whole star walkthrough play out, and Strengthen progress becomes 1.
        Type("wait 14");
        Assert.Equal(1, Progress(TutorialType.Strengthen));

        // Map starts a new folder, so with 5 stars the step is judged afresh and does not show.
        Map(3, 3, () => Stars(5), "click NGUI/ToolPanel/Panel/CookFoodButton", "wait 1", close, "wait 2");
        Assert.Null(GameObject.Find(Steps + "Camera"));
    }
}
