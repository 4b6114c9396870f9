/*
 * Runs a scripted lesson on building a tower. SceneInit hides the four guides, blocks input and
 * starts showPrompt. showPrompt lets five seconds of unpaused time pass, then calls GameParuse,
 * points Guide0 at the creep that has moved farthest, and after a skippable wait points Guide1 at
 * child and unblocks input. When the tower buttons are shown, WaitTorial highlights the button
 * whose cost equals towerEnerg with the hollowed mask and Guide2. A completed tower starts
 * CompletePrompt, which shows Guide3 and then moves to the next tutorial. Both event handlers are
 * attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;

public class TutorialCreateTower : SceneBase
{
    /// <summary>
    /// Cost for this lesson. SceneInit hands it to uiTowerButtons.tutorialCost, and WaitTorial
    /// compares it with each button's CostVal label to find the button to highlight.
    /// </summary>
    public int towerEnerg = 0;
    public GameObject Guide0;
    public GameObject Guide1;
    public GameObject Guide2;
    public GameObject Guide3;
    private int levelid;
    void Awake()
    {
        levelid = 1;
    }

    protected override void SceneInit()
    {
        base.SceneInit();
        Tutorial.instance.Init();
        disableGuide();
        GameControl.DisableReceivingInput();
        StartCoroutine(showPrompt());
        UINGUI.instance.uiTowerButtons.tutorialCost = towerEnerg;
    }

    void OnEnable()
    {
        GameControl.TowerCompleteHandler += TowerCompleteHandler;
        GameControl.onShowTowerButtonE += GameControl_onTowerButtonE;
    }

    private void towerButtom()
    {
    }

    private IEnumerator showPrompt()
    {
        GameControl.gameControl.IsTutorial = false;
        GameControl.gameControl.disableOperation = DisableOperation.Tower;
        GameControl.GameResume();
        // The wait counts only unpaused time. On the first paused frame TagTime stores what
        // remains, and every paused frame pushes endTime to now plus that amount. On resume
        // TagTime goes back to 0, so the next pause captures a fresh value. Example: a pause 2 s
        // in stores 3, and after resuming 3 s still remain.
        float endTime = Time.time + 5;
        float TagTime = 0f;
        while (Time.time < endTime)
        {
            if (GameControl.IsPause())
            {

                if (TagTime == 0)
                {
                    TagTime = endTime - Time.time;

                }
                endTime = Time.time + TagTime;

            }
            else {

                TagTime = 0;
        
            }
            yield return null;
        }



        GameControl.gameControl.IsTutorial = true;
        GameControl.GameParuse();
        float distance = 0f;
        UnitCreep focusCreep = null;
        // Keeps the creep with the largest GetDistanceMoved. A creep has to beat 0 to be chosen,
        // so if no creep has moved, focusCreep stays null and Guide0 keeps its old position.
        foreach (UnitCreep creep in GameControl.GetAllCreep())
        {
            if (creep.GetDistanceMoved() > distance)
            {
                distance = creep.GetDistanceMoved();
                focusCreep = creep;
            }
        }
        if (focusCreep != null)
        {
            // Projects the creep's world position to the screen through the main camera, then back
            // into the UI camera's space, so the guide is drawn over the creep. z is zeroed to
            // keep it on the UI plane.
            Vector3 pos = Camera.main.WorldToScreenPoint(focusCreep.transform.position);
            pos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(pos);
            pos.z = 0f;
            Guide0.transform.position = pos;
        }
        
        //2.display the tutorial 
        Guide0.transform.localScale = Vector3.zero;
        Guide0.SetActive(true);
        iTween.ScaleTo(Guide0, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        Tutorial.instance.ShowSkipPanel();
        

       
        // Skippable wait: while isSkip is set, endTime is pulled to now so the loop ends. isSkip
        // is cleared afterwards so it cannot cut short the next wait.
        endTime = Time.time + 4f;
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

        //3.recover the operations.
        Tutorial.instance.noCreateTower();
        GameControl.gameControl.disableOperation = DisableOperation.No;
        Tutorial.instance.hollowed.SetActive(true);
        Guide0.SetActive(false);
        Vector3 screenPos = Camera.main.WorldToScreenPoint(child.transform.position);
        Vector3 worldPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(screenPos);
        worldPos.z = 0;
        Guide1.transform.position = worldPos;
        //dispaly the guide1
        Guide1.transform.localScale = Vector3.zero;
        Guide1.SetActive(true);
        iTween.ScaleTo(Guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        // Input stays blocked from SceneInit until this point, once Guide1 is visible.
        GameControl.EnableReceivingInput();
      
    }

    private void disableGuide()
    {
        Guide0.SetActive(false);
        Guide1.SetActive(false);
        Guide2.SetActive(false);
        Guide3.SetActive(false);
    }

    private void OnDisable()
    {
        GameControl.TowerCompleteHandler -= TowerCompleteHandler;
        GameControl.onShowTowerButtonE -= GameControl_onTowerButtonE;
    }

    private void TowerCompleteHandler()
    {
        GameControl.EnableReceivingInput();
        StartCoroutine(CompletePrompt());
    }


    /// <summary>
    /// completed this studying.
    /// </summary>
    private IEnumerator CompletePrompt()
    {
        // Drops the tutorial cost back to 0 once the tower exists.
        UINGUI.instance.uiTowerButtons.tutorialCost = 0;
        GameControl.DisableReceivingInput();
        disableGuide();
        Guide3.SetActive(true);
        Tutorial.instance.hollowed.SetActive(false);
        Tutorial.instance.ShowSkipPanel();

        
        float endTime = Time.time + 2f;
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

        GameControl.EnableReceivingInput();
        Guide3.SetActive(false);
        Tutorial.instance.NextTutorial();
    }

    /// <summary>
    /// When isShow is true, the guides are hidden, the matching button is highlighted after a delay
    /// and input is blocked. When it is false, noCreateTower is called and the guides are hidden.
    /// </summary>
    private void GameControl_onTowerButtonE(bool isShow)
    {
        if (isShow)
        {
            disableGuide();
            StartCoroutine(WaitTorial());
            GameControl.DisableReceivingInput();
        }
        else
        {
            Tutorial.instance.noCreateTower();
            disableGuide();
        }
    }
    private IEnumerator WaitTorial()
    {
        // Buttons are read 0.03 s after the event, not in the same frame.
        yield return new WaitForSeconds(0.03f);
        UIButton[] list = UINGUI.instance.uiTowerButtons.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null)
            {
                Transform tf = list[i].transform.Find("CostVal");
                
                UILabel label = tf != null ? tf.GetComponent<UILabel>() : null;

                // The label text must parse as an integer; if it does not, int.Parse throws and
                // the coroutine stops. Only the first matching button is used. With no match,
                // Guide2 stays hidden, because the guides were hidden before this started.
                if (tf != null && label != null && int.Parse(label.text) == towerEnerg)
                {
                    Vector3 screenpos = UINGUI.uiCam.WorldToScreenPoint(list[i].transform.position);
                    Vector3 hollowedpos = Tutorial.instance.maskCamera.ScreenToWorldPoint(screenpos);
                    // The mask position is flattened on y for the mask camera, while Guide2 is
                    // flattened on z for the UI camera.
                    hollowedpos.y = 0;
                    Tutorial.instance.hollowed.transform.position = hollowedpos;

                    Vector3 boxSpos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(screenpos);
                    boxSpos.z = 0;
                    Guide2.transform.position = boxSpos;
                    //display the guide2.
                    Guide2.transform.localScale = Vector3.zero;
                    Guide2.SetActive(true);
                    iTween.ScaleTo(Guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
                    break;
                }
            }
        }
    }
}
