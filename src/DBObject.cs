//关卡防御塔信息
public class LevelDefaultTurret
{
    /// <summary>
    /// These classes hold public fields only, with no constructors or checks. Every value,
    /// including ids such as LevelId or TurretId that point at other records, is kept exactly as it
    /// was filled in.
    /// </summary>
    public int LevelDefaultTurretID;
    public int LevelId;
    public int TurretId;
    public int BuildPlatformId;
    public int TurretLevel;
}
//关卡食物信息
public class LevelFood
{
    public int LevelId;
    public int FoodId;
    public int Quantity;
}
//关卡信息
public class LevelInfo
{
    public int LevelId;
    public string LevelDetailed;
    public int TotalWave;
    public int MaterialLevelId;
    public int DefaultEnergy;
    public int LevelMapType;
    public int LevelType;
    public string audioClipName;

}
//关卡怪物信息
public class LevelMonster
{
    public int LevelMonsterId;
    public int LevelId;
    public int WaveNum;
    public int MonsterId;
    public int Quantity;
    /// <summary>
    /// Speed, interval and HP are doubles, unlike the int fields around them, so fractional values
    /// are kept.
    /// </summary>
    public double MonsterSpeed;
    public double Interval;
    public double MonsterHP;
    /// <summary>
    /// 怪物单独设置缩放大小（用于boss）
    /// </summary>
    public string overrideScale;

    /// <summary>
    /// Held as an int rather than a bool, like the other numeric fields here.
    /// </summary>
    public int IsBossWave;
    public int Energy;
    public int PathNum;
}
//关卡奖励信息
public class LevelReward
{
    public int LevelRewardId;
    public int LevelId;
    public int MaterialId;
    public int Quantity;
}
//关卡选择食物信息
public class LevelSelectFood
{
    public int LevelId;
    public int FoodId;
    public int FoodQuantity;
    public int CuisineId;
    public int CuisineQuantity;
}
//关卡任务信息
public class LevelTask
{
    public int LevelTaskId;
    public int LevelId;
    public int TaskTypeId;
    public int TargerId;
    public int TargerNumber;
    public int TargetResults;
    public string TaskExplanation;
}
//关卡传送门信息
public class LevelTeleporter
{
    public int LevelTeleporterID;
    public int LevelId;
    public int TeleporterHP;
}
//关卡防御塔列表
public class LevelTurret
{
    public int LevelId;
    public int TurretId;
}
//物品兑换
public class ShopItemExchange
{
    public int ShopItemExchangeId;
    public int FromShopItemId;
    public int ToShopItemId;
    public int FromNum;
    /// <summary>
    /// A separate count beside FromNum; this class does not derive either one from the other.
    /// </summary>
    public int IOSFromNum;
    public int ToNum;
    public string FromShopItemName;
    public string ToShopItemName;
    public string IAPname;
    /// <summary>
    /// These three codes are kept as text rather than numbers, so leading zeros or letters are
    /// preserved as given.
    /// </summary>
    public string AndroidNumber;
    public string PayCode;
    public string CDMAIAP;
}
