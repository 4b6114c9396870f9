/*
 * Runs the level-victory dialog. Show resets the failure streak, fills the task, reward and seed
 * panels, lays out the buttons for a normal level or the final one, and slides the top and bottom
 * windows in with the buttons disabled. Filling the reward and seed panels also credits those
 * materials to the player. When the top window's tween ends, TweenEnd scores 1–3 stars, stores the
 * best score, unlocks the next level and queues the star animations. Shared state links the calls:
 * Show sets istaskComplete for ComputeStars, starItweens holds timed actions that Update runs, and
 * isMove (set while SeedPanelLogo is pressed) makes Update scroll the seed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UINGUIGameOverWin : MonoBehaviour
{
    public GameObject RewardPanel;
    public GameObject SeedGrid;
    public GameObject SeedPanelItem;
    public GameObject TaskPanel;
    public GameObject TaskPanelItem;
    public GameObject SeedPanelLogo;
    public GameObject Stras;
    public GameObject WindowTop;
    public GameObject WindowDown;
    public TaskManager taskManager;

    public UIButton ButtonMenu;
    public UIButton ButtonRestart;
    public UIButton ButtonNext;
    public UISprite TGover;
    public UISprite SuccessContent;
    /// <summary>
    /// True while SeedPanelLogo is held down; Update then scrolls the seed list.
    /// </summary>
    bool isMove;

    /// <summary>
    /// Only Show changes this. When the level has no tasks it keeps its current value, which is
    /// true on the first show.
    /// </summary>
    bool istaskComplete = true;
    // 在显示界面时会移动的物体(不能禁用)
    string[] cannotDisables = {
		"TweenScale",
		"TweenColor",
		"UIEcentListener",
		"UILabel",
		"UISprite",
		"UIButton",
		"ObjectPolManager",
		"RealTime",
		"UIAnchor",
		"UIDragScrollView",
		"UIPanel",
		"UIGrid",
		"UINGUIHUD",
		"GameControl",
		"Main",
		"iTweenPath",
		"UIScrollView",
		"MessagePanel",
		"MessageTip" ,
		"FoodBasket" ,
		"TipPanel" ,
		"TaskManager",
		"TutorialManage",
		"UICamera",
		"UITable",
		"UINGUI",
		"UIRoot",
		"iTweenEvent",
        "UINGUIGameOverWin",
	};
    /// <summary>
    /// Pending star animations keyed by the Time.realtimeSinceStartup moment they are due.
    /// UpdateItween runs each one once and then removes it. A duplicate key would make Add throw,
    /// but within one ComputeStars call the keys differ by 0.4 s.
    /// </summary>
    Dictionary<float, Action> starItweens = new Dictionary<float, Action> ();
    /// <summary>
    /// The seed grid's parent scroll view, cached for the per-frame scrolling in Update.
    /// </summary>
    UIScrollView seedScrollView;

    GameObject nextLevelButton;
    void Awake()
    {
        UIAnchor[] anchors = gameObject.GetComponentsInChildren<UIAnchor> ();
        for (int i = 0; i < anchors.Length; i++) {
            anchors [i].enabled = true;
        }
        // Pressing the logo sets isMove to true and releasing it sets it back to false.
        UIEventListener.Get(SeedPanelLogo).onPress = MoveButtonOnPress;
        seedScrollView = SeedGrid.transform.parent.gameObject.GetComponent<UIScrollView> ();
    }

    public void Update()
    {
        if (isMove && seedScrollView != null) {
            // Shifts the content 12 units left every frame while pressed, so the speed depends on
            // frame rate. The next call clamps it horizontally only.
            seedScrollView.MoveRelative(new Vector3(-12, 0));
            seedScrollView.RestrictWithinBounds(false, true, false);
        }
        // Runs every frame. Due times use real time, so the star animations still play at any
        // timeScale.
        UpdateItween ();
    }

    public  void  OnNextButton()
    {
		Hide();
        // Advances the level id and sets the flag, then goes to the main menu instead of loading
        // the next level directly.
        Global.CurrentLevelId++;
        Global.IsNextButDown = true;
		GameControl.LoadMainMenu();
    }
	
	public  void  OnMenuButton()
    {
        Hide();
		GameControl.LoadMainMenu();
    }

    public void OnRestartButton()
    {
		Hide();
		// Restart reloads the current scene by name through GameControl.
		GameControl.nextScene = Application.loadedLevelName;
		GameControl.LoadNextScene();
    }

    // Show the wingame dialog
    public void  Show()
    {
        // timeScale is set back to 1 before GameControl.GameParuse is called. Every tween in this
        // dialog ignores timeScale anyway.
        Time.timeScale = 1;
        GameControl.GameParuse();
        // 胜利了 连续失败清零
        Global.ContinuousFailedNumber = 0;
        // 加载任务提示面板并检查是否完成任务
        if(taskManager.CurrentLevelTasks==null){
            // With no tasks, old task items are destroyed and every reward slot is hidden, so no
            // reward is granted.
            ClearedTaskTarget();
            ClearedRewardPanel();
        }else{
            // Its result decides whether ComputeStars awards the task star.
            istaskComplete = LoadTaskPanel();
            LoadRewardPanel();
        }

        //停止相机控制
        CameraControl.Disable();
        // Hide parks the dialog at y=1400, so it is moved back to the origin before being shown.
        gameObject.transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);

        // On level 3 the Next button keeps punch-scaling in a loop to draw attention.
        if(Global.CurrentLevelId == 3){
            iTween.PunchScale(ButtonNext.gameObject, iTween.Hash("amount", new Vector3(0.15f, 0.15f, 0), "time", 1f, "looptype", iTween.LoopType.loop));
        }

        // Called on every Show, and it credits the collected seeds to the player each time.
        LoadSeedPanel();
        SoundList sl = FindObjectOfType<SoundList>();
        // Levels below 50 get the three-button layout (−114, 0, 114). Otherwise the Next button
        // and the task and reward sections are hidden, the two remaining buttons sit at ±57, and
        // TGover is shown.
        if(Global.CurrentLevelId<50){
            SuccessContent.spriteName = "TY--22";
			ButtonNext.gameObject.SetActive(true);
            ButtonMenu.transform.localPosition = new Vector3 (-114, -216, 0);
            ButtonRestart.transform.localPosition = new Vector3 (0, -216, 0);
            ButtonNext.transform.localPosition = new Vector3 (114, -216, 0);
			WindowDown.SetActive(true);
			TaskPanel.SetActive(true);
            RewardPanel.SetActive(true);
            AudioManager.PlaySound(sl.GetAudio("关卡胜利"));
        }else{
            ButtonNext.gameObject.SetActive(false);
            ButtonMenu.transform.localPosition = new Vector3 (-57, -216, 0);
            ButtonRestart.transform.localPosition = new Vector3 (57, -216, 0);
            SuccessContent.spriteName = "TY--18";
			TaskPanel.SetActive(false);
			Transform taskPic = base.transform.FindChild ("AnchorCenter/Task");
			taskPic.gameObject.SetActive(false);
			Transform rewardPic = base.transform.FindChild ("AnchorCenter/Reward");
			rewardPic.gameObject.SetActive(false);
			Transform rewardp = base.transform.FindChild ("AnchorCenter/RewardPanel");
			rewardp.gameObject.SetActive(false);
			Transform taskp = base.transform.FindChild ("AnchorCenter/TaskPanel");
			taskp.gameObject.SetActive(false);
            TGover.gameObject.SetActive(true);
            AudioManager.PlaySound(sl.GetAudio("游戏通关"));
        }
         
        iTween.MoveTo(WindowDown, iTween.Hash("y", -370f, "islocal", true, "time", 1f, 
		              "ignoretimescale",true,
                      "easetype", iTween.EaseType.easeInOutElastic));
        // This tween's oncomplete calls TweenEnd on this object, which is what starts star
        // scoring. Until then the buttons disabled just below stay off.
        iTween.MoveTo(WindowTop, iTween.Hash("y", 60f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutElastic,"ignoretimescale",true,"oncomplete", "TweenEnd", "oncompletetarget", gameObject)); 
        /// 暂时不让玩家操作

        DisableAllButton();
    }
    void TweenEnd()
    {
        ComputeStars();

        // The limit here is 51 while Show uses 50, so level 50 gets the final layout but still
        // stores 51 as the last level.
        if(Global.CurrentLevelId<51){
            Global.Player.SetPlayerLastLevel(Global.CurrentLevelId+1);
        }
    }
    // 关卡结束时计算星级
    void ComputeStars(){
        // Scoring: 1 base star, plus 1 if life is at or above its cap, plus 1 if every task is
        // complete. Example: life 8 of cap 10 with all tasks done gives 1 + 0 + 1 = 2.
        int life = GameControl.GetPlayerLife ();
        int vitality = GameControl.GetPlayerLifeCap ();

        bool isHighLife = life >= vitality;
		int straCount = 1;
		if(isHighLife)
			straCount++;
		if (istaskComplete) {
			straCount++;
		}

        /// 不满足则启用相应按键按键
        bool newMaxStra = UpdateLevelStars(straCount);
		// Buttons come back here only when this is not a new three-star record; on a new record
		// this method leaves them disabled.
		if(!newMaxStra)
		    EnableAllButton ();

        // TweenEnd stores the new last level only after this check, so the flag is set when the
        // level just won was the furthest one reached.
        if (Global.CurrentLevelId == Global.Player.GetPlayerLastLevel()) {
            Global.BackMapFromTDsceneByWin = true;
        }

        // Clears any animations left from an earlier show before queueing new ones.
        starItweens.Clear();
        // 播放星级动画
        for (int i = 0; i < straCount; i++) {
            // Copied because a C# for-loop variable is shared by every closure made in the loop.
            // Without the copy, each lambda would see the final value.
            var index = i;
            // Star i is child i of Stras, so Stras needs at least straCount (up to 3) children.
            var sr = Stras.transform.GetChild (index).gameObject;
            if (index != straCount - 1) {
                // Stars are due at 0, 0.4 and 0.8 s from now. Each scales down from 5x over 0.3 s.
                // With no oncompletetarget, iTween sends the oncomplete message to the star object
                // itself.
                starItweens.Add (Time.realtimeSinceStartup + index * 0.4f, () => {
                    sr.SetActive (true);
                    iTween.ScaleFrom (sr, iTween.Hash ("ignoretimescale", true, "scale", new Vector3 (5, 5, 5), "time", 0.3f, "easetype", "easeOutBounce", "oncomplete", "OnScaleComplete", "oncompleteparams", straCount.ToString ()));
                });
            } else {
                // Only the last star chooses its callback by result: OnScaleComplete3 gets the
                // count and the new-record flag, and OnScaleComplete2 gets the count for one or
                // two stars.
                if(straCount==3){
                    starItweens.Add (Time.realtimeSinceStartup + index * 0.4f, () => {
                        sr.SetActive (true);                    
                        iTween.ScaleFrom (sr, iTween.Hash ("ignoretimescale", true, "scale", new Vector3 (5, 5, 5), "time", 0.3f, "easetype", "easeOutBounce", "oncomplete", "OnScaleComplete3", "oncompleteparams", new string[]{ straCount.ToString (), newMaxStra ? "true" : "false" }));
                    });
                }else{
                    starItweens.Add (Time.realtimeSinceStartup + index * 0.4f, () => {
                        sr.SetActive (true);
                        iTween.ScaleFrom (sr, iTween.Hash ("ignoretimescale", true, "scale", new Vector3 (5, 5, 5), "time", 0.3f, "easetype", "easeOutBounce", "oncomplete", "OnScaleComplete2", "oncompleteparams", straCount.ToString ()));
                    });
                }
            }
        }
    }

    /// <summary>
    /// Saves only an improvement. It returns true only when the stored value rises to exactly 3.
    /// Example: stored 2 and new 3 gives true; stored 3 and new 3 saves nothing and gives false.
    /// </summary>
    bool UpdateLevelStars(int starCount){
        int tempStarVal = Global.Player.GetPlayerDataQuantityByKey (PlayerDataType.LevelStars, Global.CurrentLevelId);
        if (tempStarVal < starCount) {
            Global.Player.SetPlayerData (PlayerDataType.LevelStars, Global.CurrentLevelId, starCount, false);
            if (starCount == 3) {
                return true;
            }
        }
        return false;
    }

    void UpdateItween(){
        if (starItweens.Count > 0) {
            // Due keys are collected and removed after the loop, because removing from a
            // Dictionary while enumerating it throws.
            var removeingKeys = new List<float>();
            foreach (var key in starItweens.Keys) {
                if (Time.realtimeSinceStartup > key) {
                    starItweens [key] ();
                    removeingKeys.Add (key);
                }
            }
            removeingKeys.ForEach (w => starItweens.Remove (w));
        }
    }

    /// <summary>
    /// Rebuilds the task list from scratch. It returns false only when there are no tasks, and
    /// otherwise true only if every task's result is complete.
    /// </summary>
    bool LoadTaskPanel()
    {
        bool taskComplete = true;
        ClearedTaskTarget ();
        if(taskManager.CurrentLevelTasks == null){
            return false;
        }
        int index = 0;
        taskManager.CurrentLevelTasks.ForEach(task =>{
            GameObject task_obj = (GameObject)Instantiate(TaskPanelItem);
            task_obj.transform.parent = TaskPanel.transform ;
            task_obj.transform.localScale = Vector3.one;
            string iconName = string.Empty;
            TaskType taskType = (TaskType)Enum.ToObject(typeof(TaskType),task.TaskTypeId);
            
            if(taskType == TaskType.PlantingSeeds){
                // A PlantingSeeds task with target id 0 leaves the icon name empty.
                if(task.TargerId !=0){
                    iconName = "seed"+task.TargerId+"-3";
                }
            }else if(taskType == TaskType.BuildTurret){
                iconName = task.TargerId + "-lv3-01";
            }else if(taskType == TaskType.TowerCount){
                var turretInfo = Global.DB.GetTurretInfoByTurretId(task.TargerId);
                if(turretInfo != null){
                    iconName = turretInfo.TurretIconName;
                }
            }
            task_obj.GetComponent<UISprite>().spriteName =  iconName;
            // Finds the progress record by task id. SingleOrDefault throws if two records share
            // that id.
            TaskResult taskResult = taskManager.TaskDatas.SingleOrDefault(T =>{
                return T.taskId == task.LevelTaskId;    
            });
            var countLabel = task_obj.transform.FindChild("Count").GetComponent<UILabel>();
            if(taskType == TaskType.TowerCount){
                // TowerCount is shown as "count <= target", a limit, where other task types show
                // progress as "count/target".
                countLabel.text = taskResult.Count+" <= "+task.TargerNumber;
            }else{
                countLabel.text = taskResult.Count+"/"+task.TargerNumber;
            }
            string checkSpriteName = string.Empty;
            if (taskResult.isComplete) {
                checkSpriteName = "yes";
                countLabel.color = new Color32 (255, 255, 255, 255);
            } else {
                checkSpriteName = "no";
                countLabel.color = new Color32 (120, 120, 120, 255);//灰色
                taskComplete = false;// 是否有未完成任务
            }
            task_obj.transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = checkSpriteName;
            index++;
        });
        TaskPanel.GetComponent<UIGrid>().repositionNow = true;
        // With more than one task, the grid is shifted 50 units left.
        if(taskManager.CurrentLevelTasks.Count>1){
            TaskPanel.transform.localPosition = new Vector3(-50,0,0);
        }
        return taskComplete;
    }

    /// <summary>
    /// Builds one item per entry in PlayerGetSeeds. The entry's first element gives the material
    /// and the list's length gives the quantity.
    /// </summary>
    void LoadSeedPanel()
    {
        var scrollView = SeedGrid.transform.parent.GetComponent<UIScrollView> ();
        var getSeeds = GameControl.gameControl.PlayerGetSeeds;
        foreach(var key in getSeeds.Keys){
            var item_obj = (GameObject)Instantiate(SeedPanelItem);
            item_obj.transform.parent = SeedGrid.transform ;
            item_obj.transform.localScale = Vector3.one;
            MaterialInfo material = getSeeds[key][0].Material;
            int quantity = getSeeds[key].Count;

            UISprite materialIconSprite = item_obj.transform.FindChild("RewardIco").GetComponent<UISprite>();
            UISpriteData spriteData = materialIconSprite.atlas.GetSprite(material.ImgName);
            // Falls back to the "sc-15" sprite when the atlas has no sprite for the material's
            // image name.
            if(spriteData == null){
                materialIconSprite.spriteName = "sc-15";
            }else{
                materialIconSprite.spriteName = material.ImgName;
            }

            item_obj.transform.FindChild("Count").GetComponent<UILabel>().text = "×"+quantity.ToString();
            item_obj.GetComponent<UIDragScrollView> ().scrollView = scrollView;
            item_obj.transform.FindChild("Name").GetComponent<UILabel>().text = material.MaterialName;
            // Credits the material to the player and records its id once in NewMateriaKeysList.
            Global.Player.SetPlayerData(PlayerDataType.Material,material.MaterialId,quantity,true);

            if(!Global.NewMateriaKeysList.Contains(material.MaterialId)){
                Global.NewMateriaKeysList.Add(material.MaterialId);
            }
        }
        SeedGrid.GetComponent<UIGrid>().repositionNow = true;
        // The scroll logo is shown only when more than three seed entries were collected.
        SeedPanelLogo.SetActive(GameControl.gameControl.PlayerGetSeeds.Count>3);
    }

    /// <summary>
    /// Reuses the existing reward slots by index, so there must be at least as many child slots as
    /// rewards or GetChild throws.
    /// </summary>
    void LoadRewardPanel()
    {
        ClearedRewardPanel();
        List<LevelReward> rewards = Global.DB.GetLevelRewardByLevelId(Global.CurrentLevelId);
        if(rewards == null){
            return;
        }
        int index = 0;
        rewards.ForEach(reward =>{
            Transform rewardPanelItem = RewardPanel.transform.GetChild(index);
            rewardPanelItem.gameObject.SetActive(true);
            MaterialInfo material = Global.DB.GetMaterialInfoByID(reward.MaterialId);

            Transform iconTran = rewardPanelItem.transform.FindChild("RewardIco");
            UISprite materialIconSprite = iconTran.GetComponent<UISprite>();
            UISpriteData spriteData = materialIconSprite.atlas.GetSprite(material.ImgName);
            if(spriteData == null){
                materialIconSprite.spriteName = "sc-15";
            }else{
                materialIconSprite.spriteName = material.ImgName;
            }

            rewardPanelItem.transform.FindChild("Name").GetComponent<UILabel>().text = material.MaterialName;
            UIButton rewardButton = rewardPanelItem.GetComponent<UIButton>();
            UILabel countLabel = rewardPanelItem.transform.FindChild("Count").GetComponent<UILabel>();
            // Granting depends on taskManager.IsCompleteTask, not on the task panel's result.
            // Without it the slot shows ×0 and its button is disabled.
            if(taskManager.IsCompleteTask){
                rewardButton.isEnabled = true;
                Global.Player.SetPlayerData(PlayerDataType.Material,material.MaterialId,reward.Quantity,true);
                if(!Global.NewMateriaKeysList.Contains(material.MaterialId)){
                    Global.NewMateriaKeysList.Add(material.MaterialId);
                }
                countLabel.text = "×"+reward.Quantity.ToString();
            }else{
                countLabel.text = "×0";
                rewardButton.isEnabled = false;
            }
            index++;
        });
    }

    /// <summary>
    /// Reward slots are only hidden because they are reused, while task items are destroyed because
    /// LoadTaskPanel creates new ones.
    /// </summary>
    void ClearedRewardPanel()
    {
        foreach(Transform rewardItem in RewardPanel.transform){
            rewardItem.gameObject.SetActive(false);
        }
    }

    void ClearedTaskTarget()
    {
        foreach(Transform childPanel in TaskPanel.transform){
            Destroy(childPanel.gameObject);
        }
    }

    public void Hide()
    {
        // Closes any open tip panel, then deactivates the dialog and parks it off-screen at y=1400
        // until the next Show.
        if(TipPanel.tipPanel.isShow){
            TipPanel.tipPanel.Hide();
        }
        Utility.SetActive(gameObject,false);
        gameObject.transform.localPosition = new Vector2(0,1400);
    }

    public void MoveButtonOnPress(GameObject g,bool isPress)
    {
        isMove = isPress;
    }

    /// <summary>
    /// Called at the end of Show; ComputeStars undoes it unless the result is a new three-star
    /// record.
    /// </summary>
    void DisableAllButton()
    {
        ButtonMenu.isEnabled = false;
        ButtonNext.isEnabled = false;
        ButtonRestart.isEnabled = false;
    }

    public void EnableAllButton()
    {
        ButtonMenu.isEnabled = true;
        ButtonNext.isEnabled = true;
        ButtonRestart.isEnabled = true;
    }
}
