/*
 * Guides the player through feeding a seedling until it matures, then to the food basket. Opening
 * the seed info panel puts the hollow on its upgrade button with guide2. Each maintain start
 * raises maintainCount and points at the seed: guide1 on the first feed, guide3 on the second.
 * When the seed matures, CompletePrompt shows guide4, then highlights the seed list button with
 * guide5. Showing the basket activates completeWait, whose completion hides the basket, resumes
 * the game and resets the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 新手引导喂养场景
/// </summary>
public class TutorialSeedMaintain : SceneBase
{
    private int maintainCount;
    private bool isMaintain;
    public GameObject guide1;    //喂养
    public GameObject guide2;   //喂养成功
    public GameObject guide3;   //喂养
    public GameObject guide4;   //弹出此画面
    public GameObject guide5;   //点击食物篮

    UnitSeed targetSeed;        //喂养的目标

    int levelid;
    private CompleteWait completeWait;

    /// <summary>
    /// Awake runs before OnEnable, so completeWait is already fetched when OnEnable subscribes to
    /// its event.
    /// </summary>
    void Awake()
    {
        levelid = 1;
        completeWait = Tutorial.instance.completeWait.GetComponent<CompleteWait>();
    }

    protected override void SceneInit()
    {
        base.SceneInit();
    }

    void OnEnable()
    {
        GameControl.onSeedMaintainE += GameControl_onSeedMaintainE;
        GameControl.onSeedInfoE += GameControl_onSeedInfoE;
        GameControl.onSeedMaintainCompleteE += GameControl_onSeedMaintainCompleteE;
        GameControl.onSeedMatureE += GameControl_onSeedMatureE;
        completeWait.onCompleteE += completeWait_onCompleteE;
        UINGUI.instance.uiFoodBasket.OnShowFoodBasketE += uiFoodBasket_OnShowFoodBasketE;
        // Input is locked while this object is enabled and unlocked on disable; the handlers below
        // toggle it between steps.
        GameControl.DisableReceivingInput();
    }

    void OnDisable()
    {
        GameControl.onSeedMaintainE -= GameControl_onSeedMaintainE;
        GameControl.onSeedInfoE -= GameControl_onSeedInfoE;
        GameControl.onSeedMaintainCompleteE -= GameControl_onSeedMaintainCompleteE;
        GameControl.onSeedMatureE -= GameControl_onSeedMatureE;
        completeWait.onCompleteE -= completeWait_onCompleteE;
        UINGUI.instance.uiFoodBasket.OnShowFoodBasketE -= uiFoodBasket_OnShowFoodBasketE;
        GameControl.EnableReceivingInput();
    }

    void uiFoodBasket_OnShowFoodBasketE()
    {
        CompleteFoodBasket();
    }

    void completeWait_onCompleteE()
    {
        UINGUI.instance.uiFoodBasket.Hide();
        GameControl.GameResume();
        // Resetting the count makes a later feed start again at the guide1 prompt.
        maintainCount = 0;
    }
    //禁用所有提示
    void disableGuide()
    {
        guide1.SetActive(false);
        guide2.SetActive(false);
        guide3.SetActive(false);
        guide4.SetActive(false);
        guide5.SetActive(false);
    }
    /// <summary>
    /// 点击树苗之后,进行第二步提示
    /// </summary>
    /// <param name="isShow"></param>
    void GameControl_onSeedInfoE(bool isShow)
    {
        Transform tfUpgrade = UINGUI.instance.uiSeedInfo.transform.Find("ButtonUpgrade");

        if (isShow)
        {
            GameControl.DisableReceivingInput();
            // The prompt appears only when the upgrade button is enabled; otherwise input stays
            // locked and no prompt is shown.
            if (tfUpgrade.GetComponent<UIButton>().enabled)
            {

                Vector3 scPos = UINGUI.uiCam.WorldToScreenPoint(tfUpgrade.position);
                Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
                // The hollow's y is flattened to 0 before placing it; this path moves the hollow
                // without activating it.
                hollowedPos.y = 0;
                Tutorial.instance.hollowed.transform.position = hollowedPos;

                disableGuide();
                Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
                promptPos.z = 0;
                guide2.transform.localScale = Vector3.zero;
                guide2.transform.position = promptPos;
                guide2.SetActive(true);

                iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            }
        }
    }

    /// <summary>
    /// 喂养开始
    /// </summary>
    /// <param name="seed"></param>
    void GameControl_onSeedMaintainE(UnitSeed seed)
    {
        isMaintain = true;
        // targetSeed must be set before MaintainPrompt, because mapScreenToHollowed reads it;
        // GameControl_onSeedMaintainCompleteE reuses the same seed.
        targetSeed = seed;
        GameControl.EnableReceivingInput();
        maintainCount += 1;
        MaintainPrompt();
    }
    /// <summary>
    /// 在喂养画面中,显示提示对话框
    /// </summary>
    private void MaintainPrompt()
    {
        mapScreenToHollowed();

        Tutorial.instance.hollowed.SetActive(true);
        // The prompt is placed from child's position, while the hollow follows targetSeed.
        Vector3 scPos = Camera.main.WorldToScreenPoint(child.transform.position);
        Vector3 pos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        pos.z = 0;
        // A count of 1 shows guide1 and a count of 2 shows guide3. Any other count leaves the
        // current prompts as they are, while the hollow still moves to the seed.
        switch (maintainCount)
        {
            case 1:
                disableGuide();
                guide1.transform.localScale = Vector3.zero;
                guide1.transform.position = pos;
                guide1.SetActive(true);
                iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
                break;
            case 2:
                disableGuide();
                guide3.transform.localScale = Vector3.zero;
                guide3.transform.position = pos;
                guide3.SetActive(true);
                iTween.ScaleTo(guide3, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
                break;
        }
    }

    void GameControl_onSeedMaintainCompleteE(UnitSeed seed)
    {
        isMaintain = false;
        GameControl.DisableReceivingInput();
        disableGuide();
        mapScreenToHollowed();
        Tutorial.instance.hollowed.SetActive(false);
    }

    //把屏幕位置映射过去
    void mapScreenToHollowed()
    {
        Vector3 scPos = Camera.main.WorldToScreenPoint(targetSeed.transform.position);
        Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowedPos.y = 0;
        Tutorial.instance.hollowed.transform.position = hollowedPos;
    }



    /// <summary>
    /// 树苗生长成功之后,进行提示
    /// </summary>
    /// <param name="seed"></param>
    void GameControl_onSeedMatureE(UnitSeed seed)
    {
        // The mature seed's height is flattened to 0, and UnavailableTime is set to 1, before the
        // closing prompt starts.
        seed.transform.position = new Vector3(seed.transform.position.x, 0, seed.transform.position.z);
        Tutorial.instance.RecoveryPlatformTD();
        seed.UnavailableTime = 1;
        StartCoroutine(CompletePrompt());
    }

    IEnumerator CompletePrompt()
    {
        disableGuide();
        guide4.transform.localScale = Vector3.zero;
        guide4.SetActive(true);
        iTween.ScaleTo(guide4, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        Tutorial.instance.hollowed.SetActive(false);

        Tutorial.instance.ShowSkipPanel();
        // Same skippable wait, here four seconds: started at 20, it ends after 24 unless isSkip
        // cuts it short.
        float endTime = Time.time + 4;
        while (Time.time <= endTime)
        {
            if (isSkip)
            {
                endTime = Time.time;
            }
            yield return null;
        }
        isSkip = false;
        Tutorial.instance.HideSkipPanel();
        guide4.SetActive(false);

        // The seed list button is found by a fixed hierarchy path under UINGUI. Renaming any
        // object on that path makes Find return null. The button is enabled so the player can
        // click it.
        Transform tfSeedListBut = UINGUI.instance.transform.Find("Camera/Panel/ScHUD/Center/AnchorBottomLeft/SeedListButton");
        tfSeedListBut.GetComponent<UIButton>().enabled = true;
        Vector3 scPos = UINGUI.uiCam.WorldToScreenPoint(tfSeedListBut.position);
        Vector3 hollowed = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowed.y = 0;
        Tutorial.instance.hollowed.transform.position = hollowed;
        Tutorial.instance.hollowed.SetActive(true);

        Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptPos.z = 0;
        guide5.transform.localScale = Vector3.zero;
        guide5.transform.position = promptPos;
        guide5.SetActive(true);
        iTween.ScaleTo(guide5, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }


    /// <summary>
    /// Runs when the food basket is shown. It closes the last prompt and the hollow, then activates
    /// completeWait.
    /// </summary>
    void CompleteFoodBasket()
    {
        guide5.SetActive(false);
        Tutorial.instance.hollowed.SetActive(false);
        Tutorial.instance.completeWait.SetActive(true);
    }

}
