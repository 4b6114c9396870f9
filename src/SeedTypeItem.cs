/*
 * Seed button in the seed panel; clicking it sows this seed at the current build point. During the
 * tutorial the click is ignored unless tutorialCost is set and equals the energy shown on the
 * label.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 种子类型
/// </summary>
public class SeedTypeItem : MonoBehaviour
{
    /// <summary>
    /// 种子面板
    /// </summary>
    [HideInInspector]
    public UINGUISeedPanel UISeedPanel;
    [HideInInspector]
    public MaterialType SeedType;
    [HideInInspector]
    public MaterialLevelInfo materialLevelInfo;

    /// <summary>
    /// 新手引导关卡的消费
    /// </summary>
    [HideInInspector]
    public int tutorialCost = 0;

    /// <summary>
    /// 种子图片
    /// </summary>
    public UISprite SeedSprite;
    /// <summary>
    /// 种子消费
    /// </summary>
    public UILabel SeedConsumeEnergy;

    /// <summary>
    /// 该种子选择的种子所包含的食材清单
    /// </summary>
    [HideInInspector]
    public List<MaterialInfo> materialList = new List<MaterialInfo>();
    
    private void OnClick()
    {
        AudioManager2.Play("执行操作");
        if (GameControl.gameControl.IsTutorial)
        {
            if (tutorialCost == 0)
            {
                return;
            }
            else
            {
                // Parses the label text, so the label must hold an integer; for example,
                // tutorialCost 20 with the label "20" lets the click through.
                int energy = int.Parse(SeedConsumeEnergy.text);
                if (energy != tutorialCost)
                {
                    return;
                }
            }
        }

        // With no pending build point the click does nothing; otherwise the panel records this
        // item, hides and sows there, and the point is cleared.
        if (BuildManager.GetBuildInfo() != null)
        {
            UISeedPanel.CurrentSelectSeed = this;
            UISeedPanel.Hide();
            UISeedPanel.Sown(BuildManager.GetBuildInfo(), true);
            BuildManager.ClearBuildPoint();
        }
    }
}
