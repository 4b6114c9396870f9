/// <summary>
/// 怪物说明表的实体类
/// </summary>
public class MonsterInfo
{   public MonsterInfo()
    {

    }
    //怪物ID
    public int MonsterId;
    //怪物名称
    public string MonsterName;
    //怪物描述
    public string MonsterDetailed;
    //怪物刷新权重
    public int SpawnWeight;

}
