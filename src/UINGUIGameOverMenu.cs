/*
 * Drives the defeat screen of a level. Show resets the time scale and either fills the task panel
 * with one item per current level task or empties it. It then slides the two windows in with
 * iTween, charges a life if a tower was built, and may offer a gift pack after repeated failures.
 * The menu and restart buttons call Hide before loading a scene. Hide parks the menu at y 1010,
 * and Awake returns it to the origin.
 */
using UnityEngine;
using System.Linq;

public class UINGUIGameOverMenu : MonoBehaviour {
    public GameObject TaskPanel;
    public GameObject TaskPanelItem;
    public GameObject WindowTop;
    public GameObject WindowDown;

    public TaskManager taskManager;
    public NoviceSpree noviceSpree;

    private void Awake() {
        transform.localPosition = Vector3.zero;
        // Re-enables each UIAnchor found on the menu's active children after the position reset.
        UIAnchor[] anchors = gameObject.GetComponentsInChildren<UIAnchor>();
        for (int i = 0; i < anchors.Length; i++) {
            anchors[i].enabled = true;
        }
    }

    public void OnMenuButton() {
        Hide();
        // Players whose last level is below 3 go to the home scene instead of the main menu; for
        // example, last level 2 loads home.
        if (Global.Player.GetPlayerLastLevel() < 3) {
            GameControl.LoadHome();
            return;
        }
        GameControl.LoadMainMenu();
    }
    
    public void OnRestartButton() {
        Hide();
        // Restart reloads the current scene by naming it as the next scene before loading.
        GameControl.nextScene = Application.loadedLevelName;
        GameControl.LoadNextScene();
    }
    
    public void Show(){
        Time.timeScale = 1.0f;
        Utility.SetActive(gameObject, true);
        
        if (taskManager.CurrentLevelTasks == null) {
            ClearedTaskTarget();
        } else {
            LoadTaskPanel();
        }
        
        CameraControl.Disable();
        // Levels with id 0 or 1 hide the lower window instead of sliding it to local y -370.
        if(Global.CurrentLevelId < 2) {
            WindowDown.SetActive(false);
        } else {
            iTween.MoveTo(WindowDown, iTween.Hash("y", -370f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutElastic, "ignoretimescale", true));
        }
        iTween.MoveTo(WindowTop, iTween.Hash("y", 90f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutElastic, "ignoretimescale", true));
        // Uses the same threshold as OnMenuButton: only players past level 2 get this flag.
        if (Global.Player.GetPlayerLastLevel() > 2) {
            
            Global.BackMapFromTDsceneByLose = true;
        }

        LifeSystem lifeSystem = GameObject.FindObjectOfType<LifeSystem>();
        // A life is deducted only when the life system reports that a tower was built.
        if (lifeSystem.wasBuildTower) {
            lifeSystem.DeadOnce();
        }

        // 播放关卡失败音效
        AudioManager2.Play("关卡失败");

        // The failure counter lives in Global and only rises while the relevant pack is unbought.
        // When it reaches 2, the pack is shown (kind 0 up to level 15, kind 1 beyond) and the
        // counter resets. For example, the first loss sets it to 1 and the second loss triggers
        // the pack.
        if (Global.Player.GetPlayerLastLevel() <= 15) {
            if (!Global.Player.GetIsBuyNoviceSpree()) {
                Global.ContinuousFailedNumber++;
                if (Global.ContinuousFailedNumber >= 2) {
                    noviceSpree.Show(0);
                    Global.ContinuousFailedNumber = 0;
                }
            }
        } else {
            if (!Global.Player.GetIsBuyPreferentialSpree()) {
                Global.ContinuousFailedNumber++;
                if (Global.ContinuousFailedNumber >= 2) {
                    noviceSpree.Show(1);
                    Global.ContinuousFailedNumber = 0;
                }
            }
        }
    }

    private void ClearedTaskTarget() {
        foreach (Transform child in TaskPanel.transform) {         
            Destroy(child.gameObject);
        }
    }
    
    public void Hide(){
        Utility.SetActive(gameObject, false);
        gameObject.transform.localPosition = new Vector2(0, 1010);
    }

    private void LoadTaskPanel() {
        ClearedTaskTarget();

        // Repeats Show's null check, so a level without tasks just leaves the panel empty.
        if (taskManager.CurrentLevelTasks == null) {
            return;
        }

        int taskIndex = 0;
        taskManager.CurrentLevelTasks.ForEach((task) => {
			GameObject taskObj = Instantiate(TaskPanelItem) as GameObject;
            taskObj.transform.parent = TaskPanel.transform;
            taskObj.transform.localScale = Vector3.one;
            string spriteName = string.Empty;
            // Converts the numeric task type id; the sprite name stays empty for other types or
            // for seed target 0.
            TaskType type = (TaskType)System.Enum.ToObject(typeof(TaskType), task.TaskTypeId);
            if (type == TaskType.PlantingSeeds) {
                if (task.TargerId != 0) { spriteName = "seed" + task.TargerId + "-3"; }
            } else if (type == TaskType.BuildTurret) {
                spriteName = task.TargerId + "-lv3-01";
            } else if (type == TaskType.TowerCount) {
                TurretInfo turretInfo = Global.DB.GetTurretInfoByTurretId(task.TargerId);
                if (turretInfo != null) {
                    spriteName = turretInfo.TurretIconName;
                }
            }

            taskObj.GetComponent<UISprite>().spriteName = spriteName;

            // Progress is matched by LevelTaskId; SingleOrDefault throws if several results share
            // the id.
            TaskResult taskData = taskManager.TaskDatas.Where(T => T.taskId == task.LevelTaskId).SingleOrDefault();
            UILabel labCount = taskObj.transform.FindChild("Count").GetComponent<UILabel>();

            // TowerCount shows an upper limit such as "2 <= 3"; other types show progress such as
            // "3/5".
            if (type == TaskType.TowerCount) {
                labCount.text = taskData.Count + " <= " + task.TargerNumber;
            } else {
                labCount.text = taskData.Count + "/" + task.TargerNumber;
            }

            string checkSpriteName = string.Empty;

            // Completed tasks get the "yes" mark and a white count; others get "no" and grey.
            if (taskData.isComplete) {
                checkSpriteName = "yes";
                labCount.color = new Color32(255, 255, 255, 255);
            } else {
                checkSpriteName = "no";
                labCount.color = new Color32(120, 120, 120, 255);
            }

            taskObj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = checkSpriteName;
            taskIndex++;
        });
        // Asks the grid to re-layout; with more than one task the panel also shifts 50 units left.
        TaskPanel.GetComponent<UIGrid>().repositionNow = true;
        if (taskManager.CurrentLevelTasks.Count > 1) {
            TaskPanel.transform.localPosition = new Vector3(-50, 0, 0);
        }
    }
}
