/// <summary>
/// Which lottery wheel; the value is LotteryInfo.LotteryInterfaceType in td.db.
/// </summary>
public enum LotteryType
{
    WorldMap = 1,
    Gameing = 2
}
