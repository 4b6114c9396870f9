/// <summary>
/// 解锁花盆的实体类
/// </summary>
public class SeedLandInfo
{
    //无参构造函数
    public SeedLandInfo()
    { }
    //id
    public int ID;
    //花盆解锁需要的等级
    public int UnlockLevelId;
    //花盆解锁需要的钻石
    public int UnlockDiamondQuantity;
}
