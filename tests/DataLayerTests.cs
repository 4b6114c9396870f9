/*
 * Checks the data layer against a new persistent folder in every test. DBaccess copies td.db into
 * that folder when first constructed and records the database version, and its lookups return
 * rows, or null for unknown ids. SqliteHelper lets failed statements throw and pages its results,
 * and DataTableToJson output parses back through LitJson. Player values persist across a restart,
 * which Sandbox.Restart simulates with a new AppDomain.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using LitJson;
using Mono.Data.Sqlite;
using Xunit;

public class DataLayerTests
{
    [Fact]
    public void NewDBaccessCopiesTheDatabaseAndItsQueriesReturnRows()
    {
        string dir = Sandbox.NewPersistentFolder();
        // Before any DBaccess exists in the new folder, WellCoverDB reports true; once the
        // constructor has copied td.db it reports false and the stored version matches
        // Global.DB_version.
        Assert.True(Global.Player.WellCoverDB());

        DBaccess db = new DBaccess();

        Assert.True(File.Exists(Path.Combine(dir, "td.db")));
        Assert.False(Global.Player.WellCoverDB());
        Assert.Equal(Global.DB_version, Global.Player.GetDBversion());
        Assert.Equal(3, db.GetLevelInfoByID(3).LevelId);
        Assert.Contains(db.GetLevelTaskByLevelId(3), t => t.TaskTypeId == (int)TaskType.BuildTurret);
        Assert.NotEmpty(db.GetLevelMonsterByLevelId(1));
        Assert.NotEmpty(db.GetExchangeList());
        // An id with no row, 999 here, yields null rather than an exception or an empty object.
        Assert.Null(db.GetLevelInfoByID(999));
        Assert.Null(db.GetLevelTutorial(999, "Scene"));
    }

    [Fact]
    public void AFailedStatementReachesItsCallerAndPagingCountsTheMatchingRows()
    {
        string conn = "URI=file:" + Path.Combine(Sandbox.NewPersistentFolder(), "td.db");
        // Constructed only so that td.db is copied, giving the connection string a real file.
        new DBaccess();
        string insert = "insert into LevelInfo (LevelId, TotalWave, MaterialLevelId, DefaultEnergy, LevelMapType, LevelType) values (1, 2, 1, 100, 1, 0)";

        // The insert is expected to fail against the copied table, and both ExecuteNonQuery
        // overloads must let the SqliteException reach the caller.
        Assert.Throws<SqliteException>(() => SqliteHelper.ExecuteNonQuery(conn, new SqliteCommand(insert)));
        Assert.Throws<SqliteException>(() => SqliteHelper.ExecuteNonQuery(conn, insert, CommandType.Text));

        int total;
        // Page size and index are both 2 over the three rows with LevelId<=3: rows 1 and 2 fill
        // page one, so page two starts at LevelId 3, while total counts all 3 matches.
        DataTable page = SqliteHelper.SelectPaging(conn, "LevelInfo", "LevelId", "LevelId<=3", "LevelId", 2, 2, out total);
        Assert.Equal(3, total);
        // SQLite integers come back as Int64, hence 3L.
        Assert.Equal(3L, page.Rows[0][0]);
    }

    [Fact]
    public void TablesTurnIntoJsonThatReadsBackWithQuotesNullsAndDecimalCommas()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("Name", typeof(string));
        dt.Columns.Add("Quantity", typeof(int));
        // Quotes, a backslash and a newline test the escaping, and the DBNull must come back as
        // JSON null.
        dt.Rows.Add("the \"big\" mouse\\\nnext", DBNull.Value);
        JsonData row = JsonMapper.ToObject(SqliteHelper.DataTableToJson(dt))[0];
        Assert.Equal("the \"big\" mouse\\\nnext", (string)row["Name"]);
        Assert.Null(row["Quantity"]);

        Sandbox.NewPersistentFolder();
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // Under de-DE the decimal separator is a comma, yet the damage must still read 0.4. The
        // finally restores the culture for later tests.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.Equal(0.4, new DBaccess().GetTurretInfoByTurretId(1).Damage); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }

    [Fact]
    public void FirstRunSetsUpANewPlayerOnceAndTheSaveSurvivesARestart()
    {
        Sandbox.NewPersistentFolder();

        // Each restart starts the statics fresh over the same saved files: the first run sees a
        // new player, and the second sees only what was saved.
        int gold = (int)Sandbox.Restart(FirstRun);
        int[] again = (int[])Sandbox.Restart(SecondRun);

        Assert.Equal(300, gold);
        // gold 300 - 50, diamonds, growth 20 + 5, last level, material 1: 2 + 3 - 5 gone, food 4
        Assert.Equal(new[] { 250, 7, 25, 3, 0, 4 }, again);
    }

    static void FirstRun()
    {
        Player p = Global.Player;
        int gold = p.GetPlayerGold();
        Assert.Equal(20, p.GetPlayerGrowthValue());
        Assert.Equal(1, p.GetPlayerLastLevel());
        Assert.Equal(2, p.GetPlayerDataQuantityByKey(PlayerDataType.Material, 1));
        Assert.Equal(6, p.GetPlayerDataByType(PlayerDataType.LandUnLock).Count);
        Assert.Equal(1, p.GetPlayerDataQuantityByKey(PlayerDataType.ChowHoundUnLock, 1));

        p.SetPlayerGold(-50);
        p.SetDiamond(10);
        p.SetDiamond(-3);
        p.SetPlayerGrowthValue(5);
        // Setting the last level to 3 and then to 2 leaves 3, so it only moves forward.
        p.SetPlayerLastLevel(3);
        p.SetPlayerLastLevel(2);
        p.SetPlayerData(PlayerDataType.Material, 1, 3);
        p.SetPlayerData(PlayerDataType.Material, 1, -5);
        p.SetPlayerData(PlayerDataType.Food, 2, 4, false);
        // The stored gold was read before the changes, so the first run reports the starting
        // amount.
        Sandbox.Result(gold);
    }

    static void SecondRun()
    {
        Player p = new Player();
        Global.Player.GetPlayerGold(); // Global starts as the game does: no second set of starting resources
        Sandbox.Result(new[] { p.GetPlayerGold(), p.GetDiamond(), p.GetPlayerGrowthValue(), p.GetPlayerLastLevel(),
            p.GetPlayerDataQuantityByKey(PlayerDataType.Material, 1), p.GetPlayerDataQuantityByKey(PlayerDataType.Food, 2) });
    }

    [Fact]
    public void GoldAndDiamondsNeverGoBelowZero()
    {
        Sandbox.NewPersistentFolder();
        Player p = new Player();

        p.SetPlayerGold(-10);
        p.SetDiamond(5);
        // Diamonds 5 - 9 would be -4, and gold after -10 would also go negative; both must stop at
        // 0.
        p.SetDiamond(-9);

        Assert.Equal(0, p.GetPlayerGold());
        Assert.Equal(0, p.GetDiamond());
    }
}
