/*
 * Shows a pop-up listing the current level's tasks and rewards, and pauses the game while it is
 * open. Init opens the panel through Show, fills the reward slots on the first open only, and
 * rebuilds the task rows from TaskManager on every open. Hide shrinks the panel away, and
 * HideTweenFinished then deactivates it, clears the rows and resumes play only if Show found the
 * game unpaused. Scale tweens ignore Time.timeScale so they still run while paused, and
 * OnShowTaskE subscribers are called when the opening tween ends.
 */
using System;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示信息管理
/// </summary>
public class TaskTip : MonoBehaviour
{

    public delegate void onShowTaskHandler();
    public event onShowTaskHandler OnShowTaskE;

    public UILabel LevelIndexLabel;
    public GameObject UIRewardPanel;

    public GameObject TaskPanel;
    public GameObject TaskPanelItem;

    public GameObject TaskTipButton;  //通关任务按钮

    TaskManager taskManager;
    void Awake()
    {
        // Looked up by scene path, so a TaskManager must exist at Scene/TDTK/TaskManager when this
        // wakes; the panel then starts hidden and centred.
        taskManager = GameObject.Find("Scene/TDTK/TaskManager").GetComponent<TaskManager>();
        taskManager.OnTaskAllComplete += taskManager_OnTaskAllComplete;
        gameObject.SetActive(false);
        gameObject.transform.localPosition = Vector3.zero;
    }

