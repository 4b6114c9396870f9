/// <summary>
/// 菜系
/// </summary>
public class Cuisine
{

    /// <summary>
    /// 菜肴Id
    /// </summary>
    public int CuisineId;

    /// <summary>
    /// 菜肴名
    /// </summary>
    public string CuisineName;

    /// <summary>
    /// 菜肴详细描述
    /// </summary>
    public string CuisineDetailed;
}
