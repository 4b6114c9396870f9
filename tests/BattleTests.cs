/*
 * Drives whole battles in the map scene through Play's helpers. Battle loads a level, and Type
 * sends wait, click, tap and show commands and returns the printed text. The assertions then read
 * the game's static managers directly. Begin adds the six seconds needed to reach wave 1, so tests
 * built on it start with one creep on the road. Tests that hook GameControl.onGameOverE unhook in
 * a finally block, because the event is static and a leftover handler would still be attached in
 * later tests.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

// A battle from its start (the turret picker, the countdown, the waves) to its win or loss, played through the host in the
// "map1-1" scene.
public class BattleTests
{
    /// <summary>
    /// Every picker, HUD and menu path below is this prefix plus a suffix, so it needs its trailing
    /// slash.
    /// </summary>
    const string Panel = "NGUI/Camera/Panel/";

    // The level through its countdown and the 3 s before the first wave, up to its first creep.
    static void Begin(int level)
    {
        Battle(level);
        // The countdown test shows the pause ending by 2.7 s and wave 1 arriving between 5.0 and
        // 5.4 s of waiting, so 6 s lands safely inside wave 1.
        Type("wait 6");
        // Every test built on Begin fails here, rather than later, if the start timing shifts.
        Assert.Equal(1, SpawnManager.GetCurrentWaveID());
    }

    static int Life() { return GameControl.GetPlayerLife(); }

    // The ids of the towers the level offers.
    static int[] Enabled()
    {
        // Only towers flagged enabledInLvl count, and sorting the ids makes the comparisons
        // independent of the list's order.
        int[] ids = BuildManager.buildManager.towerAvaiList.FindAll(t => t.enabledInLvl).ConvertAll(t => t.ID).ToArray();
        Array.Sort(ids);
        return ids;
    }

    [Fact]
    public void ALevelStartsWithItsWavesTowersTasksAndEnergyFromTheDatabase()
    {
        Battle(5);

        Wave[] waves = SpawnManager.GetAllWaves();
        Assert.Equal(3, waves.Length);
        // Indexes are zero-based: fly is the second wave's first group and boss is the third
        // wave's second group.
        SubWave fly = waves[1].subWaves[0], boss = waves[2].subWaves[1];
        Assert.Equal("Fly", fly.unit.GetComponent<UnitCreep>().unitName);
        Assert.Equal(8, fly.count);
        Assert.Equal(1.5f, fly.overrideMoveSpd);
        Assert.Equal(1.5f, fly.interval);
        // Assert.Same requires the very PathTD instance held by the spawn manager, not an equal
        // one.
        Assert.Same(SpawnManager.AllPath()[0], fly.path);
        Assert.Equal("BigMouse", boss.unit.GetComponent<UnitCreep>().unitName);
        Assert.True(boss.IsBossWave);
        Assert.Equal(5, boss.overrideLifeCost);
        Assert.Equal(2000f, boss.overrideHP);
        Assert.Equal(50, boss.Energy);
        Assert.Equal(12f, boss.delay);
        Assert.Equal(2f, waves[2].subWaves[0].interval);
        Assert.Equal(19f, waves[2].waveInterval);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Enabled());
        Assert.Single(Main.Current.taskManager.GetComponent<TaskManager>().CurrentLevelTasks);
        // The level's starting energy comes from the database as well.
        Assert.Equal(200, Energy());
    }

    [Fact]
    public void TheDemoLevelHasThirtyWavesOfEveryCreepAndEveryTower()
    {
        Battle(16, demo: true);

        Wave[] waves = SpawnManager.GetAllWaves();
        Assert.Equal(30, waves.Length);
        // All 30 waves carry the six creep kinds in this order, compared by GameObject name rather
        // than by unitName.
        Assert.All(waves, w => Assert.Equal(new[] { "Mouse", "Cockroach", "Fly", "BigMouse", "PepperMouse", "SpicyMouse" }, Array.ConvertAll(w.subWaves, s => s.unit.name)));
        // The first wave's groups are staggered by their delays rather than all starting at once.
        Assert.Equal(new[] { 0f, 1, 3, 5, 7, 8 }, Array.ConvertAll(waves[0].subWaves, s => s.delay));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Enabled());
        Assert.Equal(9999, Energy());
    }

    [Fact]
    public void WithMoreThanFiveTowersFiveArePickedBeforeTheCountdown()
    {
        Battle(16);
        string picker = Panel + "SelectTurret/";
        // The one-second wait lets the picker open before its first slot is read.
        string output = Type("wait 1", "show " + picker + "SelectTurret1");

        Assert.Contains("Cannon", output);
        Assert.False(GameObject.Find(picker + "StartButton").GetComponent<UIButton>().isEnabled);
        // Six towers are clicked, but after five picks the sixth, Tower2 (clicked a second later),
        // is refused, as the final id list shows.
        Type("click " + picker + "TurretGrid/Tower1", "click " + picker + "TurretGrid/Tower6", "click " + picker + "TurretGrid/Tower3",
            "click " + picker + "TurretGrid/Tower4", "click " + picker + "TurretGrid/Tower5", "wait 1", "click " + picker + "TurretGrid/Tower2");
        // Start becomes enabled only once five towers have been picked.
        Assert.True(GameObject.Find(picker + "StartButton").GetComponent<UIButton>().isEnabled);
        Type("click " + picker + "StartButton", "wait 0.5");

        Assert.Null(GameObject.Find(Panel + "SelectTurret"));
        Assert.NotNull(GameObject.Find(Panel + "CountDownPanel"));
        // The level's tower list shrinks to the five picked ids, without 2.
        Assert.Equal(new[] { 1, 3, 4, 5, 6 }, Enabled());
    }

    [Fact]
    public void ATapOnAnEmptySlotDoesNothingAndOneOnAPickedTurretPutsItBack()
    {
        Battle(16);
        string picker = Panel + "SelectTurret/";
        // With only one tower picked, SelectTurret4 is empty, so the click must not throw.
        string output = Type("wait 1", "click " + picker + "TurretGrid/Tower6", "wait 1", "click " + picker + "SelectTurret4");
        Assert.DoesNotContain("Exception", output);
        // A Mask child on the grid button marks Tower6 as picked.
        Assert.NotNull(GameObject.Find(picker + "TurretGrid/Tower6/Mask"));

        // SelectTurret2 now holds Tower6, and tapping it returns the tower to the grid and removes
        // the Mask.
        Type("click " + picker + "SelectTurret2");
        Assert.Null(GameObject.Find(picker + "TurretGrid/Tower6/Mask"));
    }

    [Fact]
    public void TheCountdownEndsThePauseAndTheFirstWaveComesThreeSecondsLater()
    {
        Battle(3);
        // At 1.9 s the countdown shows the go-03 sprite while the game is still paused.
        string output = Type("wait 1.9", "show " + Panel + "CountDownPanel");

        Assert.Contains("go-03", output);
        Assert.True(GameControl.IsPause());
        // By 2.7 s the countdown has unpaused the game and its panel is destroyed.
        Type("wait 0.8");
        Assert.False(GameControl.IsPause());
        Assert.Null(GameObject.Find(Panel + "CountDownPanel"));
        Assert.Contains("0/3", Shown(Panel + "ScHUD"));
        // The wave id is still 0 at 5.0 s and becomes 1 by 5.4 s, about three seconds after the
        // countdown.
        Type("wait 2.3");
        Assert.Equal(0, SpawnManager.GetCurrentWaveID());
        Type("wait 0.4");
        Assert.Equal(1, SpawnManager.GetCurrentWaveID());
        Assert.Contains("1/3", Shown(Panel + "ScHUD"));
    }

    [Fact]
    public void CreepsComeAtTheirIntervalWalkThePathAndCostALifeAtItsEnd()
    {
        Begin(3);
        string wave = Panel + "ScHUD/Center/AnchorTopUI/Wave";
        Assert.Single(GameControl.GetAllCreep());
        Assert.Contains("1/3", Shown(wave));
        // The progress sprite widens with each wave, from 66 at 1/3 to 133 at 2/3.
        Assert.Equal(66, GameObject.Find(wave + "/CurrentWave").GetComponent<UISprite>().width);
        Type("wait 1");
        Assert.Equal(2, GameControl.GetAllCreep().Count);
        UnitCreep first = GameControl.GetAllCreep()[0];
        Vector3 start = first.transform.position;
        Type("wait 2");
        // The precision 1 rounds to one decimal, so the creep covers about 2.1 units in 2 s.
        Assert.Equal(2.1f, Vector3.Distance(start, first.transform.position), 1);

        // After 15 s in all, the first creep has reached the path's end: life drops from 10 to 9,
        // and the heart sprite follows.
        Type("wait 12");
        Assert.Equal(9, Life());
        Assert.Equal("heart-09", GameObject.Find("Life").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("2/3", Shown(wave));
        Assert.Equal(133, GameObject.Find(wave + "/CurrentWave").GetComponent<UISprite>().width);
        Assert.Contains("150", Shown(Panel + "ScHUD/Center/Cash"));
    }

    [Fact]
    public void TheRoadGridGivesTheWalkableCellNearestAPoint()
    {
        Begin(1);
        // Cell centres sit at x = column - 2.5 and z = row - 4.5, so (1.4, -2.6) is nearest column
        // 4 (x 1.5) and row 2 (z -2.5).
        NodeCell cell = RouteNode.GetNearestNode(new Vector3(1.4f, 0, -2.6f));
        Assert.Equal(2, cell.RowIndex);
        Assert.Equal(4, cell.ColumnIndex);
        Assert.True(cell.isRoad);
    }

    [Fact]
    public void ASecondRouteCrossingItselfOnTheFirstRoutesCellsMarksItsOwnCrossing()
    {
        Battle(1);
        // The ground's cells (row, column; cell centres at x = column - 2.5, z = row - 4.5): along the first road's row 4,
        // up, left, then down across row 4 at column 2, which the first road reached eighth and this route third.
        int[,] cells = { { 4, 0 }, { 4, 3 }, { 6, 3 }, { 6, 2 }, { 2, 2 } };
        // Each cell becomes a waypoint at its centre, so (6, 3) lands at (0.5, 0, 1.5).
        PathTD loop = new GameObject("Loop").AddComponent<PathTD>();
        loop.waypoints = new Transform[cells.GetLength(0)];
        for (int i = 0; i < loop.waypoints.Length; i++)
        {
            loop.waypoints[i] = new GameObject("Waypoint").transform;
            loop.waypoints[i].position = new Vector3(cells[i, 1] - 2.5f, 0, cells[i, 0] - 4.5f);
        }
        // The 0.1 s wait gives the game frames to take up the added path, which then appears as
        // the second route list.
        SpawnManager.AllPath().Add(loop);
        Type("wait 0.1");

        RouteNode routes = BuildManager.buildManager.node;
        // Exactly one cell of the loop is flagged Isbridge, and its ID indexes the node graph at
        // (-0.5, -0.5), which is row 4, column 2.
        NodeCellWave crossing = Assert.Single(routes.GetnodeCellWave()[1], c => c.Isbridge);
        Assert.Same(RouteNode.GetNearestNode(new Vector3(-0.5f, 0, -0.5f)), routes.GetNodeGraph()[crossing.ID]);
        Assert.Equal(8, crossing.RoadId);
        // That is 4 cells along row 4, 2 going up, 1 going left and 4 going down: 11 in all.
        Assert.Equal(11, routes.GetnodeCellWave()[1].Count);
    }

    [Fact]
    public void AKilledCreepGivesItsEnergyWithAPopUpAndItsScore()
    {
        Begin(3);
        // The 2.5 s wait makes sure at least the first creep is on the road.
        Type("wait 2.5");
        // 4 damage leaves it alive, so energy stays at 150, and the further 6 kills it: its HP
        // lies above 4 and at most 10.
        GameControl.GetAllCreep()[0].ApplyDamage(4);
        Assert.Equal(150, Energy());
        GameControl.GetAllCreep()[0].ApplyDamage(6);
        string output = Type("wait 0.2", "show " + Panel + "EnergyPanel", "show " + Panel + "ScHUD");

        // The kill gives 5 energy, shown as a +5 pop-up, and 1 point of score.
        Assert.Equal(155, Energy());
        Assert.Contains("+5\n", output);
        Assert.Contains("155\n", output);
        Assert.Contains("Score: 1\n", output);
        Assert.Equal(1, ScoreManager.GetTotalCreepKill());
    }

    [Fact]
    public void TheLastLifeLostEndsTheLevelInALoss()
    {
        Begin(3);
        bool? outcome = null;
        Action<bool> seen = won => outcome = won;
        GameControl.onGameOverE += seen;
        try
        {
            // With life set to 1, a single creep reaching the end finishes the level.
            GameControl.gameControl.playerLife = 1;
            // At double speed, 8 s of waiting is about 16 s of game time, more than the 15 s the
            // creep test needs for the first leak.
            Type("click " + Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter/ButtonFF", "wait 8");
            Assert.False(outcome);
            Assert.Equal(_GameState.Ended, GameControl.gameState);
            // The timeScale is back to 1 once the game has ended, even though fast-forward was on.
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, Life());
            // The game-over effect is read at 0.6 s and the menu at 3.1 s.
            string output = Type("wait 0.6", "show GameOverEffect(Clone)", "wait 2.5", "show " + Panel + "GameOverMenu");
            Assert.Contains("failure", output);
            Assert.Contains("MenuButton", output);
        }
        finally { GameControl.onGameOverE -= seen; }
    }

    [Fact]
    public void ClearingTheLastWaveWithLifeLeftWinsTheLevel()
    {
        Begin(3);
        bool? outcome = null;
        Action<bool> seen = won => outcome = won;
        GameControl.onGameOverE += seen;
        try
        {
            // Each one-second round kills every creep, for up to 70 rounds, stopping as soon as
            // the event has fired.
            for (int i = 0; i < 70 && outcome == null; i++)
            {
                KillAll();
                Type("wait 1");
            }
            Assert.True(outcome);
            // Wave id 3 is the last of level 3's three waves, and no life was lost.
            Assert.Equal(3, SpawnManager.GetCurrentWaveID());
            Assert.Equal(10, Life());
            Assert.Contains("success", Type("wait 1.5", "show GameOverEffect(Clone)"));
        }
        finally { GameControl.onGameOverE -= seen; }
    }

    [Fact]
    public void PauseStopsTheBattleAndATapThenSaysSoAndFastForwardDoublesTheSpeed()
    {
        Begin(3);
        string hud = Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter";
        Type("click " + hud + "/ButtonFF");
        Assert.Equal(2f, Time.timeScale);
        // At double speed the button label reads X1.
        Assert.Contains("X1", Shown(hud));
        Type("click " + hud + "/ButtonFF");
        Assert.Equal(1f, Time.timeScale);

        Type("click " + hud + "/PauseButton");
        Assert.True(GameControl.IsPause());
        Assert.Contains("button-05", Shown(hud));
        Vector3 at = GameControl.GetAllCreep()[0].transform.position;
        // While paused, fast-forward leaves timeScale at 1, the creep keeps its place, no creep
        // spawns for 2 s, and a ground tap shows the pause tip.
        Type("click " + hud + "/ButtonFF", "wait 2", "tap Scene/SceneItems/Ground");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(at, GameControl.GetAllCreep()[0].transform.position);
        Assert.Single(GameControl.GetAllCreep());
        Assert.Contains("暂停中...", Shown("NGUI/MessageTip"));

        // Unpausing restores movement and spawning within a second.
        Type("click " + hud + "/PauseButton", "wait 1");
        Assert.False(GameControl.IsPause());
        Assert.Contains("button-01", Shown(hud));
        Assert.NotEqual(at, GameControl.GetAllCreep()[0].transform.position);
        Assert.True(GameControl.GetAllCreep().Count > 1);
    }

    [Fact]
    public void GoingToTheBackgroundAndBackOpensThePauseMenu()
    {
        Begin(1);
        Type("background", "wait 0.5");
        Assert.True(GameControl.IsPause());
        // The pause menu opens by moving to its local origin.
        Assert.Equal(Vector3.zero, GameObject.Find(Panel + "PauseMenu").transform.localPosition);
        // Shown reports the deactivated HUD centre with a "no active object" line.
        Assert.Equal("no active object " + Panel + "ScHUD/Center\n", Shown(Panel + "ScHUD/Center"));
    }

    [Fact]
    public void ABossThatGetsThroughCostsFiveLives()
    {
        Begin(3);
        Type("click " + Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter/ButtonFF");
        UnitCreep boss = null;
        // Under fast-forward, every other creep is killed each second while the boss is left
        // alone, so the first lost life is the boss's; there are at most 45 rounds.
        for (int i = 0; i < 45 && Life() == 10; i++)
        {
            foreach (UnitCreep creep in GameControl.GetAllCreep()) if (creep.isBoss) boss = creep; else creep.ApplyDamage(10000);
            Type("wait 1");
        }
        // Life goes from 10 to 5, so the boss took five lives in one leak.
        Assert.Equal(5, Life());
        Assert.Equal(300f, boss.HPAttribute.fullHP);
        // The boss carries 300 full HP and is drawn at 1.5 times scale.
        Assert.Equal(1.5f, boss.transform.localScale.x);
    }
}
