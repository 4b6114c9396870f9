/// <summary>
/// 菜肴信息
/// </summary>
public class FoodInfo
{

    /// <summary>
    /// 菜肴ID
    /// </summary>
    public int FoodId;

    /// <summary>
    /// 菜肴类型ID
    /// </summary>
    public int CuisineId;

    /// <summary>
    /// 菜名
    /// </summary>
    public string FoodName;

    /// <summary>
    /// 菜的图片名称
    /// </summary>
    public string ImgName;

    /// <summary>
    /// 菜肴的详细描述
    /// </summary>
    public string FoodDetailed;

    /// <summary>
    /// 烹饪时间
    /// </summary>
    public int CookTime;

    /// <summary>
    /// 制作价格
    /// </summary>
    public int CookPrice;

    /// <summary>
    /// 制作后可获得的生长值
    /// </summary>
    public int CookGrowthValue;

    /// <summary>
    /// 制作难度
    /// </summary>
    public double CookDifficulty;
}
