/// <summary>
/// Plain data record. Image and animation fields hold names, not the assets themselves.
/// </summary>
public class ChowHoundInfo
{
    /// <summary>
    /// 信息Id
    /// </summary>
    public int ChowHoundInfoId;

    /// <summary>
    /// 名字
    /// </summary>
    public string ChowHoundName;

    /// <summary>
    /// 解锁按钮的图片名称
    /// </summary>
    public string IconName;

    /// <summary>
    /// 动画名称
    /// </summary>
    public string AnimationName;

    /// <summary>
    /// 专属能力说明
    /// </summary>
    public string ChowHoundExplain;

    /// <summary>
    /// 专属技能名称
    /// </summary>
    public string SkillName;

    /// <summary>
    /// 专属技能图片名称
    /// </summary>
    public string SkillIconName;

    /// <summary>
    /// 专属技能说明
    /// </summary>
    public string SkillExplain;

    /// <summary>
    /// Three unlock fields; nothing here ties the flag to the two amounts.
    /// </summary>
    public int UnLockGrowthValue;
    public int UnLockDiamond;
    public bool IsGrowthValueUnLock;
}
