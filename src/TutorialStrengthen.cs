/*
 * Walks the player through strengthening a turret, shown only with enough stars and food and if
 * not yet finished. After a delay, guide1 points at the life system's help button. When
 * TutorialManage reports the detail panel open, showPrompt highlights the star label, the
 * strengthen bar and its button in turn, each for a skippable four seconds. It then records the
 * tutorial in player data and activates completeWait. Init must run before both coroutines, which
 * read ngui and levelCamera.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 新手引导强化场景
/// </summary>
public class TutorialStrengthen : LevelBase
{
    public GameObject guide1;   //点击吃鱼
    public GameObject guide2;   //提示显示此画面(星星)
    public GameObject guide3;   //提示显示此画面(强化bar)
    public GameObject guide4;   //提示显示此画面(强化按钮)

    GameObject ngui;
    TurretDetailPanel detailPanel;

    Camera levelCamera;



    void Init()
    {
        ngui = GameObject.Find("NGUI");
        // levelCamera is the camera of the UICamera under NGUI; it turns this level's UI positions
        // into screen points.
        levelCamera = ngui.GetComponentInChildren<UICamera>().camera;
    }

    protected override void LevelInit()
    {
        base.LevelInit();
        Init();
        Tutorial.instance.Init();
        StartCoroutine(ChowhoundPrompt());
    }

    void OnEnable()
    {
        TutorialManage.instance.onShowDetailE += gameControl_onShowDetailE;
    }
    void OnDisable()
    {
        TutorialManage.instance.onShowDetailE -= gameControl_onShowDetailE;
    }

    public override void Show()
    {
        int mStars = Global.Player.GetHavingStars();
        int foodCount= Global.Player.GetHavingFoodCount();
        int tutorialQuantity = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);
        // The tutorial needs at least 6 stars, at least 2 food and a stored value of 0. With 6
        // stars and only 1 food, it is skipped through NextTutorial.
        if (mStars>= 6 && foodCount >= 2&&tutorialQuantity==0)
        {
            base.Show();
        }
        else
        {
            Tutorial.instance.NextTutorial();
        }
    }

    IEnumerator ChowhoundPrompt()
    {
        yield return new WaitForSeconds(1.5f); 
        guide1.transform.localScale = Vector3.zero;
        guide1.SetActive(true);
        iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));



        Transform tranHelp = ngui.transform.FindChild("LifeSystem/Anchor/Panel/HelpButton");
        // The help button's collider is enabled so it can take the click the prompt asks for.
        tranHelp.GetComponent<BoxCollider>().enabled = true;
        Vector3 scPos = levelCamera.WorldToScreenPoint(tranHelp.position);
        Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowedPos.y = 0;
        Tutorial.instance.hollowed.transform.position = hollowedPos;
        Tutorial.instance.hollowed.SetActive(true);

        Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptPos.z = 0;
        // guide1 starts scaling at its prior position and is moved here, onto the help button's
        // mapped point, in the same frame.
        guide1.transform.position = promptPos;
    }


    void gameControl_onShowDetailE()
    {
        StartCoroutine(showPrompt());
    }


    IEnumerator showPrompt()
    {
        // The detail panel is looked up by name under NGUI on each call.
        detailPanel = ngui.transform.FindChild("TurretDetailPanel").GetComponent<TurretDetailPanel>();
        guide1.SetActive(false);

        // Each highlight maps a UI point to the screen through levelCamera. The hollow uses the
        // mask camera's mapping with y flattened to 0, and the prompt uses the UI camera's mapping
        // with z set to 0.
        Vector3 scPos = levelCamera.WorldToScreenPoint(detailPanel.turretStarLabel.transform.position);
        Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowedPos.y = 0;
        Tutorial.instance.hollowed.transform.position = hollowedPos;

        Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptPos.z = 0;
        guide2.transform.position = promptPos;
        guide2.transform.localScale = Vector3.zero;
        guide2.SetActive(true);

        iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        Tutorial.instance.ShowSkipPanel();
        // A four-second wait that isSkip can end early; isSkip is cleared afterwards so the next
        // wait runs its full time.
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
        guide2.SetActive(false);


        scPos = levelCamera.WorldToScreenPoint(detailPanel.NoStrengthen.transform.FindChild("StrengthenBar").position);
        hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowedPos.y = 0;
        Tutorial.instance.hollowed.transform.position = hollowedPos;

        promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptPos.z = 0;
        guide3.transform.position = promptPos;
        guide3.transform.localScale = Vector3.zero;
        guide3.SetActive(true);

        iTween.ScaleTo(guide3, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        Tutorial.instance.ShowSkipPanel();
        endTime = Time.time + 4;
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
        guide3.SetActive(false);



        scPos = levelCamera.WorldToScreenPoint(detailPanel.NoStrengthen.transform.FindChild("StrengthenBar/StrengthenButton").position);
        hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowedPos.y = 0;
        Tutorial.instance.hollowed.transform.position = hollowedPos;

        promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptPos.z = 0;
        guide4.transform.position = promptPos;
        guide4.transform.localScale = Vector3.zero;
        guide4.SetActive(true);

        iTween.ScaleTo(guide4, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        Tutorial.instance.ShowSkipPanel();
        endTime = Time.time + 4;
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
        Tutorial.instance.hollowed.SetActive(false);
        // Storing 1 under this tutorial key makes Show's check for 0 fail, so the tutorial is not
        // offered again.
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, 1, false);
        Tutorial.instance.completeWait.SetActive(true);
    }
}
