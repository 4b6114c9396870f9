/*
 * Plays the battle scene through Play's host commands: tapping lands, clicking panel buttons and
 * waiting simulated seconds. Each test then checks the seed objects, the energy and the text that
 * show prints for UI paths. Every test starts with the local Battle, which loads the level on a
 * new save, raises playerLife so that leaking creeps cannot end the level, and waits out the
 * countdown. Sow taps a land and picks the first seed button, which the cost-ordered list fills
 * with Seed1.
 */
using UnityEngine;
using Xunit;
using static Play;

// The seeds' jobs, played through the host in the battle scene.
public class SeedsTests
{
    const string Panel = "NGUI/Camera/Panel/";
    /// <summary>
    /// Lands are named SeedLand followed by their number, so Lands + 3 is land 3.
    /// </summary>
    const string Lands = "Scene/SceneItems/BuildPlatforms/SeedLand";
    const string Basket = Panel + "FoodBasket";
    const string SeedList = Panel + "ScHUD/Center/AnchorBottomLeft/SeedListButton";
    const string Pause = Panel + "ScHUD/Center/AnchorTopUI/AnchorCenter/PauseButton";

    // A new save, the program up to the main menu, then the level's battle through its countdown; the creeps that get
    // through cost no more than the many lives given, so that the level lasts.
    static void Battle(int level)
    {
        Play.Battle(level);
        GameControl.gameControl.playerLife = 1000;
        Type("wait 3");
    }

    static UnitSeed Seed(string name) { return GameObject.Find(name).GetComponent<UnitSeed>(); }
    /// <summary>
    /// Before its first nursing a seed has no texture, which reads as the empty string; after
    /// nursing the texture is named like seed1-2.
    /// </summary>
    static string Stage(UnitSeed seed) { return seed.SeedSprite.renderer.material.mainTexture == null ? "" : seed.SeedSprite.renderer.material.mainTexture.name; }

    // The cheapest seed (vegetables, type 1) sown on a land.
    static UnitSeed Sow(int land)
    {
        Type("tap " + Lands + land, "click " + Panel + "SeedPanel/Table/SeedTypeButton0");
        return Seed("Seed1(Clone)");
    }

    [Fact]
    public void ATapOnAFreeLandListsTheSeedsByCostAndOneSownTakesItsEnergy()
    {
        Battle(3);
        Type("tap " + Lands + 3);

        Assert.True(UINGUI.instance.uiSeedPanel.isOn);
        // Sorting by cost (20, 30, 40, 50) puts seed3 before seed2, so button 1 sows seed3.
        Assert.Equal("seed1\n20\nseed3\n30\nseed2\n40\nseed4\n50\n", Shown(Panel + "SeedPanel"));
        Type("click " + Panel + "SeedPanel/Table/SeedTypeButton1");

        UnitSeed seed = Seed("Seed3(Clone)");
        Assert.Equal(3, seed.seed.Material.MaterialTypeId);
        Assert.Equal(GameObject.Find(Lands + 3).transform.position, seed.transform.position);
        // Level 3 starts at 150 energy, and seed3 costs 30, leaving 120.
        Assert.Equal(120, Energy());
        Assert.False(UINGUI.instance.uiSeedPanel.isOn);
        // The land's Land child is removed while a seed occupies it.
        Assert.Null(GameObject.Find(Lands + "3/Land"));
    }

