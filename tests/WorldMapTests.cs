/*
 * Checks the level-selection map by starting the program through Play.Run from a prepared save and
 * driving it with host commands. Each test then reads object positions, shown text and the save.
 * NewPlayer writes the save and resets the static Global flags that carry across scenes. A test
 * then sets the flags for its case (back after a win, Next pressed, a camera position) before Run
 * reads them on opening. At, CloudsAt and BattleOpened compare positions within a tolerance and
 * check the scene order in the printed output.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

// The world map's jobs, played through the host: the player opens the map with Start on the main menu.
public class WorldMapTests
{
    // A new save whose last level is lastLevel, past the map's tutorials, with the map's globals as a fresh start leaves them.
    static void NewPlayer(int lastLevel)
    {
        Sandbox.NewPersistentFolder();
        Global.Player.SetPlayerLastLevel(lastLevel);
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)TutorialType.Level, 5, false); // the map's tutorials seen
        // Static globals outlive scenes and tests, so each is reset to the value a fresh start
        // leaves.
        Global.BackMapFromTDsceneByWin = Global.IsNextButDown = Global.IsDemo = false;
        Global.LastCameraPos = Vector3.zero;
        Global.CurrentLevelId = 0;
    }

    /// <summary>
    /// GameObject.Find returns null for an absent or inactive object, so this throws instead of
    /// returning.
    /// </summary>
    static Transform Find(string path) { return GameObject.Find(path).transform; }

    static void At(string path, float x, float y)
    {
        Vector3 p = Find(path).position;
        // Only x and y are compared, within 0.01; the message gives the actual position.
        Assert.True(Math.Abs(p.x - x) < 0.01f && Math.Abs(p.y - y) < 0.01f, path + " at " + p.x + ", " + p.y);
    }

    static void CloudsAt(int level, float left, float right)
    {
        // Compared to two decimals on local x; in these tests -7/7 is a parted pair and -1/1 a
        // closed one.
        Assert.Equal(left, Find("Clouds/Cloud" + level + "/Left").localPosition.x, 2);
        Assert.Equal(right, Find("Clouds/Cloud" + level + "/Right").localPosition.x, 2);
    }

    // The battle scene opens through "loading" (whether the host builds it or not).
    static void BattleOpened(string output, int level)
    {
        int loading = output.IndexOf("scene: loading", StringComparison.Ordinal);
        // "map1-1" must come after "scene: loading", not merely anywhere in the output; the whole
        // output is the failure message.
        Assert.True(loading >= 0 && output.IndexOf("map1-1", loading, StringComparison.Ordinal) > 0, output);
        Assert.Equal(level, Global.CurrentLevelId);
        Assert.Equal("map1-1", Global.loadLevelName);
    }

    [Fact]
    public void TheMapOpensWhereLeftWithPassedLevelsOpenAndAfterAWinTheCloudsPartAndTheHeadWalksOn()
    {
        NewPlayer(3);
        // The camera position saved on leaving the map is where the map reopens.
        Global.LastCameraPos = new Vector3(4, 0, -10);
        Global.BackMapFromTDsceneByWin = true;
        string output = Run("show LevelButtons/levelbtn_3", "show LevelButtons/levelbtn_4");

        // InOrder matches these pieces in order: level 3 shows as current, level 4 as locked.
        InOrder(output, "scene: loading", "scene: LevelSelection", "level", "3", "current", "level", "4", "lock");
        Assert.Equal(new Vector3(4, 0, -10), Find("Main Camera").position);
        // Levels up to the last level, 3, are unlocked; 4 and 5 are not.
        Assert.Equal(new[] { true, true, true, false, false }, Array.ConvertAll(new[] { 1, 2, 3, 4, 5 },
            i => Find("LevelButtons/levelbtn_" + i).GetComponent<LevelSelect>().IsUnLocked));
        CloudsAt(2, -7, 7);
        CloudsAt(4, -1, 1);

        // The head walks from level 2 and waits at the roadblock for level 3's dish, until the cook panel lets it on.
        Type("drag Main Camera -61 0", "wait 4");
        Assert.Equal(5.13f, Find("Main Camera").position.x, 2);
        Vector3 stop = Find("LevelButtons/levelbtn_2/Roadblock/HeadPos").position;
        At("LevelButtons/Head", stop.x, stop.y);
        // The yellow roadblock means the head is waiting for level 2's dish.
        Assert.Equal("roadblock-yellow\n", Type("show LevelButtons/levelbtn_2/Roadblock/Arrived"));
        // Called directly in place of cooking the dish.
        LevelSelect.HeadObjGoOn();
        Type("wait 4");
        // Level n's button sits at x (n-1)*3, with y 1 for even n and -1 for odd, so level 3 is at
        // 6, -1.
        At("LevelButtons/Head", 6, -1);
        CloudsAt(3, -7, 7);
        CloudsAt(4, -1, 1);
        // The flag is cleared once the walk is done, so reopening the map does not repeat it.
        Assert.False(Global.BackMapFromTDsceneByWin);
    }

    // A reward node of each type on the way to the last level: the window shows it, gives it and is saved; OK lets the head on.
    [Theory]
    [InlineData(7, 0, "Material", "", 2)]
    [InlineData(8, 1, "Food", "", 1)]
    [InlineData(9, 2, "Ability", "Freezing\n×1\n获得了全体冰冻\n", 1)]
    [InlineData(5, 3, "Diamond", "×10\n", 10)]
    public void AtARewardNodeTheHeadStopsForTheRewardWindowAndGoesOnAfterOK(int lastLevel, int type, string node, string shown, int count)
    {
        // Each row gives lastLevel, an index into given, the window's node, its shown text and the
        // expected count; the last level's predecessor holds the reward.
        NewPlayer(lastLevel);
        Global.BackMapFromTDsceneByWin = true;
        Run("wait 4");
        Assert.Equal(shown, Shown("NGUI/RewardWindow/" + node));
        // Index 0 is material 1, 1 is food 2, 2 is skill 4, and 3 is diamonds.
        int[] given = { Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Material, 1), Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Food, 2),
            Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 4), Global.Player.GetDiamond() };
        Assert.Equal(count, given[type]);
        Assert.NotNull(Global.Player.GetRoadblockRecord(lastLevel - 1));

        Type("wait 2", "click NGUI/RewardWindow/OKButton", "wait 2");
        // The head walks on to the last level, e.g. lastLevel 8 gives x 21, y 1.
        At("LevelButtons/Head", (lastLevel - 1) * 3, lastLevel % 2 == 0 ? 1 : -1);
    }

    [Fact]
    public void ALevelShowsItsTasksAndRewardsAndStartsItsBattleThroughLoading()
    {
        NewPlayer(3);
        string output = Run("tap LevelButtons/levelbtn_3", "wait 1", "show NGUI/LevelInfoPanel");

        // Level number, tasks with their limits, then the rewards with counts and names, with
        // Start last.
        InOrder(output, "3", "1-lv3-01", "×1", "namber-kuang", "把1个大炮升到最高级", "Catapult", "3", "namber-kuang-red", "投石车不超过3个",
            "sc-11", "×2", "鸡肉", "sc-16", "×1", "辣椒", "StartButton");
        // The tip shows while the reward is pressed and prints nothing once it is released.
        Assert.Equal("鸡肉\nsc-11\n", Type("press NGUI/LevelInfoPanel/RewardPanel/Reward0", "show NGUI/TipPanel", "release", "show NGUI/TipPanel"));
        output = Type("click NGUI/LevelInfoPanel/StartButton");
        BattleOpened(output, 3);
        // Starting a level saves the camera's position for the map's return.
        Assert.Equal(new Vector3(0, 0, -10), Global.LastCameraPos);
        Assert.False(Global.PlayedOldLevel);
    }

    [Fact]
    public void WithNoLifeLeftStartOpensTheLivesPopupInstead()
    {
        NewPlayer(3);
        // No lives, with the refill clock starting now, so none come back during the test.
        Global.Player.SetLifeInfo(new LifeSystemInfo { lifeCount = 0, refillStart = DateTime.Now.Ticks });
        string output = Run("tap LevelButtons/levelbtn_2", "wait 1", "click NGUI/LevelInfoPanel/StartButton", "wait 1.5",
            "show NGUI/LevelInfoPanel", "show NGUI/LifeSystemUI3");

        // The level panel is closed and the lives popup shows instead, without leaving the map.
        InOrder(output, "no active object NGUI/LevelInfoPanel", "mask", "no-life");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void TheDemoButtonOpensLevel16InDemoMode()
    {
        NewPlayer(3);
        // The demo button opens level 16's panel; Start then loads it with IsDemo set.
        string output = Run("click NGUI/ToolPanel/DemoButton", "wait 1", "show NGUI/LevelInfoPanel/LevelIndex", "click NGUI/LevelInfoPanel/StartButton");

        InOrder(output, "16");
        Assert.True(Global.IsDemo);
        BattleOpened(output, 16);
    }

    /// <summary>
    /// Rows give the menu id, then the sprites for Help, CookFood, Cookbook, Backpack and Shop,
    /// where a name ending in 1 means enabled; e.g. id 2 leaves only the backpack off.
    /// </summary>
    [Theory]
    [InlineData(0, "help-1", "cook-2", "cookbook-2", "backpack-2", "shop-2")]
    [InlineData(1, "help-1", "cook-2", "cookbook-2", "backpack-2", "shop-2")]
    [InlineData(2, "help-1", "cook-1", "cookbook-1", "backpack-2", "shop-1")]
    [InlineData(3, "help-1", "cook-1", "cookbook-1", "backpack-1", "shop-1")]
    [InlineData(4, "help-1", "cook-1", "cookbook-1", "backpack-1", "shop-1")]
    public void ToolbarButtonsOpenWithTheMenuId(int menuId, params string[] sprites)
    {
        NewPlayer(3);
        Global.Player.SetMenu(menuId);
        string output = Run("show NGUI/ToolPanel/Panel");

        InOrder(output, sprites);
        // Each button's enabled state must match its sprite suffix.
        Assert.Equal(Array.ConvertAll(sprites, s => s.EndsWith("1")), Array.ConvertAll(new[] { "Help", "CookFood", "Cookbook", "Backpack", "Shop" },
            b => Find("NGUI/ToolPanel/Panel/" + b + "Button").GetComponent<UIButton>().enabled));
    }

    /// <summary>
    /// Rows give lastLevel, the starting menu id, the id after opening a level, and the sprite
    /// OnShowMenu then shows; e.g. last level 5 with id 2 raises it to 3, while id 1 stays at 1.
    /// </summary>
    [Theory]
    [InlineData(4, 1, 2, "cook-1")]
    [InlineData(5, 2, 3, "backpack-1")]
    [InlineData(6, 3, 4, "backpack-1")]
    [InlineData(5, 1, 1, "cook-2")]
    public void OpeningALevelRaisesTheMenuIdOnLastLevels4To6AndShowMenuOpensTheNewButtons(int lastLevel, int menuId, int raised, string sprite)
    {
        NewPlayer(lastLevel);
        Global.Player.SetMenu(menuId);
        Run("tap LevelButtons/levelbtn_1", "wait 1");
        Assert.Equal(raised, Global.Player.GetMenuId());

        // Called directly, as the map calls it when the menu id rises.
        ToolButtonPanel.instance.OnShowMenu();
        Assert.Contains(sprite, Type("show NGUI/ToolPanel/Panel"));
    }

    [Fact]
    public void TheToolbarsHelpOpensTheHelpPanel()
    {
        NewPlayer(3);
        Global.Player.SetMenu(1);
        string output = Run("click NGUI/ToolPanel/Panel/HelpButton", "wait 0.5", "show NGUI/HelpPanel/Pages/GamePage");

        InOrder(output, "GamePage1", "1", "/3");
    }

    [Fact]
    public void ResetWipesTheSaveAndGivesANewPlayersResources()
    {
        NewPlayer(5);
        // These values and menu id 3 must all be replaced by a new player's values.
        Global.Player.SetPlayerGold(1000);
        Global.Player.SetMenu(3);
        Global.Player.SetDiamond(50);
        Run("click NGUI/ToolPanel/ResetButton");

        Assert.Equal(300, Global.Player.GetPlayerGold());
        Assert.Equal(20, Global.Player.GetPlayerGrowthValue());
        Assert.Equal(0, Global.Player.GetDiamond());
        Assert.Equal(1, Global.Player.GetPlayerLastLevel());
        Assert.Equal(0, Global.Player.GetMenuId());
        Assert.Equal(2, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Material, 1));
        Assert.Equal(3, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Material, 16));
        Assert.Equal(1, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.ChowHoundUnLock, 1));
        Assert.Equal(Global.PlayerVersion, Global.Player.GetVersion());
    }

    [Fact]
    public void HomeGoesBackToTheMainMenuThroughLoading()
    {
        NewPlayer(3);
        string output = Run("click NGUI/ToolPanel/HomeButton", "wait 1", "show NGUI/MainPanel");

        // Home leaves through the loading scene and ends on Main with its Start button.
        InOrder(output, "scene: LevelSelection", "scene: loading", "scene: Main", "StartButton");
        Assert.Equal("Main", Application.loadedLevelName);
    }

    // Faults in the rules the map rests on.

    [Fact]
    public void AfterTheDemoALevelChosenOnTheMapIsNotPlayedInDemoMode()
    {
        NewPlayer(3);
        string output = Run("click NGUI/ToolPanel/DemoButton", "wait 1", "click NGUI/LevelInfoPanel/CloseButton",
            "tap LevelButtons/levelbtn_3", "wait 1", "click NGUI/LevelInfoPanel/StartButton");

        // Closing the demo level's panel must clear IsDemo before another level starts.
        Assert.False(Global.IsDemo);
        BattleOpened(output, 3);
    }

    [Fact]
    public void TheWalkAfterAWinHappensOnceAndPassesARoadblockWhoseDishIsAtHand()
    {
        NewPlayer(3);
        // One of food 1 is level 2's dish, so the head passes the roadblock without stopping.
        Global.Player.SetPlayerData(PlayerDataType.Food, 1, 1);
        Global.BackMapFromTDsceneByWin = true;
        Run("wait 5");
        At("LevelButtons/Head", 6, -1);
        Assert.Equal("roadblock-done\n", Type("show LevelButtons/levelbtn_2/Roadblock/Done"));

        // Home then Start reopens the map with the head still at level 3 and the clouds still
        // parted, so the walk is not replayed.
        Type("click NGUI/ToolPanel/HomeButton", "wait 1", "click NGUI/MainPanel/StartButton", "wait 1");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        At("LevelButtons/Head", 6, -1);
        CloudsAt(3, -7, 7);
    }

    [Fact]
    public void NextOnTheWinScreenOpensTheNextLevelAfterTheWalkOnlyOnce()
    {
        NewPlayer(3);
        Global.Player.SetPlayerData(PlayerDataType.Food, 1, 1);
        // Next was pressed on level 3's win screen, so the map should open level 3's panel only
        // after the walk.
        Global.BackMapFromTDsceneByWin = Global.IsNextButDown = true;
        Global.CurrentLevelId = 3;
        string output = Run("show NGUI/LevelInfoPanel", "wait 5", "show NGUI/LevelInfoPanel/LevelIndex");

        // The panel is absent on opening and shows level 3 after the 5 s walk.
        InOrder(output, "no active object NGUI/LevelInfoPanel", "3");
        // After closing, a round trip home must not reopen the panel.
        Type("click NGUI/LevelInfoPanel/CloseButton", "click NGUI/ToolPanel/HomeButton", "wait 1", "click NGUI/MainPanel/StartButton", "wait 2");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Assert.Null(GameObject.Find("NGUI/LevelInfoPanel"));
    }
}
