/// <summary>
/// 能力
/// </summary>
public class AbilityInfo
{
    /// <summary>
    /// 能力信息Id
    /// </summary>
    public int AbilityInfoId;

    /// <summary>
    /// 能力名称
    /// </summary>
    public string AbilityName;

    public string AbilityNameCN;

    /// <summary>
    /// 能力的详细说明
    /// </summary>
    public string AbilityDetailed;

    /// <summary>
    /// 如果生长值小于这个值为禁用状态
    /// </summary>
    public int NeedGrowthValue;

    /// <summary>
    /// 能力的图片
    /// </summary>
    public string AbilityIconName;

    /// <summary>
    /// 购买这个能力所需要的钻石
    /// </summary>
    public int Diamond;
}
