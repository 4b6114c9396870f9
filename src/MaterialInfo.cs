/// <summary>
/// 材料说明表实体类
/// </summary>

public class MaterialInfo
{
    //无参构造函数
    public MaterialInfo()
    {
    }
    //材料Id
    public int MaterialId;
    //材料名称
    public string MaterialName;
    //材料类型ID
    public int MaterialTypeId;
    //价格
    public int Price;
    //图片名字
    public string ImgName;
    //描述
    public string MaterialDetailed;
    //材料等级ID
    public int MaterialLevelId;
    //掉落概率
    public int DropProbability;
    //材料类型名称
    public string MaterialTypeName;

}
