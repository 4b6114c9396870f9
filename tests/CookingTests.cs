/*
 * Plays the world map's cooking screens from a known save. NewPlayer resets the persistent folder
 * and the static Global state, and Give, Has, Gold and Growth adjust or read the save. Each test
 * then passes its first commands to Run and continues with Type, checking the printed output with
 * InOrder or exact strings alongside the save's counts. Most cooking tests go through
 * CookFromCookbook(3), which opens dish 5; cooking it takes 30 gold and one each of materials 1
 * and 2, and the starting save lacks material 2.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

// The cooking panels' jobs (dish request, cook panel, cookbook, backpack, turret gallery and pets), played through the
// host on the world map (Start on the main menu opens it).
public class CookingTests
{
    /// <summary>
    /// Slots is the row of material slots inside the cook panel, and each slot has its own
    /// BuyButton.
    /// </summary>
    const string Cook = "NGUI/FoodCooking/", Slots = Cook + "Cooking/FoodMaterialContent/", Gallery = "NGUI/TurretDetailPanel/";

    // A new player's save (300 gold, growth 20, materials 1×2, 16×3, 25×1) at lastLevel with the menu id, past the map's tutorials.
    static void NewPlayer(int lastLevel, int menu = 3)
    {
        // A fresh folder keeps saves from earlier tests out. Resources are initialised only when
        // the stored version differs, and the version is then stamped.
        Sandbox.NewPersistentFolder();
        if (Global.Player.GetVersion() != Global.PlayerVersion)
        {
            Global.Player.InitPlayerResource();
            Global.Player.SetVersion(Global.PlayerVersion);
        }
        Global.Player.SetPlayerLastLevel(lastLevel);
        Global.Player.SetMenu(menu);
        // This entry marks the map's tutorials as seen, so that they don't cover the panels under
        // test.
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)TutorialType.Level, 5, false); // the map's tutorials seen
        // These Global values are static and outlive a test, so each is reset here. A win flag or
        // demo mode left behind would otherwise change the next map.
        Global.BackMapFromTDsceneByWin = Global.IsNextButDown = Global.IsDemo = false;
        Global.LastCameraPos = Vector3.zero;
        Global.NewFoodKeysList.Clear();
        Global.NewMateriaKeysList.Clear();
        // Also static, and cleared for the same reason.
        Roadblock.madan = null;
    }

    static void Give(PlayerDataType type, int key, int count) { Global.Player.SetPlayerData(type, key, count, false); }
    static int Has(PlayerDataType type, int key) { return Global.Player.GetPlayerDataQuantityByKey(type, key); }
    /// <summary>
    /// These helpers pass the difference from the current value, so the setters add it: Gold(9)
    /// with 300 held passes -291.
    /// </summary>
    static void Gold(int n) { Global.Player.SetPlayerGold(n - Global.Player.GetPlayerGold()); }
    static void Growth(int n) { Global.Player.SetPlayerGrowthValue(n - Global.Player.GetPlayerGrowthValue()); }

    static GameObject Find(string path) { return GameObject.Find(path); }

    // The cookbook from the toolbar on a cuisine's first dish, then Cook.
    static string[] CookFromCookbook(int cuisine)
    {
        // The waits give the cookbook 1 s to open and the cook panel 2 s.
        return new[] { "click NGUI/ToolPanel/Panel/CookbookButton", "wait 1", "click NGUI/FoodSelect/FoodType/Grid/FoodType" + cuisine,
            "click NGUI/FoodSelect/CookButton", "wait 2" };
    }

    [Fact]
    public void TheDishRequestShowsTheLevelsDishAndCookOpensItInTheCookPanel()
    {
        NewPlayer(3);
        // The roadblock on levelbtn_2 opens the dish request, and its Cook button swaps it for the
        // cook panel.
        string output = Run("tap LevelButtons/levelbtn_2/Roadblock", "wait 1", "show NGUI/LevelCookPanel",
            "click NGUI/LevelCookPanel/CookButton", "wait 2", "show NGUI/LevelCookPanel", "show NGUI/FoodCooking");

        // The order proves the request panel has closed before the cook panel lists dish food_001,
        // gold 300, growth 20 and then each material slot.
        InOrder(output, "food_001", "CookButton", "no active object NGUI/LevelCookPanel", "麻婆豆腐", "300", "20", "20", "IceTower",
            "food_001", "StartButton", "sc-04", "2/0", "BuyButton", "15", "sc-12", "1/0", "BuyButton", "30", "sc-16", "1/1", "sc-17", "1/0");
        // The new player lacks materials for this dish, so Start is disabled.
        Assert.False(Find(Cook + "Cooking/StartButton").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void CookingTakesTheMaterialsAndGoldAddsTheNewDishAndMovesTheGrowthBar()
    {
        NewPlayer(3);
        // The one material the starting save lacks for dish 5.
        Give(PlayerDataType.Material, 2, 1);
        Run(CookFromCookbook(3));
        string output = Type("click " + Cook + "Cooking/StartButton", "wait 2", "show " + Cook + "Cooking");
        Assert.Contains("gril", output);
        // Gold falls from 300 to 270 and material 1 from 2 to 1, and the single material 2 is
        // used.
        Assert.Equal(270, Global.Player.GetPlayerGold());
        Assert.Equal(1, Has(PlayerDataType.Material, 1));
        Assert.Equal(0, Has(PlayerDataType.Material, 2));
        Assert.Equal(1, Has(PlayerDataType.Food, 5));
        // The dish is recorded as new, which the backpack's food tab reads.
        Assert.Contains(5, Global.NewFoodKeysList);
        // Cooking dish 5 adds 10 growth, from 20 to 30.
        Assert.Equal(30, Global.Player.GetPlayerGrowthValue());

        // After the 6 s animation the gril sprite is gone and the panel shows the new totals.
        output = Type("wait 6", "show NGUI/FoodCooking");
        InOrder(output, "270", "30", "bar", "30", "IceTower", "cloud");
        Assert.DoesNotContain("gril", output);
        Assert.Equal(0.125f, Find(Cook + "GrowthBar/Bar").GetComponent<UISprite>().fillAmount, 3);
    }

    [Fact]
    public void AShakeOfThePhoneStartsCooking()
    {
        NewPlayer(3);
        Give(PlayerDataType.Material, 2, 1);
        Run(CookFromCookbook(3));
        // A shake alone cooks the dish, taking the same 30 gold as Start.
        Type("shake", "wait 0.2");
        Assert.Equal(1, Has(PlayerDataType.Food, 5));
        Assert.Equal(270, Global.Player.GetPlayerGold());
    }

    [Theory]
    [InlineData(300, 0, false)]
    [InlineData(29, 1, false)]
    [InlineData(30, 1, true)]
    public void StartNeedsEveryMaterialAndThePriceInGold(int gold, int potatoes, bool cooks)
    {
        NewPlayer(3);
        Gold(gold);
        Give(PlayerDataType.Material, 2, potatoes);
        Run(CookFromCookbook(3));
        Type("click " + Cook + "Cooking/StartButton", "wait 1");
        Assert.Equal(cooks ? 1 : 0, Has(PlayerDataType.Food, 5));
        Assert.Equal(cooks ? gold - 30 : gold, Global.Player.GetPlayerGold());
    }

    [Fact]
    public void CookingTheRequestedDishPastAThresholdUnlocksTheTurretAndPetCompletesTheRoadblockAndTheHeadWalksOnAfterTheTips()
    {
        NewPlayer(3);
        // Growth 95 rises to 115 with this dish, crossing the threshold that unlocks the ice
        // turret.
        Growth(95);
        // Together with the starting save, these let the requested dish food_001 be cooked.
        Give(PlayerDataType.Material, 4, 2);
        Give(PlayerDataType.Material, 12, 1);
        Give(PlayerDataType.Material, 17, 1);
        // The map is entered as after a won battle, and the head's final position is checked once
        // the tips are closed.
        Global.BackMapFromTDsceneByWin = true;
        // Two tips come in turn, the turret first and then the pet, each closed by OK; the last
        // show finds the tip gone.
        string output = Run("wait 4", "tap LevelButtons/levelbtn_2/Roadblock", "wait 1", "click NGUI/LevelCookPanel/CookButton", "wait 2",
            "click " + Cook + "Cooking/StartButton", "wait 10", "show NGUI/NewTurretTip", "click NGUI/NewTurretTip/OKButton", "wait 1",
            "show NGUI/NewTurretTip", "click NGUI/NewTurretTip/OKButton", "wait 3", "show NGUI/NewTurretTip");

        InOrder(output, "获得了新炮塔", "IceTower", "冰冻塔", "减慢敌人", "获得了新吃货", "chow-2", "小笼包", "为炮塔鼓劲", "no active object NGUI/NewTurretTip");
        Assert.Equal(115, Global.Player.GetPlayerGrowthValue());
        Assert.Equal(1, Has(PlayerDataType.ChowHoundUnLock, 2));
        // The newly unlocked pet 2 becomes the selected one.
        Assert.Equal(2, Global.Player.GetSelectChowHoundId());
        Assert.Equal(new Vector3(6, -1, 0), Find("LevelButtons/Head").transform.position);
        // The roadblock shows its done sprite, and its record is saved.
        Assert.Equal("roadblock-done\n", Shown("LevelButtons/levelbtn_2/Roadblock/Done"));
        Assert.NotNull(Global.Player.GetRoadblockRecord(2));
    }

    [Fact]
    public void BuyingAMissingMaterialTakesItsPriceAndLetsTheCookStart()
    {
        NewPlayer(3);
        Run(CookFromCookbook(3));
        // Buying fills material 2's slot to 1/1 and costs 10 gold, from 300 to 290, which is
        // enough to enable Start.
        string output = Type("click " + Slots + "FoodMaterial2/BuyButton", "show " + Slots + "FoodMaterial2");

        Assert.Equal("sc-02\n1/1\n", output);
        Assert.Equal(1, Has(PlayerDataType.Material, 2));
        Assert.Equal(290, Global.Player.GetPlayerGold());
        Assert.True(Find(Cook + "Cooking/StartButton").GetComponent<UIButton>().isEnabled);
    }

    [Theory]
    [InlineData("Button1", "NGUI/Backpack")]
    [InlineData("Button2", "NGUI/ShopWindow")]
    public void WithoutGoldBuyingLeadsToTheBackpackOrTheShop(string button, string opened)
    {
        NewPlayer(3);
        // 9 gold is below material 2's 10-gold price, so buying opens the message window instead.
        Gold(9);
        Run(CookFromCookbook(3));
        string output = Type("click " + Slots + "FoodMaterial2/BuyButton", "wait 1", "show NGUI/MessageWindow", "click NGUI/MessageWindow/" + button, "wait 1");

        InOrder(output, "金币不够，您可以出售食材或用钻石兑换金币。", "出售食材", "兑换金币");
        Assert.Equal(0, Has(PlayerDataType.Material, 2));
        // Either button destroys the cook panel.
        Assert.Null(Find("NGUI/FoodCooking"));
        // The opened panel counts as shown by a nonzero x scale rather than by being active.
        Assert.NotEqual(0, Find(opened).transform.localScale.x);
    }

    [Fact]
    public void TheCookbookRecommendsTheDishesOfTheLevelsAheadListsEachCuisineAndCooksTheChosenDish()
    {
        NewPlayer(3);
        string output = Run("click NGUI/ToolPanel/Panel/CookbookButton", "wait 1", "show NGUI/FoodSelect");
        // Recommended dishes come first, then the cuisine tabs, then the selected dish's lock
        // level and description.
        InOrder(output, "推荐菜", "川菜", "粤菜", "家常菜", "food_001", "麻婆豆腐", "food_003", "白切鸡", "food_002", "宫保鸡丁",
            "food_001", "麻婆豆腐", "lock-level", "3", "麻辣的豆腐");

        output = Type("click NGUI/FoodSelect/FoodType/Grid/FoodType2", "click NGUI/FoodSelect/FoodList/Grid/Food4", "wait 0.5",
            "show NGUI/FoodSelect/FoodList", "show NGUI/FoodSelect/FoodDetailed");
        // An exact match: the second cuisine lists two dishes, and choosing Food4 fills in its
        // details.
        Assert.Equal("food_003\n白切鸡\ngourmet\n20\nfood_004\n虾饺\ngourmet\n40\nselect\nfood_004\n虾饺\n晶莹的虾饺\n", output);
        // Cook opens the cook panel on the chosen dish.
        Assert.Equal("虾饺\n", Type("click NGUI/FoodSelect/CookButton", "wait 2", "show " + Cook + "FoodName"));
    }

    [Fact]
    public void SellingAMaterialGivesSeventyPercentWithCoinsFlyingToTheGoldAndTheLastOneLeavesTheList()
    {
        NewPlayer(3);
        string output = Run("click NGUI/ToolPanel/Panel/BackpackButton", "wait 1", "show NGUI/Backpack/MaterialPanel/Table/Material1",
            "click NGUI/Backpack/MaterialPanel/Table/Material1/SellButton");
        // Material 1 sells for 7, so gold goes from 300 to 307 and the count from 2 to 1.
        InOrder(output, "sc-01", "番茄", "2", "7");
        Assert.Equal(307, Global.Player.GetPlayerGold());
        Assert.Equal(1, Has(PlayerDataType.Material, 1));
        float from = Find("NGUI/Backpack/MaterialPanel/Table/Material1/JinbiPos").transform.position.x;
        float coin = Find("NGUI/Backpack/JinbiPanel/Jinbi(Clone)").transform.position.x, gold = Find("NGUI/Backpack/Gold").transform.position.x;
        // Just after the sale, the coin sits on x between the slot's JinbiPos and the gold label,
        // in flight.
        Assert.True(coin < from && coin > gold, from + " > " + coin + " > " + gold);

        // The label already reads 307 before the second sale.
        output = Type("show NGUI/Backpack/Gold", "click NGUI/Backpack/MaterialPanel/Table/Material1/SellButton", "wait 1");
        Assert.Equal("307\n", output);
        // Selling the last one removes the row, and after 1 s every coin has landed and been
        // destroyed: 314 gold.
        Assert.Null(Find("NGUI/Backpack/MaterialPanel/Table/Material1"));
        Assert.Empty(Find("NGUI/Backpack/JinbiPanel").transform);
        Assert.Equal(314, Global.Player.GetPlayerGold());
    }

    [Fact]
    public void TheRecipesMaterialsAreLockedAndClosingReturnsToTheCookPanel()
    {
        NewPlayer(3);
        Run(CookFromCookbook(3));
        // The depot is opened from the cook panel, and its Close button returns to that panel
        // rather than to the map.
        string output = Type("click " + Cook + "DepotButton", "wait 1", "show NGUI/Backpack/MaterialPanel/Table/Material1",
            "show NGUI/Backpack/MaterialPanel/Table/Material16", "click NGUI/Backpack/MaterialPanel/Table/Material1/SellButton",
            "click NGUI/Backpack/CloseButton", "wait 1", "show " + Cook + "FoodName");

        // Material 1 is used by dish 5 and shows a lock, while material 16 keeps its sell button.
        InOrder(output, "番茄", "lock", "辣椒", "SellButton", "番茄土豆汤");
        // Reading only past 辣椒 makes sure the lock belongs to material 1 alone.
        Assert.DoesNotContain("lock\nButtonSell\n", output.Substring(output.IndexOf("辣椒")));
        // Selling the locked material did nothing.
        Assert.Equal(2, Has(PlayerDataType.Material, 1));
    }

    [Fact]
    public void TheFoodTabMarksNewDishesUntilTheBackpackCloses()
    {
        NewPlayer(3);
        Give(PlayerDataType.Food, 5, 2);
        Give(PlayerDataType.Food, 1, 1);
        // Dish 5 is marked new by hand, as cooking would mark it.
        Global.NewFoodKeysList.Add(5);
        string output = Run("click NGUI/ToolPanel/Panel/BackpackButton", "wait 1", "click NGUI/Backpack/FoodTab", "show NGUI/Backpack/FoodPanel",
            "show NGUI/Backpack/FoodCount", "click NGUI/Backpack/CloseButton", "click NGUI/ToolPanel/Panel/BackpackButton", "wait 1",
            "click NGUI/Backpack/FoodTab", "show NGUI/Backpack/FoodPanel");

        // The first view shows the new mark and a food count of 3 (2 + 1), and the view after
        // closing repeats the list.
        InOrder(output, "food_001", "麻婆豆腐", "1", "food_005", "番茄土豆汤", "2", "new", "3", "food_001", "麻婆豆腐", "1", "food_005", "番茄土豆汤", "2");
        // The second list ends without the new mark, since closing the backpack emptied the key
        // list.
        Assert.EndsWith("番茄土豆汤\n2\n", output);
        Assert.Empty(Global.NewFoodKeysList);
    }

    [Fact]
    public void TheGalleryLocksTurretsByGrowthOrUntilUnlockedAndShowsStarsAndFood()
    {
        NewPlayer(3);
        Give(PlayerDataType.LevelStars, 1, 3);
        Give(PlayerDataType.LevelStars, 2, 2);
        Give(PlayerDataType.Food, 5, 4);
        Run("click NGUI/TurretDetailButton", "wait 1");

        // The stars add up to 3 + 2 = 5, and 4 of food 5 are held.
        Assert.Equal("5\n4\n", Type("show " + Gallery + "StarCount", "show " + Gallery + "FoodCount"));
        // Items are read in the order 1, 5, 2, 3, 4, 6, and only Cannon and Catapult come without
        // a lock line.
        Assert.Equal("Cannon\nGoldTower\nlock\nCatapult\nIceTower\nlock\nFireTower\nlock\nSaltTower\nlock\n",
            Type(Array.ConvertAll(new[] { 1, 5, 2, 3, 4, 6 }, i => "show " + Gallery + "TurretTab/TurretList/Grid/Item" + i)));
        InOrder(Type("show " + Gallery + "TurretTab"), "大炮", "X6", "X100");
        // The ice turret shows its growth requirement of 100.
        InOrder(Type("click " + Gallery + "TurretTab/TurretList/Grid/Item3", "show " + Gallery + "TurretTab"), "冰冻塔", "100");
        // The gold turret offers an unlock with diamonds instead.
        InOrder(Type("click " + Gallery + "TurretTab/TurretList/Grid/Item5", "show " + Gallery + "TurretTab"), "金币塔", "DiamondUnLockButton");
    }

    [Theory]
    [InlineData(6, 2, "恭喜你，强化炮塔成功")]
    [InlineData(5, 2, "需要的星星不足，不能强化")]
    [InlineData(6, 0, "当前没有食物，不能强化")]
    public void StrengtheningWithFoodFeedsTheCheapestFoodFirstUntilTheTarget(int stars, int fish, string message)
    {
        NewPlayer(3);
        Give(PlayerDataType.LevelStars, 1, stars);
        // The success case ends with no food 5 and one food 6 left, so the three food 5 were fed
        // first.
        if (fish > 0) Give(PlayerDataType.Food, 6, 3);
        if (fish > 0) Give(PlayerDataType.Food, 5, 3);
        string output = Run("click NGUI/TurretDetailButton", "wait 1", "click " + Gallery + "TurretTab/NoStrengthen/StrengthenBar/StrengthenButton",
            "wait 3", "show NGUI/MessageWindow/TipLabel", "show " + Gallery + "TurretTab/YesStrengthen", "show " + Gallery + "TurretTab/TurretList/Grid/Item1");

        InOrder(output, message);
        Assert.Equal(message.StartsWith("恭喜") ? 1 : 0, Has(PlayerDataType.TurretStrengthen, 1));
        // Only the success case goes on to check the result and the food used.
        if (fish == 0 || stars < 6) return;
        InOrder(output, "+10", "攻击力提升", "Cannon", "strengthened");
        Assert.Equal(0, Has(PlayerDataType.Food, 5));
        Assert.Equal(1, Has(PlayerDataType.Food, 6));
        // Feeding leaves the Cannon with 130 strengthen experience.
        Assert.Equal(130, Has(PlayerDataType.StrengthenEmpirical, 1));
    }

    [Theory]
    [InlineData(40, "Button1", 10, 1)]
    [InlineData(40, "Button3", 40, 0)]
    [InlineData(29, "Button1", 29, 0)]
    public void StrengtheningWithDiamondsTakesThemAfterTheConfirmation(int diamonds, string button, int left, int strengthened)
    {
        NewPlayer(3);
        // Growth 100 meets the ice turret's requirement seen in the gallery test.
        Growth(100);
        Global.Player.SetDiamond(diamonds);
        string output = Run("click NGUI/TurretDetailButton", "wait 1", "click " + Gallery + "TurretTab/TurretList/Grid/Item3",
            "click " + Gallery + "TurretTab/NoStrengthen/DiamondStrengthenButton", "wait 1", "show NGUI/MessageWindow/TipLabel",
            "click NGUI/MessageWindow/" + button, "wait 1");

        // The confirmation states a price of 30. Confirming with 40 leaves 10, Button3 cancels
        // with nothing taken, and 29 diamonds is too few.
        InOrder(output, "强化需要扣除30个钻石，你确定强化？");
        Assert.Equal(left, Global.Player.GetDiamond());
        Assert.Equal(strengthened, Has(PlayerDataType.TurretStrengthen, 3));
    }

    [Fact]
    public void AHiddenTurretUnlockedWithDiamondsJoinsTheLevelsTowers()
    {
        NewPlayer(4);
        Global.Player.SetDiamond(60);
        string output = Run("click NGUI/TurretDetailButton", "wait 1", "click " + Gallery + "TurretTab/TurretList/Grid/Item5",
            "click " + Gallery + "TurretTab/DiamondUnLockButton", "wait 1", "click NGUI/MessageWindow/Button1", "wait 1",
            "show NGUI/MessageWindow/TipLabel", "show " + Gallery + "TurretTab/TurretList/Grid/Item5");

        // Unlocking takes 50 diamonds (60 to 10) and removes GoldTower's lock line.
        InOrder(output, "恭喜你，隐藏炮塔解锁成功", "GoldTower");
        Assert.DoesNotContain("lock", output.Substring(output.LastIndexOf("GoldTower")));
        Assert.Equal(10, Global.Player.GetDiamond());
        Assert.Equal(1, Has(PlayerDataType.HideTurretUnLock, 5));

        // Starting level 4 loads the battle scene.
        Type("click " + Gallery + "CloseButton", "tap LevelButtons/levelbtn_4", "wait 1", "click NGUI/LevelInfoPanel/StartButton", "wait 2");
        Assert.Equal("map1-1", Application.loadedLevelName);
        int[] ids = BuildManager.buildManager.towerAvaiList.FindAll(t => t.enabledInLvl).ConvertAll(t => t.ID).ToArray();
        Array.Sort(ids);
        // The hidden tower 5 now joins the level's towers.
        Assert.Equal(new[] { 1, 2, 5 }, ids);
    }

    [Fact]
    public void APetIsUnlockedWithDiamondsChosenAndGoesIntoBattle()
    {
        NewPlayer(3);
        Global.Player.SetDiamond(40);
        string pets = Gallery + "ChowHoundTab/Grid/";
        string output = Run("click NGUI/TurretDetailButton", "wait 1", "click " + Gallery + "ChowHoundButton", "wait 0.5", "show " + pets + "ChowHound1",
            "show " + pets + "ChowHound2", "show " + pets + "ChowHoundNull0", "click " + pets + "ChowHound2/Button", "wait 1",
            "click NGUI/MessageWindow/Button1", "wait 1", "click " + pets + "ChowHound2/Button", "click " + pets + "ChowHound2",
            "show " + pets + "ChowHound2", "show " + Gallery + "ChowHoundTab/Name");

        // Pet 1 is in use, pet 2 is locked with an unlock price, and an empty slot reads "敬请期待";
        // after unlocking, pet 2 is selected and in use.
        InOrder(output, "chow-1", "qh-35", "使用中", "chow-0", "lock", "qh-37", "解锁", "ch-8", "qh-360", "敬请期待",
            "chow-2", "select", "qh-35", "使用中", "小笼包");
        // The unlock takes 30 diamonds, from 40 to 10.
        Assert.Equal(10, Global.Player.GetDiamond());
        Assert.Equal(2, Global.Player.GetSelectChowHoundId());

        // A level-3 battle then shows the chosen pet's sprite in the background.
        output = Type("click " + Gallery + "CloseButton", "tap LevelButtons/levelbtn_3", "wait 1", "click NGUI/LevelInfoPanel/StartButton", "wait 2",
            "show Scene/SceneItems/Background/background-Chowhound/ChowHound");
        Assert.EndsWith("chow-2\n", output);
    }
}
