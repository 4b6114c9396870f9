/*
 * Shows the details pop-up for one level and starts it. levelid must be set before Init, which
 * fills the task grid and the reward slots from Global.DB and then calls Show to scale the panel
 * in. While isShow is true, Update steps the eye and drool sprites about every 0.8 s. StartClick
 * asks the scene's LifeSystem whether play is allowed. If it is, the level choice goes into
 * Global, onStartButtonE is raised, the panel hides and the "loading" scene is loaded; otherwise
 * the panel hides and LifeUI3 opens. saveColor and oldColor keep the count label's first colour so
 * the red tower-count style can be undone when the panel is reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelInfoPanel : MonoBehaviour
{
    //开始按钮事件处理程序
    public delegate void StartButtonHandler();
    /// <summary>
    /// Raised by OnStart just before the panel hides and the loading scene is requested. Because
    /// the event is static, subscribers hear it from any instance.
    /// </summary>
    public static event StartButtonHandler onStartButtonE;

    [HideInInspector]
    public int levelid;

    public UILabel LevelIndexLabel;
    public GameObject UIRewardPanel;
    public GameObject LevelTaskGrid;
    public GameObject TaskPanelItem;

    public UISprite UIEye1;
    public UISprite UIEye2;
    public UISprite Slobber;

    public LifeSystemUI3 LifeUI3;

    /// <summary>
    /// Eye frame number, cycling 1, 2.
    /// </summary>
    private int eyeIndex = 1;
    /// <summary>
    /// Drool frame number, cycling 1, 2, 3.
    /// </summary>
    private int slobberIndex = 1;

    private bool isShow = false;
    /// <summary>
    /// Set once oldColor holds the count label's original colour. It is never cleared, so later red
    /// recolouring cannot overwrite the saved value.
    /// </summary>
    private bool saveColor = false;
    private Color oldColor;

    void Start()
    {
    }

    /// <summary>
    /// Seconds since the last animation step. For example, at 60 fps it passes 0.8 after about 49
    /// frames, then resets to 0.
    /// </summary>
    private float timeIncrement = 0;

    void Update()
    {
        if (isShow)
        { 
            timeIncrement += Time.deltaTime;
            if (timeIncrement > 0.8)
            {
                EyeAnimation();
                SlobberAnimation();
                timeIncrement = 0;
            }
        }
    }

    //眼睛动画
    private void EyeAnimation()
    {
        // Both eyes show the same frame, named "eye01" or "eye02".
        UIEye1.spriteName = "eye0" + eyeIndex;
        UIEye2.spriteName = "eye0" + eyeIndex;
        eyeIndex++;
        // Wraps after frame 2, so the sequence is 1, 2, 1, 2.
        if(eyeIndex > 2)
        {
            eyeIndex = 1;
        }
    }

    //口水动画
    private void SlobberAnimation()
    {
        // Uses frames "koushui01" to "koushui03" and wraps after 3.
        Slobber.spriteName = "koushui0" + slobberIndex;
        slobberIndex++;
        if(slobberIndex > 3)
        {
            slobberIndex = 1;
        }
    }

    //初始化
    public void Init()
    {
        // Content is loaded before Show so that the scale-in tween already displays the new level.
        LoadLeveInfoData();

        Show();
    }

    //加载界面信息
    private void LoadLeveInfoData()
    {
        // Hides every slot first, so entries left over from a level with more tasks or rewards
        // don't stay visible.
        ClearedRewardPanel();
        ClearedTaskTarget();

        LevelIndexLabel.text = levelid.ToString();
        LoadLevelTask();
        LoadRewardPanel();
    }

    //填充关卡目标面板
    private void LoadLevelTask()
    {
        // If the list is null the grid stays cleared, with all children hidden.
        List<LevelTask> Task = Global.DB.GetLevelTaskByLevelId(levelid);
        int i = 0;

        if (Task != null)
        {
            // Two item slots are created on first use and reused after that. The loop below writes
            // the i-th task into the i-th child.
            if (LevelTaskGrid.transform.childCount == 0)
            {
                for (int k = 0; k < 2; k++)
                {
                    GameObject item = (GameObject)GameObject.Instantiate(TaskPanelItem);
                    item.name = "Item" + k;
                    item.transform.parent = LevelTaskGrid.transform;
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;
                }
            }

            foreach (LevelTask task in Task)
            {
                GameObject target = LevelTaskGrid.transform.GetChild(i).gameObject;
                string spriteName = string.Empty;
                string note = string.Empty;

                // Converts the numeric TaskTypeId to TaskType. Types other than the three below
                // leave spriteName empty.
                TaskType taskType = (TaskType)Enum.ToObject(typeof(TaskType), task.TaskTypeId);

                if (taskType == TaskType.PlantingSeeds)
                {
                    if (task.TargerId != 0)
                    {
                        // For example, TargerId 5 gives "seed5-3". A TargerId of 0 leaves the
                        // sprite empty.
                        spriteName = "seed" + task.TargerId + "-3";
                    }
                }
                else if (taskType == TaskType.BuildTurret)
                {
                    // For example, TargerId 12 gives "12-lv3-01".
                    spriteName = task.TargerId + "-lv3-01";
                }
                else if (taskType == TaskType.TowerCount)
                {
                    TurretInfo turret = Global.DB.GetTurretInfoByTurretId(task.TargerId);
                    if (turret != null)
                    {
                        spriteName = turret.TurretIconName;
                    }
                }

                target.GetComponent<UISprite>().spriteName = spriteName;

                UILabel countLabel = target.transform.FindChild("Count").GetComponent<UILabel>();

                // A tower-count task shows a bare red number in the red box. Other tasks show "×N"
                // in the normal box. The label's colour is saved before it is first turned red.
                if (taskType == TaskType.TowerCount)
                {
                    if (!saveColor)
                    {
                        oldColor = countLabel.color;
                        saveColor = true;
                    }
                    countLabel.text = task.TargerNumber.ToString();
                    countLabel.color = Color.red;
                    target.transform.FindChild("Box").GetComponent<UISprite>().spriteName = "namber-kuang-red";
                }
                else
                {
                    countLabel.text = "×" + task.TargerNumber.ToString();
                    // The colour is restored only when the box was switched away, which means this
                    // slot last held a tower-count task.
                    if (target.transform.FindChild("Box").GetComponent<UISprite>().spriteName != "namber-kuang")
                    {
                        target.transform.FindChild("Box").GetComponent<UISprite>().spriteName = "namber-kuang";
                        countLabel.color = oldColor;
                    }
                }

                UILabel typelabel = target.transform.FindChild("Label").GetComponent<UILabel>();
                typelabel.text = task.TaskExplanation;
                i++;
            }

            Transform firstTarget = LevelTaskGrid.transform.GetChild(0);
            Transform secondTarget = LevelTaskGrid.transform.GetChild(1);

            // Two tasks sit side by side at x -78 and 68. A single task is centred at x -4 and the
            // second slot is hidden.
            if (Task.Count > 1)
            {
                firstTarget.localPosition = new Vector3(-78f, 0f, 0f);
                secondTarget.localPosition = new Vector3(68f, 0f, 0f);

                firstTarget.gameObject.SetActive(true);
                secondTarget.gameObject.SetActive(true);
            }
            else
            {
                firstTarget.localPosition = new Vector3(-4f, 0f, 0f);
                firstTarget.gameObject.SetActive(true);
                secondTarget.gameObject.SetActive(false);
            }
        }
    }

    //加载关卡奖励面板
    private void LoadRewardPanel()
    {
        List<LevelReward> rewards = Global.DB.GetLevelRewardByLevelId(levelid);

        // With no reward list, every reward slot stays hidden from ClearedRewardPanel.
        if (rewards == null)
        {
            return;
        }

        int index = 0;
        rewards.ForEach(reward=>{
            // Reward n goes into the n-th child of UIRewardPanel, so the number of prepared
            // children bounds how many rewards can show.
            Transform target = UIRewardPanel.transform.GetChild(index);
            target.gameObject.SetActive(true);
            MaterialInfo mat = Global.DB.GetMaterialInfoByID(reward.MaterialId);
            UISprite targetSprite = target.transform.FindChild("RewardIco").
                GetComponent<UISprite>();

            // Falls back to sprite "sc-15" when the material's image name is not in the icon's
            // atlas.
            UISpriteData spriteInfo = targetSprite.atlas.GetSprite(mat.ImgName);
            if(spriteInfo == null)
            {
                targetSprite.spriteName = "sc-15";
            }else
            {
                targetSprite.spriteName = mat.ImgName;
            }

            target.transform.FindChild("RewardCount").GetComponent<UILabel>().text = "×" + reward.Quantity;
            target.transform.FindChild("Name").GetComponent<UILabel>().text = mat.MaterialName;
            index++;
        });

    }

    //清除关卡目标
    public void ClearedTaskTarget()
    {
        if (LevelTaskGrid.transform.childCount > 0)
        {
            foreach (Transform target in LevelTaskGrid.transform)
            {
                // Slots are deactivated rather than destroyed so LoadLevelTask can reuse them.
                target.gameObject.SetActive(false);
            }
        }
    }

    //清除奖励
    private void ClearedRewardPanel()
    {
        foreach (Transform target in UIRewardPanel.transform)
        {
            target.gameObject.SetActive(false);
        }
    }

    //开始游戏按钮
    public void StartClick()
    {

        LifeSystem lifeSystem = FindObjectOfType<LifeSystem>();

        if (lifeSystem.CanPlay())
        {

            // These Global fields carry the choice across the scene load. The win, lose and next
            // flags are cleared for a fresh start.
            Global.LastCameraPos = Camera.main.transform.position;
            Global.BackMapFromTDsceneByWin = false;
            Global.BackMapFromTDsceneByLose = false;
            Global.IsNextButDown = false;
            // True when the chosen level is not the player's last level.
            Global.PlayedOldLevel = !(levelid == Global.Player.GetPlayerLastLevel());

            Global.CurrentLevelId = levelid;
            LevelInfo MapInfoData = Global.DB.GetLevelInfoByID(levelid);
            // The scene name is fixed to "map1-1" and the level is passed through CurrentLevelId.
            // currentLevelName records the scene being left, which Loading compares against.
            Global.loadLevelName = "map1-1";
            Global.currentLevelName = Application.loadedLevelName;
            Global.loadLevelAudioClipName = MapInfoData.audioClipName;

            // Subscribers run before the panel hides and the scene load is requested.
            OnStart();

            Hide();

            Application.LoadLevel("loading");
        }
        else
        {
            Hide();
            LifeUI3.Show(null);
        }
        // The click sound plays in both branches.
        AudioManager2.Play("执行操作");
    }

    public void OnStart()
    {
        if (onStartButtonE != null)
        {
            onStartButtonE();
        }
    }

    //面板是否显示状态
    public bool IsPanelShow()
    {
        return isShow;
    }

    //显示界面
    private void Show()
    {
        AudioManager2.Play("界面弹出");

        isShow = true;

        // Starts 30 units up at zero scale. The tween below grows it to full size after a 0.1 s
        // delay over 0.3 s with an overshoot ease.
        gameObject.transform.localPosition = new Vector3(0, 30, 0);
        gameObject.transform.localScale = new Vector3(0, 0, 1);
        gameObject.SetActive(true);

        // Needs a sibling named "ToolPanel" under the same parent.
        ToolButtonPanel panel = transform.parent.Find("ToolPanel").GetComponent<ToolButtonPanel>();
        panel.OnMenu();

        // iTween calls ShowTweenEnd by name on this object when the scale-in finishes.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f,
                                              "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack,
                                              "oncomplete", "ShowTweenEnd"));
    }

    //隐藏界面
    public void Hide()
    {
        AudioManager2.Play("关闭返回");

        isShow = false;

        gameObject.SetActive(false);

        // Leaves the panel at zero scale, matching the starting scale that Show uses.
        gameObject.transform.localScale = new Vector3(0, 0, 1);
    }

    private void ShowTweenEnd()
    {
        // Unity's object truth test: this is true only when the tutorial instance exists and has
        // not been destroyed.
        if (TutorialManage.instance)
        {
            TutorialManage.instance.OnShowTutorial("ExtraTask");
        }
    }


}
