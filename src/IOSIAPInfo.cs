using UnityEngine;

/// <summary>
/// IOS内购信息
/// </summary>
public class IOSIAPInfo
{
    /// <summary>
    /// ID
    /// </summary>
    public int InfoId;

    /// <summary>
    /// 编号
    /// </summary>
    public string IAPNum;

    /// <summary>
    /// 描述文字类型
    /// </summary>
    public string IAPType;

    /// <summary>
    /// 道具类型
    /// </summary>
    public string ProductType;

    /// <summary>
    /// 如果是个性化头像，那么这个值就是头像ID
    /// </summary>
    public int ProductID;

    /// <summary>
    /// 道具数量
    /// </summary>
    public int ProductQuantity;

    /// <summary>
    /// 道具赠送数量
    /// </summary>
    public int ProductGiveQuantity;
}
