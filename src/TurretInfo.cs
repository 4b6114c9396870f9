/// <summary>
/// 炮台说明实体类
/// </summary>
public class TurretInfo
{
    //无参构造函数
    public TurretInfo()
    {
    }
    //炮台Id
    public int TurretId;
    //炮台名字
    public string TurretName;
    //炮台中文名字
    public string TurretNameCN;
    //炮台描述
    public string TurretDetailed;
    //炮台成长值字段
    public int NeedGrowthValue;
    //炮台的图标
    public string TurretIconName;
    //炮台damage
    public double Damage;
    //炮台Speed
    public double Speed;
    //IsFood
    public bool IsFoodStrengthen;
    //IsDiamond
    public bool IsDiamondStrengthen;
    //强化所需的钻石
    public int StrengthenNeedDiamond;
    //所需强化的星数量
    public int StrengthenNeedStar;
    //所需强化消耗的能量
    public int StrengthenNeedEmpirical;
    //强化效果说明
    public string StrengthenEffectExplain;
    //强度增强Damage
    public int StrengthenDamage;
    //速度增强Speed
    public int StrengthenSpeed;
    //成长值解锁
    public bool IsGrowthValueUnLock;
    //解锁需要的钻石数量
    public int UnLockNeedDiamond;

}
