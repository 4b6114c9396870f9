using UnityEngine;
/// <summary>
/// 关卡场景管理类
/// </summary>
public class LevelBase : TutorialBase
{
    void Start()
    {
        LevelInit();
    }

    // Use this for initialization
    virtual protected void LevelInit()
    {
        //初始化遮罩相机
        Tutorial.instance.ShowMaskCamera();
    }
}