    void taskManager_OnTaskAllComplete(object sender, EventArgs e)
    {
        MessageTip.Tip.Show("额外任务全部完成", MessageTip.Tip.DefaultTextColor, MessageTip.Tip.DefaultBgColor, MessageTip.Location.Bottom, true, false, false);

    }
    public void Init()
    {
        AudioManager2.Play("执行操作");
        Show();
        // An empty level label marks the first open: rewards and the level number are filled only
        // then, while the task rows are rebuilt on every open.
        if (LevelIndexLabel.text == string.Empty)
        {
            LoadRewardPanel();
            LevelIndexLabel.text = Global.CurrentLevelId.ToString();
        }
        LoadTaskPanel();
    }
    /// <summary>
    /// Records whether the game was already paused when Show ran, so closing the panel does not
    /// resume a pause started elsewhere.
    /// </summary>
    bool isPause = false;
    void Show()
    {
        AudioManager2.Play("界面弹出");
        if (GameControl.IsPause())
        {
            isPause = true;
        }
        else
        {
            isPause = false;
        }
        GameControl.GameParuse();

        UINGUI.instance.HideUI();
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        // Grows from zero to full size over 0.3 seconds with ignoretimescale, because the game was
        // just paused; ShowTweenEnd runs at the end.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one,
            "ignoretimescale", true, /*忽略Time.timeScale的影响*/
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutBack,
            "oncomplete", "ShowTweenEnd"
            ));
    }
    public void Hide()
    {
        AudioManager2.Play("关闭返回");
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero,
           "ignoretimescale", true,
           "time", 0.3f,
           "easetype", iTween.EaseType.easeInBack,
           "oncomplete", "HideTweenFinished"
           ));
    // Closing also dismisses any guidance tip TipPanel left open.
    if (TipPanel.tipPanel.isShow){  //隐藏多余弹出的提示
            TipPanel.tipPanel.Hide();
        }
    }
    void HideTweenFinished()
    {
        gameObject.SetActive(false);
        ClearedTaskTarget();
        if (!isPause)
        {
        GameControl.GameResume();
        }
    }
    void ShowTweenEnd()
    {

        if (OnShowTaskE != null)
        {
            OnShowTaskE();
        }
    }
    void LoadTaskPanel()
    {
        ClearedTaskTarget();
        if (taskManager.CurrentLevelTasks == null)
        {
            return;
        }
        int index = 0;
        taskManager.CurrentLevelTasks.ForEach(task =>
        {
            // Each row starts with no icon, so a task that sets none shows none.
            string icon = string.Empty;

            GameObject item = Instantiate(TaskPanelItem) as GameObject;
            item.transform.parent = TaskPanel.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            // TaskTypeId is mapped to TaskType by its numeric value; types other than the three
            // cases below leave the icon empty.
            TaskType taskEnum = (TaskType)Enum.ToObject(typeof(TaskType), task.TaskTypeId);


            switch (taskEnum)
            {
                case TaskType.PlantingSeeds:
                    // A zero target gives no seed icon; otherwise target 7 yields the sprite name
                    // seed7-3.
                    if (task.TargerId != 0)
                    {
                        icon = "seed" + task.TargerId + "-3";
                    }
                    break;
                case TaskType.BuildTurret:
                    icon = task.TargerId + "-lv3-01";
                    break;
                case TaskType.TowerCount:
                    // Takes the icon of the first buildable tower whose ID matches the target, or
                    // none if no tower matches.
                    foreach (UnitTower unitTower in BuildManager.buildManager.towers)
                    {
                        if (unitTower.ID == task.TargerId)
                        {
                            icon = unitTower.iconName;
                            break;
                        }
                    }
                    break;
            }

            // Progress for this task, matched on LevelTaskId; SingleOrDefault throws if more than
            // one entry matches.
            TaskResult finish = taskManager.TaskDatas.SingleOrDefault(T => T.taskId == task.LevelTaskId);

           item.transform.FindChild("Icon").GetComponent <UISprite>().spriteName =icon;
           UILabel countLabel = item.transform.FindChild("Count").GetComponent<UILabel>();
            if (taskEnum == TaskType.TowerCount)
            {
               // Tower-count tasks are limits, so progress 3 against target 5 reads 3 <= 5, while
               // other tasks read 3/5.
               countLabel.text =finish.Count  +" <= "+ task.TargerNumber;
            }
            else { 
               countLabel.text =finish.Count  +"/"+ task.TargerNumber;
            }
           string spriteStr = string.Empty;
            if (finish.isComplete)
            {
                spriteStr ="yes" ;
            }
            else{
                spriteStr = "no";
            }
           item.transform.FindChild("Sprite").GetComponent <UISprite>().spriteName =spriteStr ;
           item.transform.FindChild("TaskExplanation").GetComponent <UILabel>().text =task.TaskExplanation;
       
            index++;
        }
       );


        // When the panel holds exactly two children they are placed side by side at x = -70 and x
        // = 70.
        if (TaskPanel.transform.childCount == 2)
        {
            TaskPanel.transform.GetChild(0).localPosition = new Vector3(-70, 0, 0);
            TaskPanel.transform.GetChild(1).localPosition = new Vector3(70, 0, 0);
        }


    }
    void LoadRewardPanel()
    {
        ClearedRewardPanel();
        // Rewards fill slot children in list order, so the panel needs at least as many slots as
        // this level has rewards.
        List<LevelReward> rewardPanelData = Global.DB.GetLevelRewardByLevelId(Global.CurrentLevelId);
        if (rewardPanelData == null)
        {
            return;
        }
        int index = 0;
        rewardPanelData.ForEach(reward =>
        {
            Transform rewardObj = UIRewardPanel.transform.GetChild(index);
            rewardObj.gameObject.SetActive(true);
            MaterialInfo materialInfo = Global.DB.GetMaterialInfoByID(reward.MaterialId);
            UISprite rewardIco = rewardObj.transform.FindChild("RewardIco").GetComponent<UISprite>();

            //採用檢測Al片中是否存在指定的Sprite
            UISpriteData spriteData = rewardIco.atlas.GetSprite(materialInfo.ImgName);
            if (spriteData == null)
            {
                rewardIco.spriteName = "sc-15";
            }
            else
            {
                rewardIco.spriteName = materialInfo.ImgName;
            }
            rewardObj.transform.FindChild("RewardCount").GetComponent<UILabel>().text = "×" + reward.Quantity.ToString();
            rewardObj.transform.FindChild("Name").GetComponent<UILabel>().text = materialInfo.MaterialName;
            index++;

        });
    }
    void ClearedTaskTarget()
    {
        // Task rows are instances made by LoadTaskPanel, so they are destroyed, whereas reward
        // slots are reused and only hidden.
        foreach (Transform item in this.TaskPanel.transform)
        {

            Destroy(item.gameObject);
        }
    }
    void ClearedRewardPanel()
    {
        foreach (Transform item in this.UIRewardPanel.transform)
        {

            item.gameObject.SetActive(false);
        }
    }
}
