/// <summary>
/// 材料类型实体类
/// </summary>
public class MaterialType
{
    //无参构造函数
    public MaterialType()
    {
    }
    //材料类型ID
    public int MaterialTypeId;
    //材料类型名称
    public string MaterialTypeName;
    //种子消费的能量
    public int SeedConsumeEnergy;
    //种子收获的能量
    public int SeedHarvestingEnergy;
    //种子需要照顾的次数
    public int SeedNursingNumber;
    //种子照顾一次获取的能量
    public int SeedNursingEnergy;
    //种子种植的时间
    public int SeedNursingTime;
}
