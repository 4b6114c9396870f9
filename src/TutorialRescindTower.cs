/*
 * Runs the tower-removal tutorial step. With input locked, it pops up an intro prompt, then cuts a
 * hollow in the tutorial mask over one tower, shows a prompt there and hands input back. When the
 * tower info panel opens, input is locked again, the hollow moves to the sell button and upgrade
 * is disabled. Selling restores upgrade, hides the hollow and runs Complete, which ends by
 * activating completeWait.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 新手引导撤塔场景
/// </summary>
public class TutorialRescindTower : SceneBase
{
    public GameObject guide1;            //点击塔进行撤销
    public GameObject guide2;
    public GameObject guide3;
    public GameObject guide4;           //撤销后进行提示

    protected override void SceneInit()
    {
        base.SceneInit();
        Tutorial.instance.Init();
        // Input stays locked during the intro so no tower can be touched before the hollow is
        // placed; the end of Prompt unlocks it.
        GameControl.DisableReceivingInput();
        StartCoroutine(Prompt());
    }


    void OnEnable()
    {
        // Each subscription is removed in OnDisable, so a disabled tutorial object stops reacting
        // to tower info and sell events.
        GameControl.onTowerInfoE += GameControl_onTowerInfoE;
        GameControl.onTowerSellE += GameControl_onTowerSellE;
    }
    void OnDisable()
    {
        GameControl.onTowerInfoE -= GameControl_onTowerInfoE;
        GameControl.onTowerSellE -= GameControl_onTowerSellE;
    }

    /// <summary>
    /// 进行撤塔操作提示
    /// </summary>
    IEnumerator Prompt()
    {
        guide1.transform.localPosition = Vector3.zero;
        guide1.transform.localScale = Vector3.zero;
        guide1.SetActive(true);
        iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        Tutorial.instance.ShowSkipPanel();
        // Skippable wait: started at Time.time 10, the loop yields each frame until time passes
        // 13. If the inherited isSkip flag is true, endTime is pulled to now and the loop exits on
        // the next check. Clearing isSkip afterwards keeps the next wait from being skipped at
        // once.
        float endTime = Time.time + 3;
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
        
        guide1.SetActive(false);
        NodeCell[] nodeList = BuildManager.buildManager.node.GetNodeGraph();
        NodeCell cell = null;
        float distance = 0;
        // Picks the tower whose nearest node lies closest to child's position. The first tower
        // seeds distance, and later towers replace it only when strictly closer. At least one
        // tower is expected, since cell is read below.
        foreach (UnitTower tower in GameControl.GetAllTower())
        {
            NodeCell towerNode = RouteNode.GetNearestNode(tower.thisT.position, nodeList, 0);
            float dis = Vector3.Distance(child.transform.position, towerNode.pos);
            if (distance == 0)
            {
                distance = dis;
                cell = towerNode;
            }
            else if (dis < distance)
            {
                distance = dis;
                cell = towerNode;
            }
        }

            // The node's world point becomes a screen point through the main camera. That point is
            // mapped back through the mask camera for the hollow, and through the UI camera for
            // the prompt, whose z is set to 0.
            Vector3 scPos = Camera.main.WorldToScreenPoint(cell.pos);
            Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
            Tutorial.instance.ShowHollowed(hollowedPos);

            Vector3 promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
            promptBox.z = 0;
            guide2.transform.localScale = Vector3.zero;
            guide2.transform.position = promptBox;
            guide2.SetActive(true);

            iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

            GameControl.EnableReceivingInput();
    }

    void GameControl_onTowerInfoE(bool isShow)
    {
        if (isShow)
        {
            guide2.SetActive(false);
                GameControl.DisableReceivingInput();
                if (GameControl.selectedTower != null)
                {

                    Transform but = UINGUI.instance.uiTowerInfo.gameObject.transform.FindChild("ButtonSell");
                    Vector3 scPos = UINGUI.uiCam.WorldToScreenPoint(but.position);
                    Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
                    Tutorial.instance.ShowHollowed(hollowedPos);

                    // Upgrade is disabled so that only the hollowed sell button leads on;
                    // GameControl_onTowerSellE turns it back on.
                    but = UINGUI.instance.uiTowerInfo.transform.FindChild("ButtonUpgrade");
                    if (but != null)
                    {
                        but.GetComponent<UIButton>().enabled = false;
                    }

                    // The sell button's screen point is reused, so guide3 lands on the same spot
                    // as the hollow.
                    Vector3 promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
                    promptBox.z = 0;
                    guide3.transform.localScale = Vector3.zero;
                    guide3.transform.position = promptBox;
                    guide3.SetActive(true);

                    iTween.ScaleTo(guide3, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
                }
        }
        
    }

    void GameControl_onTowerSellE()
    {
        Transform but = UINGUI.instance.uiTowerInfo.transform.FindChild("ButtonUpgrade");
        if (but != null)
        {
            but.GetComponent<UIButton>().enabled = true;
        }
        Tutorial.instance.hollowed.SetActive(false);
        guide3.SetActive(false);
        StartCoroutine(Complete());
    }

    IEnumerator Complete()
    {
        guide4.transform.localScale = Vector3.zero;
        guide4.transform.localPosition = Vector3.zero;
        guide4.SetActive(true);
        iTween.ScaleTo(guide4, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        Tutorial.instance.ShowSkipPanel();
        float endTime = Time.time + 3;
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
        // Activating completeWait is the hand-off that ends this tutorial scene.
        Tutorial.instance.completeWait.SetActive(true);
    }
}
