/// <summary>
/// 菜的配方明细列表
/// </summary>
public class FoodMaterialContent
{
     /// <summary>
     /// Row id. A food has one row per material, all sharing its FoodId.
     /// </summary>
     public int FoodMaterialContentId;

    /// <summary>
    /// 菜ID
    /// </summary>
    public int FoodId;
    /// <summary>
    /// 材料Id
    /// </summary>
    public int MaterialId;

    /// <summary>
    /// 需求数量
    /// </summary>
    public int Quantity;
}
