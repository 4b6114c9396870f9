/*
 * Drives the world map's shop window and lottery wheel through Play.Run and Play.Type. It checks
 * prices, the balances saved in Global.Player, and the labels that show prints, checked in
 * sequence with InOrder. NewSave builds a save past level 3 with the map tutorial done and resets
 * statics that would otherwise carry over between tests in one process. Map then starts the
 * program from the main menu. Open builds the command text that opens the shop and, given a tab,
 * waits out the shop's lock before switching to it.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

// The shop's and the lottery wheel's jobs, played through the host on the world map.
public class ShopTests
{
    const string Shop = "NGUI/ShopWindow/Content/";

    // A new save past level 3 (the shop button open) holding these diamonds, with the map's and shop's statics as a new run has them.
    static void NewSave(int diamonds)
    {
        Sandbox.NewPersistentFolder();
        Global.Player.SetPlayerLastLevel(3);
        Global.Player.SetMenu(2);
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)TutorialType.Level, 2, false); // level 3's map tutorial done
        Global.Player.SetDiamond(diamonds);
        Global.BackMapFromTDsceneByWin = Global.IsNextButDown = Global.IsDemo = false;
        Global.LastCameraPos = Vector3.zero;
        ShopButton.currentShowingPageName = null;
    }

    static string Map(int diamonds, params string[] commands)
    {
        NewSave(diamonds);
        return Run(commands);
    }

    static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

    // The page in view: the one at its place, the others are out.
    static void InView(int page)
    {
        // The page in view sits at x 0 and the others at x -2000, within 1 unit.
        for (int i = 1; i <= 4; i++) Assert.Equal(i == page ? 0 : -2000, GameObject.Find(Shop + "page" + i).transform.localPosition.x, 1);
    }

    // The shop opened from the toolbar and, given a tab, switched to it once the 2 s lock is over.
    static string Open(string tab)
    {
        // The waits of 2.5 s and 2 s cover the opening and the tab lock, and a tab is clicked
        // through its -off child.
        return "click NGUI/ToolPanel/Panel/ShopButton\nwait 2.5" + (tab == null ? "" : "\nclick " + Shop + "Tabs/" + tab + "/" + tab + "-off\nwait 2");
    }

    [Fact]
    public void TheShopOpensOnItsPageFromTheToolbarOrTheLivesAndItsTabsSwitchPages()
    {
        string output = Map(0, Open(null), "show " + Shop + "Tabs", "show " + Shop + "page2/Exchange2");
        // From the toolbar the shop opens on the Diamond tab, page 1, and the gold page's
        // Exchange2 reads 50 diamonds for 3000 gold.
        InOrder(output, "Diamond-on", "Gold-off", "Props-off", "Life-off", "50", "3000");
        InView(1);

        InOrder(Type("click " + Shop + "Tabs/Props/Props-off", "wait 2", "show " + Shop + "Tabs"), "Diamond-off", "Gold-off", "Props-on", "Life-off");
        InView(3);
        // The add-diamond button jumps back to page 1.
        Type("click " + Shop + "AddDiamondButton", "wait 2");
        InView(1);
        // Closing removes the window, so show prints nothing.
        Assert.Equal("", Type("click " + Shop + "CloseButton", "wait 1", "show NGUI/ShopWindow"));

        // Opened from the lives window's diamond button, the shop hides that window and brings it
        // back on close.
        Type("click NGUI/LifePanel/AddButton", "wait 1", "click NGUI/LifeSystemUI1/DiamondButton", "wait 2.5");
        Assert.Null(GameObject.Find("NGUI/LifeSystemUI1"));
        InView(1);
        Type("click " + Shop + "CloseButton", "wait 1");
        Assert.NotNull(GameObject.Find("NGUI/LifeSystemUI1"));
    }

    [Fact]
    public void DiamondsBuyGoldAtTheRateAndEveryLabelFollowsButWithoutEnoughNothingChanges()
    {
        // Exchange1 trades 10 diamonds for 500 gold, so 20 leaves 10. The gold and diamond labels
        // must show the new balances.
        string output = Map(20, Open("Gold"), "click " + Shop + "page2/Exchange1", "show " + Shop + "page2", "show " + Shop + "page1/Diamond");
        int gold = Global.Player.GetPlayerGold();
        InOrder(output, "10", gold.ToString(), "Exchange1", "10", "500", "Exchange2", "50", "3000", "10");
        Assert.Equal(10, Global.Player.GetDiamond());

        // Exchange2 needs 50 diamonds, so with 10 both balances stay unchanged.
        Type("click " + Shop + "page2/Exchange2");
        Assert.Equal(10, Global.Player.GetDiamond());
        Assert.Equal(gold, Global.Player.GetPlayerGold());
    }

    [Fact]
    public void APropIsChosenAndBoughtForItsDiamonds()
    {
        // Three buy clicks with 25 diamonds: two purchases at 10 leave 5, too few for the third,
        // so skill 2 ends at 2.
        string output = Map(25, Open("Props"), "click " + Shop + "page3/Prop2", "click " + Shop + "page3/BuyProp", "click " + Shop + "page3/BuyProp",
            "click " + Shop + "page3/BuyProp", "show " + Shop + "page3");
        InOrder(output, "10", "5", "擀面杖", "沿路碾压所有敌人", "RollingPin", "pingdiguo", "0", "RollingPin", "2", "glow");
        Assert.Equal(2, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 2));
        Assert.Equal(5, Global.Player.GetDiamond());
    }

    [Theory]
    [InlineData(3, false, 4, 2)]
    [InlineData(5, false, 5, 10)]
    [InlineData(3, true, 3, 10)]
    public void ALifeCostsEightDiamondsWhenLivesAreNeitherFullNorInfinite(int lives, bool infinite, int livesAfter, int diamondsAfter)
    {
        NewSave(10);
        // refillStart is now, so no refill period has passed when the LifeSystem loads.
        Global.Player.SetLifeInfo(new LifeSystemInfo { lifeCount = lives, isInfinite = infinite, refillStart = DateTime.Now.Ticks });
        string output = Run(Open("Life"), "click " + Shop + "page4/BuyLife", "show " + Shop + "page4", "show NGUI/LifePanel/Count");

        InOrder(output, "8", "1", diamondsAfter.ToString(), livesAfter.ToString());
        Assert.Equal(livesAfter, UnityEngine.Object.FindObjectOfType<LifeSystem>().GetCurrentLifeCount());
        Assert.Equal(diamondsAfter, Global.Player.GetDiamond());
    }

    [Fact]
    public void TheRechargePagesSwipeAndAnUnpaidPurchaseGivesNothing()
    {
        string offer = "show " + Shop + "page1/FirstOffer";
        // The drag left by 100 moves to the next offer. Next and Previous then move one offer each
        // way, ending on the second offer, dot index 1. The recharge that follows is unpaid.
        string output = Map(0, Open(null), offer, "drag " + Shop + "page1 -100 0", "wait 2", offer, "click " + Shop + "page1/NextButton", "wait 2", offer,
            "click " + Shop + "page1/PreviousButton", "wait 2", "click " + Shop + "page1/RechargeButton", "wait 1", "show NGUI/MessageWindow/TipLabel");

        InOrder(output, "6元", "60", "120", "yh-01", "10元", "120", "240", "yh-02", "20元", "300", "600", "yh-03", "购买失败！");
        Assert.Equal(1, Find<PageDot>(Shop + "page1/Dots/Indicator").currentDot);
        Assert.Equal(0, Global.Player.GetDiamond());
        Assert.False(Global.Player.GetIsFirstRecharge());
    }

    [Fact]
    public void APaidFirstRechargeGivesTheFirstOfferOnceThenTheRegularOne()
    {
        Map(0, Open(null));
        // Answer "1" makes the purchase go through, and the finally restores "0", which the other
        // tests expect.
        Billing.answer = "1";
        try
        {
            string output = Type("click " + Shop + "page1/RechargeButton", "wait 1", "show NGUI/MessageWindow/TipLabel", "show " + Shop + "page1");
            InOrder(output, "购买成功！", "6元", "60", "120");
            Assert.DoesNotContain("first-recharge", output);
            // The first paid recharge gives 120 and sets the first-recharge flag; the next gives
            // 60, so 120 + 60 = 180.
            Assert.Equal(120, Global.Player.GetDiamond());
            Assert.True(Global.Player.GetIsFirstRecharge());

            Type("click NGUI/MessageWindow/Button1", "wait 1", "click " + Shop + "page1/RechargeButton");
            Assert.Equal(180, Global.Player.GetDiamond());
        }
        finally { Billing.answer = "0"; }
    }

    [Fact]
    public void ASpinCostsTwoDiamondsGivesOneWheelPrizeAndTheWheelStopsOnIt()
    {
        Map(2, "click NGUI/LotteryButton", "wait 1");
        MainLottery lottery = Find<MainLottery>("NGUI/LotteryPanel");
        int gold = Global.Player.GetPlayerGold();
        // The spin costs 2 diamonds, leaving 0, so any diamonds afterwards come from the prize.
        Assert.Equal("2\n", Type("show NGUI/LotteryPanel/StartButton/Label", "click NGUI/LotteryPanel/StartButton"));
        // Polls in 0.5 s steps, up to 20 s, until Start is enabled again, which marks the end of
        // the spin.
        for (int i = 0; i < 40 && !lottery.StartButton.isEnabled; i++) Type("wait 0.5");
        string output = Type("wait 0.5", "show NGUI/LotteryPanel/Winning");

        // The second printed line is prize followed by the id, and Substring(5) drops the word
        // prize.
        int id = int.Parse(output.Split('\n')[1].Substring(5));
        LotteryInfo prize = Global.DB.GetLotteryInfoByType((int)LotteryType.WorldMap).Find(l => l.LotteryInfoID == id);
        Assert.Equal("X" + prize.Quantity + "\nprize" + id + "\ngrowth-effect\n", output);
        Assert.Equal(prize.LotteryType == "Diamond" ? prize.Quantity : 0, Global.Player.GetDiamond());
        Assert.Equal(gold + (prize.LotteryType == "Gold" ? prize.Quantity : 0), Global.Player.GetPlayerGold());
        for (int skill = 1; skill <= 5; skill++)
            Assert.Equal(prize.LotteryType == "Ability" && prize.TargerId == skill ? prize.Quantity : 0, Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, skill));
        // LotteryItemsAngle is indexed by id - 9, and the turntable must rest within 2 degrees of
        // that slot.
        Assert.InRange((int)lottery.Turntable.localRotation.eulerAngles.z, lottery.LotteryItemsAngle[id - 9] - 2, lottery.LotteryItemsAngle[id - 9] + 2);
    }

    [Fact]
    public void ThePrizesComeAtTheirConfiguredPercentages()
    {
        Map(800, "click NGUI/LotteryButton", "wait 1");
        MainLottery lottery = Find<MainLottery>("NGUI/LotteryPanel");
        // 800 diamonds pay for 400 spins at 2 each.
        for (int i = 0; i < 400; i++) lottery.OnStartButtonClick(); // the Start button's click, each prize given at once

        // The ability prizes hold 35 of the 100 slots, the last ones (about 140 of 400 spins); the pan and the rolling pin come two at a time.
        int abilities = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 1) / 2 + Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 2) / 2
            + Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 3) + Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, 4);
        // The range 100 to 180 leaves room for chance around the expected 140.
        Assert.InRange(abilities, 100, 180);
    }

    [Fact]
    public void ClosedDuringAWinTheWheelShowsOnlyTheNextWinsPrize()
    {
        // 4 diamonds pay for both spins.
        Map(4, "click NGUI/LotteryButton", "wait 1", "click NGUI/LotteryPanel/StartButton");
        MainLottery lottery = Find<MainLottery>("NGUI/LotteryPanel");
        for (int i = 0; i < 40 && !lottery.StartButton.isEnabled; i++) Type("wait 0.5");
        // After closing during the first win and spinning again, the panel must show only the
        // second win's prize.
        Type("wait 1", "click NGUI/LotteryPanel/CloseButton", "wait 1", "click NGUI/LotteryButton", "wait 1", "click NGUI/LotteryPanel/StartButton");
        for (int i = 0; i < 40 && !lottery.StartButton.isEnabled; i++) Type("wait 0.5");
        string output = Type("wait 1", "show NGUI/LotteryPanel/Winning");

        int id = int.Parse(output.Split('\n')[1].Substring(5));
        LotteryInfo prize = Global.DB.GetLotteryInfoByType((int)LotteryType.WorldMap).Find(l => l.LotteryInfoID == id);
        Assert.Equal("X" + prize.Quantity + "\nprize" + id + "\ngrowth-effect\n", output);
    }

    [Fact]
    public void WithoutTwoDiamondsTheWheelOffersTheShopAndComesBackAfterIt()
    {
        // With 1 diamond the spin is refused with a tip. Button1 accepts, closing the wheel and
        // opening the shop on page 1, and closing the shop brings the wheel back.
        string output = Map(1, "click NGUI/LotteryButton", "wait 1", "click NGUI/LotteryPanel/StartButton", "wait 1", "show NGUI/MessageWindow/TipLabel",
            "click NGUI/MessageWindow/Button1", "wait 2.5");
        InOrder(output, "钻石不足,是否需要购买！");
        Assert.Null(GameObject.Find("NGUI/LotteryPanel"));
        InView(1);
        Assert.Equal(1, Global.Player.GetDiamond());

        Type("click " + Shop + "CloseButton", "wait 1");
        Assert.NotNull(GameObject.Find("NGUI/LotteryPanel"));
    }
}