    [Fact]
    public void SeedsTheEnergyDoesNotCoverAreGreyed()
    {
        Battle(3);
        // 150 - 115 leaves 35: seed3 at 30 stays enabled, and seed2 at 40 is greyed and disabled.
        GameControl.GainResource(-115);
        Type("tap " + Lands + 3);
        string table = Panel + "SeedPanel/Table/SeedTypeButton";

        Assert.Equal("seed3\n30\n", Shown(table + 1));
        Assert.Equal("seed2\n40\ngrey\n", Shown(table + 2));
        Assert.False(GameObject.Find(table + 2).GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void ASeedGrowsAStageNursingPaysForTheNextAndThenItRipens()
    {
        Battle(3);
        UnitSeed seed = Sow(3);
        // A stage takes about 10 s: at 9.7 s the status is still 0, and at 10.2 s it is 2 with the
        // upgrade marker shown.
        Type("wait 9.7");
        Assert.Equal(0, seed.currentStatus);
        Type("wait 0.5");
        Assert.Equal(2, seed.currentStatus);
        Assert.Contains("seed-upgrade", Shown("Seed1(Clone)"));

        Type("tap Seed1(Clone)");
        Assert.Equal("icon_05_01\nenergy\n10\n", Shown(Panel + "SeedInfo"));
        Type("click " + Panel + "SeedInfo/ButtonUpgrade");
        // 150 - 20 for sowing - 10 for nursing = 120.
        Assert.Equal(120, Energy());
        Assert.Equal("seed1-2", Stage(seed));
        Assert.DoesNotContain("seed-upgrade", Shown("Seed1(Clone)"));
        Type("wait 9.7");
        Assert.False(seed.IsMature);
        Type("wait 0.5");
        Assert.True(seed.IsMature);
        Assert.Contains("mature1", Shown("Seed1(Clone)"));
    }

    [Fact]
    public void GrowthStopsWhileTheGameIsPaused()
    {
        Battle(3);
        UnitSeed seed = Sow(3);
        // Counted time is 5 s before the pause plus 4.5 s after it, and the 10 s in pause do not
        // count; 9.5 s falls short of the stage, and one more second passes it.
        Type("wait 5", "click " + Pause, "wait 10", "click " + Pause, "wait 4.5");
        Assert.Equal(0, seed.currentStatus);
        Type("wait 1");
        Assert.Equal(2, seed.currentStatus);
    }

    [Fact]
    public void NursingWaitsForEnoughEnergy()
    {
        Battle(3);
        UnitSeed seed = Sow(3);
        // 150 - 20 - 125 leaves 5, below the nursing cost of 10. The panel shows another icon, no
        // marker appears, and the click changes nothing.
        GameControl.GainResource(-125);
        Type("wait 10.5", "tap Seed1(Clone)");

        Assert.Contains("icon_05_04", Shown(Panel + "SeedInfo"));
        Assert.DoesNotContain("seed-upgrade", Shown("Seed1(Clone)"));
        Type("click " + Panel + "SeedInfo/ButtonUpgrade");
        Assert.Equal(5, Energy());
        Assert.Equal(2, seed.currentStatus);
        Assert.Equal("", Stage(seed));
    }

    [Fact]
    public void AHarvestGivesEnergyTheIngredientAndTaskProgressAndTheLandComesBack()
    {
        Battle(5);
        UnitSeed seed = Seed("Seed1(Clone)");
        // Level 5 starts with Seed1 already sown: it grows, is nursed and grows again, about 10 s
        // each, until ripe.
        Type("wait 10.2", "tap Seed1(Clone)", "click " + Panel + "SeedInfo/ButtonUpgrade", "wait 10.2");
        Assert.True(seed.IsMature);
        // Set to 100 so that the ingredient drop is expected on every run.
        seed.seed.Material.DropProbability = 100;
        int energy = Energy();

        Type("tap Seed1(Clone)", "wait 0.3");
        // The harvest gives 40 energy, records the seed under its material id and advances the
        // first task by one.
        Assert.Equal(energy + 40, Energy());
        Assert.Equal(new[] { seed.seed }, GameControl.gameControl.PlayerGetSeeds[seed.seed.Material.MaterialId]);
        Assert.Equal(1, TaskManager.Current.TaskDatas[0].Count);
        Assert.Contains("40\n", Shown(Panel + "ScHUD/Center/EnergyFlyOut(Clone)"));
        // The land rests, and after 5 s the seed and fly-out are gone and the land reads land-2
        // again.
        Assert.Contains("land-resting", Shown("Unavailable(Clone)"));
        Assert.Null(GameObject.Find(Lands + "3/Land"));
        Type("wait 5");
        Assert.Null(GameObject.Find("Seed1(Clone)"));
        Assert.Null(GameObject.Find(Panel + "ScHUD/Center/EnergyFlyOut(Clone)"));
        Assert.Contains("land-2", Shown(Lands + "3"));

        Type("click " + SeedList, "wait 0.5");
        // The basket lists the harvested ingredient's image, its name and a count of 1.
        Assert.Equal(seed.seed.Material.ImgName + "\n" + seed.seed.Material.MaterialName + "\n1\nCloseButton\n", Shown(Basket));
    }

    [Fact]
    public void DiamondsUnlockTheNextLandAtItsPriceAndTooFewOpenTheDiamondShop()
    {
        Battle(3);
        Global.Player.SetDiamond(25);
        Type("tap " + Lands + 2);
        // Land 2 costs 10 diamonds, so 25 leaves 15.
        Assert.Equal("diamond\n10\nBuyButton\n", Shown(Panel + "SeedLandBuyPanel"));

        Type("click " + Panel + "SeedLandBuyPanel/BuyButton");
        Assert.Equal(15, Global.Player.GetDiamond());
        Assert.Equal(1, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.LandUnLock, 2));
        // The land-opened effect lasts under a second after the purchase.
        Assert.Equal("land-1\nland-opened\n", Shown(Lands + 2));
        Type("wait 1");
        Assert.Equal("land-1\n", Shown(Lands + 2));

        Type("tap " + Lands + 1);
        // Land 1 costs 20, more than the 15 left, so its panel shows a mask. The click buys
        // nothing, pauses the game and scales in the diamond shop.
        Assert.Equal("diamond\n20\nmask\nBuyButton\n", Shown(Panel + "SeedLandBuyPanel"));
        Type("click " + Panel + "SeedLandBuyPanel/BuyButton", "wait 0.3");
        Assert.Equal(15, Global.Player.GetDiamond());
        Assert.Contains("padlock", Shown(Lands + 1));
        Assert.True(GameControl.IsPause());
        Assert.Equal(Vector3.one, GameObject.Find(Panel + "TDDiamond").transform.localScale);
    }

    [Fact]
    public void TheBasketPausesAndResumesOnlyAPauseOfItsOwn()
    {
        Battle(3);
        // Opening the basket pauses the game, and closing it resumes only a pause the basket made.
        Type("click " + SeedList, "wait 0.4");
        Assert.True(GameControl.IsPause());
        Assert.Equal("菜篮子是空的\nCloseButton\n", Shown(Basket));
        Type("click " + Basket + "/AnchorCenter/CloseButton", "wait 0.4");
        Assert.False(GameControl.IsPause());
        Assert.Null(GameObject.Find(Basket));

        // With the Pause button already pressed, closing the basket must leave the game paused.
        Type("click " + Pause, "click " + SeedList, "wait 0.4", "click " + Basket + "/AnchorCenter/CloseButton", "wait 0.4");
        Assert.True(GameControl.IsPause());
    }

    [Fact]
    public void LevelFiveStartsWithVegetablesAndSeafoodOnTheFreeLands()
    {
        Battle(5);
        // Level 5 puts Seed1 on land 3 and Seed4 on land 4, with 200 energy.
        Assert.Equal(GameObject.Find(Lands + 3).transform.position, Seed("Seed1(Clone)").transform.position);
        Assert.Equal(GameObject.Find(Lands + 4).transform.position, Seed("Seed4(Clone)").transform.position);
        Assert.Equal(2, GameControl.GetAllSeed().Count);
        Assert.Equal(200, Energy());
    }
}
