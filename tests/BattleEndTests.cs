/*
 * Plays a level and checks what happens around its end: lives spent or bought on restart and exit,
 * the task tip, the lose and win screens, the gift pack and the free lottery. Begin writes the
 * save in a setup lambda and waits for the first creep. Defend kills every creep each second and
 * learns the outcome through the static onGameOverE event. Lose forces a loss by setting the
 * player's life to 1. Tests undo Billing.answer and event handlers in finally blocks, because
 * later tests share that static state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// A battle's end, played through the host: the pause menu and the lives, the level tasks, the lose and
// win screens, the free lottery and the gift pack.
public class BattleEndTests
{
    const string Panel = "NGUI/Camera/Panel/";
    /// <summary>
    /// Ends in a slash so that button names can be appended.
    /// </summary>
    const string Pause = Panel + "PauseMenu/AnchorCenter/";
    const string Win = Panel + "GameOverWin";
    const string Lottery = Panel + "LotteryWindow";

    // A new save whose last level is 3 (or the level when lower), the program up to the main menu, then the level's
    // battle up to its first creep.
    static void Begin(int level, Action save = null)
    {
        Battle(level, () =>
        {
            // Math.Min means level 1 is played on a save that has not passed it.
            // ContinuousFailedNumber is reset because the gift pack offer depends on losses in a
            // row. The save lambda runs after these lines, so it can override them.
            Global.Player.SetPlayerLastLevel(Math.Min(level, 3));
            Global.ContinuousFailedNumber = 0;
            if (save != null) save();
        });
        Type("wait 6");
    }


    static int Lives() { return Global.Player.GetLifeInfo().lifeCount; }
    static int Material(int id) { return Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Material, id); }
    /// <summary>
    /// The first tower found. Callers use it only when one tower has been built.
    /// </summary>
    static UnitTower Cannon() { return GameObject.FindObjectOfType<UnitTower>(); }

    static void Build(int platform, int tower)
    {
        // The tower number picks the button in the tower menu.
        Type("tap Scene/SceneItems/BuildPlatforms/BuildPlatform" + platform, "click " + Panel + "TowerButtons/Menu/ButtonTower" + tower, "wait 0.5");
    }

    static void Upgrade(UnitTower tower)
    {
        // Taps the tower by its name, so it needs a name unique in the scene.
        Type("tap " + tower.name, "click " + Panel + "TowerInfo/ButtonUpgrade", "wait 1.5");
    }

    // Every creep is killed each second, for at most seconds or up to the end of the level; the outcome if it ended.
    static bool? Defend(int seconds)
    {
        bool? outcome = null;
        Action<bool> seen = won => outcome = won;
        // The handler is removed in finally so that it does not outlive the test on a static
        // event.
        GameControl.onGameOverE += seen;
        try
        {
            // Stops at the first outcome. If the level has not ended within seconds, the result
            // stays null.
            for (int i = 0; i < seconds && outcome == null; i++)
            {
                KillAll();
                Type("wait 1");
            }
        }
        finally { GameControl.onGameOverE -= seen; }
        return outcome;
    }

    // The next creep through ends the level; then the game-over effect, up to the lose screen.
    static void Lose()
    {
        // With life 1, the next creep that gets through ends the level. The click and the 11.5 s
        // of waiting let one through and play the effect.
        GameControl.gameControl.playerLife = 1;
        Type("click " + Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter/ButtonFF", "wait 8", "wait 3.5");
    }

    [Fact]
    public void AfterATowerRestartAndExitAskFirstThenCostALife()
    {
        Begin(3);
        Build(1, 1);
        Type("click " + Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter/SetSystemButton", "wait 0.5", "drag " + Pause + "SliderMusic -60 0");
        // A 60-pixel left drag on the slider sets the music volume to 0.4.
        Assert.Equal(0.4f, Global.Player.GetVolumeMusic(), 3);

        Type("click " + Pause + "RestartButton", "wait 0.5");
        Assert.Contains("退出将失去一条生命", Shown(Panel + "LifeSystemUI2"));
        // The confirmation replaces the pause menu. Closing it brings the menu back and no life is
        // spent.
        Assert.Null(GameObject.Find(Panel + "PauseMenu"));
        Type("click " + Panel + "LifeSystemUI2/Content/CloseButton");
        Assert.NotNull(GameObject.Find(Pause + "ExitButton"));
        Assert.Equal(5, Lives());

        Type("click " + Pause + "ExitButton", "wait 0.5", "click " + Panel + "LifeSystemUI2/Content/OkButton", "wait 0.5");
        // Exit confirmed with a tower built costs one life (5 to 4). The heart effect plays while
        // the battle scene is still loaded, and 1.5 s later the level selection opens.
        Assert.Equal(4, Lives());
        Assert.Contains("heart", Shown(Panel + "LostLifeHeartEffect"));
        Assert.Equal("map1-1", Application.loadedLevelName);
        Type("wait 1.5");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void WithoutATowerARestartIsFree()
    {
        Begin(3);
        Type("click " + Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter/SetSystemButton", "wait 0.5", "click " + Pause + "RestartButton", "wait 0.5");
        Assert.Equal("map1-1", Application.loadedLevelName);
        // With no tower built the restart asks nothing and the lives stay at 5.
        Assert.Equal(5, Lives());
        Assert.Equal("map1-1", Global.loadLevelName);
    }

    [Fact]
    public void WithNoLifeLeftARestartGoesThroughBuyingOneWithDiamonds()
    {
        Begin(3, () =>
        {
            // Zero lives and 10 diamonds, with the refill just started.
            Global.Player.SetLifeInfo(new LifeSystemInfo { lifeCount = 0, refillStart = DateTime.Now.Ticks });
            Global.Player.SetDiamond(10);
        });
        Build(1, 1);
        Type("click " + Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter/SetSystemButton", "wait 0.5", "click " + Pause + "RestartButton", "wait 0.5");
        Assert.Contains("no-life", Shown(Panel + "LifeSystemUI3"));
        Type("click " + Panel + "LifeSystemUI3/Content/AddButton", "wait 0.5");
        // Five empty hearts, and then the texts 8, 1, 10 and 0 in that order.
        InOrder(Shown(Panel + "LifeSystemUI1"), "heart-empty", "heart-empty", "heart-empty", "heart-empty", "heart-empty", "8", "1", "10", "0");

        Type("click " + Panel + "LifeSystemUI1/BuyButton");
        Assert.Equal(1, Lives());
        // One life bought for 8 diamonds: 10 − 8 = 2.
        Assert.Equal(2, Global.Player.GetDiamond());
        InOrder(Shown(Panel + "LifeSystemUI1"), "heart", "heart-empty", "2", "1");
        Type("click " + Panel + "LifeSystemUI1/CloseButton", "wait 2");
        // Closing the window restarts the level, which spends the bought life, and the countdown
        // shows again.
        Assert.Equal(0, Lives());
        Assert.Equal("map1-1", Global.loadLevelName);
        Assert.Equal("map1-1", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find(Panel + "CountDownPanel"));
    }

    [Fact]
    public void OnTheMapTheLivesBarShowsLivesRefillAndDiamondsAndALifeIsBoughtThere()
    {
        // Starts from the main menu rather than a battle, so it builds its own save in a fresh
        // folder and resets the engine before running the host.
        Sandbox.NewPersistentFolder();
        Global.Player.SetPlayerLastLevel(3);
        Global.Player.SetLifeInfo(new LifeSystemInfo { lifeCount = 4, refillStart = DateTime.Now.Ticks });
        Global.Player.SetDiamond(10);
        Engine.Reset();
        string output = Printed(() => Host.Run(new StringReader("click NGUI/MainPanel/StartButton\nwait 2\nshow NGUI/LifePanel")));
        // Expects 4 lives, a timer between 29:50 and 29:59 because the refill has just started,
        // and 10 diamonds.
        Assert.Matches(@"\n4\n29:5\d\n10\n", output);

        Type("click NGUI/LifePanel/AddButton", "wait 0.5", "click NGUI/LifeSystemUI1/BuyButton");
        Assert.Equal(5, Lives());
        InOrder(Shown("NGUI/LifePanel"), "5", "Full", "2");
        InOrder(Shown("NGUI/LifeSystemUI1"), "heart", "heart", "heart", "heart", "heart", "Full", "8", "1", "2", "5");
        Type("click NGUI/LifeSystemUI1/BuyButton");
        // A second buy with the lives full leaves the diamonds at 2.
        Assert.Equal(2, Global.Player.GetDiamond());

        Type("click NGUI/LifeSystemUI1/DiamondButton", "wait 1");
        Assert.Null(GameObject.Find("NGUI/LifeSystemUI1"));
        // The diamond button closes the life window and opens the shop at full scale.
        Assert.Equal(Vector3.one, GameObject.Find("NGUI/ShopWindow").transform.localScale);
    }

    [Fact]
    public void TheTaskTipPausesAndShowsProgressAndRewardsAndAllTasksDoneAreToasted()
    {
        Begin(3);
        Build(1, 1);
        string task = Panel + "ScHUD/Center/AnchorBottomLeft/TaskButton";
        Type("click " + task, "wait 0.5");
        Assert.True(GameControl.IsPause());
        // Each task lists its text, its progress and yes or no. The first task is 0/1 and not
        // done. The catapult cap reads 0 <= 3 and is already done. The two rewards follow.
        InOrder(Shown(Panel + "TaskTip"), "3", "1-lv3-01", "0/1", "no", "把1个大炮升到最高级", "Catapult", "0 <= 3", "yes", "投石车不超过3个",
            "sc-11", "鸡肉", "×2", "sc-16", "辣椒", "×1");
        // The press shows the reward's tip, and the release prints nothing, so the whole output is
        // the single tip.
        Assert.Equal("辣椒\nsc-16\n", Type("press " + Panel + "TaskTip/RewardPanel/Reward2", "show NGUI/TipPanel", "release", "show NGUI/TipPanel"));
        Type("click " + Panel + "TaskTip/CloseButton", "wait 0.5");
        Assert.False(GameControl.IsPause());

        Defend(6);
        Upgrade(Cannon());
        // After two upgrades the first task is done too. With every task done, the toast shows and
        // the button turns to rw-18.
        Upgrade(Cannon());
        Assert.Contains("额外任务全部完成", Shown("NGUI/MessageTip"));
        Assert.Equal("rw-18", GameObject.Find(task).GetComponent<UISprite>().spriteName);
        Type("click " + task, "wait 0.5");
        InOrder(Shown(Panel + "TaskTip"), "1/1", "yes", "0 <= 3", "yes");
    }

    [Fact]
    public void WithoutATowerCountTaskTheTaskButtonStartsWithNoTaskDone()
    {
        Begin(5);
        // Level 5 has no tower count task, so nothing starts out done and the button shows rw-16.
        Assert.Equal("rw-16\n", Shown(Panel + "ScHUD/Center/AnchorBottomLeft/TaskButton"));
    }

    [Fact]
    public void MoreTowersThanATowerCountTaskAllowsUndoItsCompletion()
    {
        Begin(3);
        GameControl.GainResource(300);
        for (int i = 1; i <= 4; i++) Build(i, 2);
        Type("click " + Panel + "ScHUD/Center/AnchorBottomLeft/TaskButton", "wait 0.5");
        // Four type-2 towers on platforms 1 to 4 make the cap read 4 <= 3, and the task shows as
        // not done.
        InOrder(Shown(Panel + "TaskTip"), "4 <= 3", "no");
    }

    [Fact]
    public void ALossShowsTheTasksCostsALifeAfterATowerAndEverySecondLossInARowOffersTheGiftPack()
    {
        Begin(3);
        Build(1, 1);
        Lose();
        InOrder(Shown(Panel + "GameOverMenu"), "lose", "1-lv3-01", "0/1", "no", "Catapult", "0 <= 3", "yes", "MenuButton", "RestartButton");
        // The first loss with a tower costs a life (5 to 4) and offers no gift pack.
        Assert.Equal(4, Lives());
        Assert.Null(GameObject.Find(Panel + "NoviceSpree"));

        Type("click " + Panel + "GameOverMenu/WindowDown/RestartButton", "wait 1", "wait 6");
        Lose();
        // The second loss, with no tower built, costs no life. Being the second loss in a row, it
        // offers the gift pack.
        Assert.Equal(4, Lives());
        InOrder(Shown(Panel + "NoviceSpree"), "Lb-01", "5个", "2000金币", "6", "pingdiguo", "平底锅", "3个", "Freezing", "全体冰冻", "2个");
        int gold = Global.Player.GetPlayerGold();
        Type("click " + Panel + "NoviceSpree/BuyButton");
        Assert.Contains("购买失败！", Shown("NGUI/MessageWindow"));
        Assert.Null(GameObject.Find(Panel + "NoviceSpree"));
        Assert.Equal(gold, Global.Player.GetPlayerGold());
        // Billing answers "0", so the buy fails, the pack closes, the gold stays and the pack is
        // not marked as bought.
        Assert.False(Global.Player.GetIsBuyNoviceSpree());

        Type("click NGUI/MessageWindow/Button1", "click " + Panel + "GameOverMenu/WindowDown/MenuButton", "wait 1");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void APaidGiftPackGivesLivesGoldAndPropsAndIsMarkedBought()
    {
        Begin(3, () =>
        {
            Global.Player.SetLifeInfo(new LifeSystemInfo { lifeCount = 2, refillStart = DateTime.Now.Ticks });
            // One loss is already counted, so this single loss offers the pack.
            Global.ContinuousFailedNumber = 1;
        });
        Lose();
        int gold = Global.Player.GetPlayerGold();
        Billing.answer = "1";
        try { Type("click " + Panel + "NoviceSpree/BuyButton"); }
        finally { Billing.answer = "0"; }

        Assert.Contains("购买成功！", Shown("NGUI/MessageWindow"));
        // The paid pack fills the lives from 2 to 5, adds 2000 gold, and sets skills 1 and 4 to 3
        // and 2.
        Assert.Equal(5, Lives());
        Assert.Equal(gold + 2000, Global.Player.GetPlayerGold());
        Assert.Equal(3, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 1));
        Assert.Equal(2, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 4));
        Assert.True(Global.Player.GetIsBuyNoviceSpree());
    }

    static int Holdings(int skill)
    {
        // Gold, diamonds and one skill count are summed. A prize of any of these kinds then shows
        // as a rise of exactly its quantity, whichever skill id it targets.
        return Global.Player.GetPlayerGold() + Global.Player.GetDiamond() + Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, skill);
    }

    [Fact]
    public void AThreeStarWinGivesTheRewardsUnlocksTheNextLevelAndAFreeLotteryWhosePrizeIsGiven()
    {
        Begin(3);
        int chicken = Material(11), chili = Material(16);
        Build(1, 1);
        Defend(6);
        Upgrade(Cannon());
        Upgrade(Cannon());
        // The cannon at its top level with no life lost is what earns the three stars.
        Assert.True(Defend(70));
        Type("wait 3.5");
        InOrder(Shown(Win), "TY--22", "1-lv3-01", "1/1", "yes", "Catapult", "0 <= 3", "yes", "sc-11", "鸡肉", "×2", "sc-16", "辣椒", "×1", "NextButton");
        Assert.Equal(chicken + 2, Material(11));
        Assert.Equal(chili + 1, Material(16));
        // Next stays disabled while the win screen and the lottery play.
        Assert.False(GameObject.Find(Win + "/WindowDown/NextButton").GetComponent<UIButton>().isEnabled);

        Type("wait 1.5");
        Assert.Equal(3, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.LevelStars, 3));
        Assert.Equal(4, Global.Player.GetPlayerLastLevel());
        InOrder(Shown(Win + "/WindowTop/Stars"), "star", "star-glow", "star", "star-glow", "star", "star-glow");
        Type("wait 1.5");
        Assert.Contains("恭喜您获得了一次抽奖机会", Shown("NGUI/MessageTip"));
        int[] before = new int[6];
        // Takes the holdings for skill ids 0 to 5. A prize's TargerId indexes this array, so it
        // must lie in that range.
        for (int i = 0; i < before.Length; i++) before[i] = Holdings(i);
        Type("click " + Lottery + "/LotteryButton");
        // Waits up to 20 seconds for the spin to show the Winning object.
        for (int i = 0; i < 20 && GameObject.Find(Lottery + "/Winning") == null; i++) Type("wait 1");

        string tip = Shown("NGUI/MessageTip");
        // The prize is the lottery row whose description appears in the tip. If no row matches,
        // prize is null and the next line fails.
        LotteryInfo prize = Global.DB.GetLotteryInfoByType((int)LotteryType.Gameing).Find(p => tip.Contains("恭喜您获得了" + p.LotteryDescription + "\n"));
        Assert.Equal(before[prize.TargerId] + prize.Quantity, Holdings(prize.TargerId));
        Assert.Contains("X" + prize.Quantity, Shown(Lottery + "/Winning"));
        Assert.False(GameObject.Find(Win + "/WindowDown/NextButton").GetComponent<UIButton>().isEnabled);
        Type("wait 4.5");
        Assert.Null(GameObject.Find(Lottery));
        Type("click " + Win + "/WindowDown/NextButton", "wait 1");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Assert.Equal(4, Global.CurrentLevelId);
        // Next opens the level selection with level 4 current, and IsNextButDown is set.
        Assert.True(Global.IsNextButDown);
    }

    [Fact]
    public void WithLivesLostAndTasksLeftAWinGivesOneStarNoRewardsButTheHarvestAndKeepsTheBestStars()
    {
        // The save already holds 2 stars for level 3.
        Begin(3, () => Global.Player.SetPlayerData(PlayerDataType.LevelStars, 3, 2, false));
        int chicken = Material(11);
        Type("tap Scene/SceneItems/BuildPlatforms/SeedLand3", "click " + Panel + "SeedPanel/Table/SeedTypeButton0", "wait 10.2",
            "tap Seed1(Clone)", "click " + Panel + "SeedInfo/ButtonUpgrade", "wait 10.2");
        UnitSeed seed = GameObject.Find("Seed1(Clone)").GetComponent<UnitSeed>();
        // A drop chance of 100 makes the harvest certain, so the tap after it gives exactly one.
        seed.seed.Material.DropProbability = 100;
        MaterialInfo harvest = seed.seed.Material;
        int harvested = Material(harvest.MaterialId);
        Type("tap Seed1(Clone)");
        Assert.True(Defend(70));
        // A life was lost, so the win gives one star.
        Assert.True(GameControl.GetPlayerLife() < GameControl.GetPlayerLifeCap());

        Type("wait 3.5");
        // Both task rewards show ×0, and only the harvest is given.
        InOrder(Shown(Win), "0/1", "no", "×0", "×0", harvest.ImgName, "×1", harvest.MaterialName);
        Assert.Equal(harvest.MaterialName + "\n" + harvest.ImgName + "\n", Type("press " + Win + "/WindowTop/Seeds/SeedGrid/SeedItem(Clone)", "show NGUI/TipPanel", "release"));
        Assert.Equal(chicken, Material(11));
        Assert.Equal(harvested + 1, Material(harvest.MaterialId));
        Type("wait 1.5");
        Assert.Equal("star\nstar-glow\n", Shown(Win + "/WindowTop/Stars"));
        // The one star earned does not lower the best of 2, and the next level still unlocks.
        Assert.Equal(2, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.LevelStars, 3));
        Assert.Equal(4, Global.Player.GetPlayerLastLevel());
        Type("wait 3", "click " + Win + "/WindowDown/RestartButton", "wait 1");
        Assert.Null(GameObject.Find(Lottery));
        Assert.Equal("map1-1", Global.loadLevelName);
        Assert.Equal(3, Global.CurrentLevelId);
        // Restart replays level 3 from its countdown, without the lottery.
        Assert.NotNull(GameObject.Find(Panel + "CountDownPanel"));
    }

    [Fact]
    public void OnTheFirstLevelsAWinMovesOnAtOnce()
    {
        Begin(1);
        Assert.True(Defend(60));
        Type("wait 3.5");
        Assert.Equal(3, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.LevelStars, 1));
        Assert.Equal(2, Global.Player.GetPlayerLastLevel());
        Assert.Equal(2, Global.CurrentLevelId);
        Assert.Equal("map1-1", Application.loadedLevelName);
        // On level 1 a win stores three stars and loads level 2 straight away, still in map1-1,
        // with no win screen shown.
        Assert.Null(GameObject.Find(Win));
    }
}
