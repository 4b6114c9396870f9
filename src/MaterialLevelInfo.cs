/// <summary>
/// 材料等级表的实体类
/// </summary>
public class MaterialLevelInfo
{
    //无参构造函数
    public MaterialLevelInfo()
    {

    }
    //id
    public int MaterialLeveId;
    //等级名称
    public string LevelName;
    //掉落最小概率
    public int MinDropProbability;
    //掉落最大概率
    public int MaxDropProbability;
}
