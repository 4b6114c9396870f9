/*
 * Runs a turret pick screen in which the player fills five lineup slots from a grid of turrets
 * before a level starts. Show builds the grid from the turret table, marks turrets without a
 * matching BuildManager prefab as locked, and pre-fills the slots needed by BuildTurret tasks and
 * by the level's first tutorial entry. Clicking a grid item shows its details and adds it to the
 * first free slot, flying a copy of its icon there; clicking a filled slot removes it unless that
 * turret is required. selectTurretList is the shared slot state, and Hide turns it into tower
 * availability for the level before destroying the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UDB.BDModule;
using UDB.BDModule.Dto;

public class SelectTurret : MonoBehaviour
{

    /// <summary>
    /// Read only by Hide, which edits its towerAvaiList, so it must be assigned before Hide runs.
    /// </summary>
    [HideInInspector]
    public BuildManager buildManager;
    /// <summary>
    /// Must be assigned before Show, since InitTaskTurret reads its CurrentLevelTasks.
    /// </summary>
    [HideInInspector]
    public TaskManager taskManager;

    /// <summary>
    /// Activated by Hide as this panel is destroyed.
    /// </summary>
    public CountDownPanel countDownPanel;
    /// <summary>
    /// 克隆元素对象
    /// </summary>
    public GameObject TurretItem;
    /// <summary>
    /// Parent of the cloned items; each child is named "Tower" plus its turret id, which other
    /// methods parse or search for, and must hold Icon, State, Mask, Cost and Select children.
    /// </summary>
    public GameObject TurretGrid;

    public UISprite TurretIcon;
    public UILabel TurretName;
    public UILabel TurretDetailed;

    /// <summary>
    /// Enabled only when a finished move tween fills the last slot, and disabled again whenever a
    /// slot is cleared.
    /// </summary>
    public UIButton StartButton;

    /// <summary>
    /// Grid item last clicked; stays null until the first click, while the first grid child carries
    /// the default highlight.
    /// </summary>
    private GameObject currentTurretItem;

    /// <summary>
    /// Tower ids in slot order: index n is slot "SelectTurret" n+1. A cleared slot keeps a 0 so
    /// later slots keep their positions, and the next pick refills the lowest 0 before appending.
    /// </summary>
    private List<int> selectTurretList = new List<int>();
    /// <summary>
    /// Found in Show; its alpha is the only visual sign of whether StartButton can be pressed.
    /// </summary>
    private UILabel startLabel;
    /// <summary>
    /// Ids of turrets the level requires (BuildTurret tasks and the tutorial turret); slots holding
    /// them cannot be cleared.
    /// </summary>
    private List<int> taskTargerIds = new List<int>();

    /// <summary>
    /// Order matters: startLabel must be found before StartDisable, and Init must build the grid
    /// before InitTaskTurret and InitTutorial search it by name. The panel grows from zero scale
    /// over 0.3 s after a 0.5 s delay, then ShowTweenEnd runs.
    /// </summary>
    public void Show()
    {
        gameObject.transform.localPosition = new Vector3(0, 9f, 0);
        gameObject.transform.localScale = Vector3.zero;
        StartButton.isEnabled = false;
        gameObject.SetActive(true);
        startLabel = StartButton.transform.GetComponentInChildren<UILabel>();
        StartDisable();
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.5f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "ShowTweenEnd"));
        Init();
        InitTaskTurret();
        InitTutorial();
    }

    /// <summary>
    /// 开始按钮不可点击
    /// </summary>
    private void StartDisable()
    {
        // Only dims the label; the button's isEnabled flag is set separately by the callers.
        startLabel.color = new Color(startLabel.color.r, startLabel.color.g, startLabel.color.b, 0.3f);
    }

    /// <summary>
    /// 开始按钮可点击
    /// </summary>
    private void StartEnabled()
    {
        startLabel.color = new Color(startLabel.color.r, startLabel.color.g, startLabel.color.b, 1f);
    }

    /// <summary>
    /// 初始化任务防御塔
    /// </summary>
    private void InitTaskTurret()
    {
        if (taskManager.CurrentLevelTasks == null)
        {
            return;
        }
        // Only BuildTurret tasks are used, and their TargerId is looked up as a Tower item
        // name.
        List<LevelTask> turretTasks = taskManager.CurrentLevelTasks.FindAll(task => task.TaskTypeId == (int)TaskType.BuildTurret);
        if (turretTasks == null)
        {
            return;
        }
        // Kept so that OnSelectTurretClick refuses to clear these turrets from their slots.
        taskTargerIds = turretTasks.Select(t => t.TargerId).ToList();
        if (taskTargerIds == null)
        {
            return;
        }
        foreach (int targerId in taskTargerIds)
        {
            Transform trans = TurretGrid.transform.FindChild("Tower" + targerId);
            if (trans != null)
            {
                // With isMoveTween false the icon goes straight into its slot, so OnMoveTweenEnd
                // never runs for these picks. A required turret that is missing from the grid or
                // locked by its mask is skipped.
                SetSelectTurrets(trans.gameObject, false);
            }
        }
    }

    private void InitTutorial()
    {
        // Only the first tutorial entry is used, and a TurretId of 0 adds nothing.
        List<TutorialInfo> tutorials = Global.DB.GetLevelTutorial(Global.CurrentLevelId, "Scene");
        List<int> towerIds = new List<int>();
        if (tutorials != null)
        {
            if (tutorials[0].TurretId != 0 && !towerIds.Contains(tutorials[0].TurretId))
            {
                towerIds.Add(tutorials[0].TurretId);
                // Also recorded as required, so the tutorial turret cannot be removed from its
                // slot.
                taskTargerIds.Add(tutorials[0].TurretId);
            }
            foreach (int targerId in towerIds)
            {
                Transform trans = TurretGrid.transform.FindChild("Tower" + targerId);
                if (trans != null)
                {
                    SetSelectTurrets(trans.gameObject, false);
                }
            }
        }

    }

    private void ShowTweenEnd()
    {
        // Called by iTween when the opening scale tween ends.
        GameControl.GameParuse();
    }

    /// <summary>
    /// 初始化炮塔选择界面
    /// </summary>
    private void Init()
    {
        // A turret from the DB list shows its build cost and is selectable only when
        // BuildManager's tower list has a prefab with the same ID; otherwise its Mask stays on,
        // which SetSelectTurrets treats as locked.
        UnitTower[] towers = BuildManager.GetTowerList();
        List<TurretInfo> turretList = Global.DB.GetTurretInfoAll();

        foreach (TurretInfo info in turretList)
        {
            TurretInfo temp = info;
            GameObject towerItem = Instantiate(TurretItem) as GameObject;
            towerItem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = temp.TurretIconName;
            // This name is the key other methods parse back with Substring(5), e.g. "Tower12"
            // gives 12.
            towerItem.name = "Tower" + temp.TurretId;
            towerItem.transform.parent = TurretGrid.transform;
            towerItem.transform.localScale = Vector3.one;
            UIEventListener.Get(towerItem).onClick = OnTurretItemClick;

            UISprite costSprite = towerItem.transform.FindChild("State").GetComponent<UISprite>();
            UILabel costLabel = towerItem.transform.FindChild("Cost").GetComponent<UILabel>();
            UISprite maskSprite = towerItem.transform.FindChild("Mask").GetComponent<UISprite>();
            maskSprite.gameObject.SetActive(true);
            costLabel.gameObject.SetActive(false);
            bool hasActived = false;
            if (!hasActived)
            {
                UnitTower prefabTower = towers.FirstOrDefault(aut => aut.ID == temp.TurretId);
                if (prefabTower != null)
                {
                    // Only the first entry of GetCost is shown.
                    costLabel.text = prefabTower.GetCost()[0].ToString();
                    costSprite.spriteName = "xtsz-05";
                    costSprite.gameObject.SetActive(false);
                    maskSprite.gameObject.SetActive(false);
                    costLabel.gameObject.SetActive(true);
                }
                else
                {
                    // Locked turrets keep State visible with this sprite and show no cost label.
                    costSprite.spriteName = "xzpt_06";
                }
            }
            costSprite.MakePixelPerfect();
        }
        // Only the first created item is highlighted and described; currentTurretItem stays null
        // so the first click can clear this highlight.
        TurretGrid.GetComponent<UIGrid>().repositionNow = true;
        TurretGrid.transform.GetChild(0).FindChild("Select").gameObject.SetActive(true);
        InitTurretInfo(TurretGrid.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// 选择炮塔
    /// </summary>
    /// <param name="button"></param>
    private void OnTurretItemClick(GameObject button)
    {
        AudioManager2.Play("执行操作");
        if (currentTurretItem == null)
        {
            // Before any click the default highlight sits on the first grid child, so it is
            // cleared here.
            TurretGrid.transform.GetChild(0).FindChild("Select").gameObject.SetActive(false);
        }
        if (currentTurretItem != button)
        {
            if (currentTurretItem != null)
            {
                currentTurretItem.transform.FindChild("Select").gameObject.SetActive(false);
            }

            button.transform.FindChild("Select").gameObject.SetActive(true);
            currentTurretItem = button;
            InitTurretInfo(currentTurretItem);
        }
        // Runs on every click, including repeats on the same item; SetSelectTurrets returns early
        // when the item is already chosen or locked, or the lineup is full.
        SetSelectTurrets(currentTurretItem);
    }

    /// <summary>
    /// 初始化炮塔信息
    /// </summary>
    /// <param name="selectTurret"></param>
    private void InitTurretInfo(GameObject selectTurret)
    {
        int towerId = int.Parse(selectTurret.name.Substring(5));
        TurretInfo turretInfo = Global.DB.GetTurretInfoByTurretId(towerId);
        // A missing TurretInfo leaves the previous details on screen.
        if (turretInfo != null)
        {
            TurretIcon.spriteName = turretInfo.TurretIconName;
            TurretName.text = turretInfo.TurretNameCN;
            TurretDetailed.text = turretInfo.TurretDetailed;
        }
    }

    /// <summary>
    /// 设置选择的炮塔
    /// </summary>
    /// <param name="selectTurret"></param>
    private void SetSelectTurrets(GameObject selectTurret, bool isMoveTween = true)
    {
        UISprite maskSprite = selectTurret.transform.FindChild("Mask").GetComponent<UISprite>();
        // An active Mask means locked or already in a slot, and a full lineup accepts nothing
        // more.
        if (maskSprite.gameObject.activeSelf || IsStartGame())
        {
            return;
        }

        int towerID = int.Parse(selectTurret.name.Substring(5));
        if (!selectTurretList.Contains(towerID))
        {
            // Worked case: list [3, 0, 7] gives index 1, the id is stored there and slot 2 is
            // used; with no 0 the id is appended and the new Count is the 1-based slot number.
            int emptyPosition = selectTurretList.IndexOf(0);
            if (emptyPosition == -1)
            {
                selectTurretList.Add(towerID);
                emptyPosition = selectTurretList.Count;
            }
            else
            {
                selectTurretList[emptyPosition] = towerID;
                emptyPosition += 1;
            }

            UISprite selectSprite = selectTurret.transform.FindChild("Icon").GetComponent<UISprite>();
            // Slots are direct children of this panel named "SelectTurret" 1 to 5.
            GameObject selectTurretObject = gameObject.transform.FindChild("SelectTurret" + emptyPosition).gameObject;

            UISprite newSprite = null;
            if (isMoveTween)
            {
                // The copy starts on the grid item at the icon's spot and is then reparented to
                // this panel, keeping its world position, so it moves in the same local space as
                // the slot.
                newSprite = NGUITools.AddSprite(selectTurret, selectSprite.atlas, selectSprite.spriteName);
                newSprite.transform.localScale = Vector3.one;
                newSprite.transform.localPosition = selectSprite.transform.localPosition;
                newSprite.transform.parent = gameObject.transform;
            }
            else
            {
                newSprite = NGUITools.AddSprite(selectTurretObject, selectSprite.atlas, selectSprite.spriteName);
                newSprite.transform.localScale = Vector3.one;
                newSprite.transform.localPosition = Vector3.zero;
                newSprite.depth = 21;
                // Without a tween the slot's Mask and State are switched on here, since
                // OnMoveTweenEnd will not run.
                UISprite selectTurretMaskSprite = selectTurretObject.transform.FindChild("Mask").GetComponent<UISprite>();
                UISprite selectTurretState = selectTurretObject.transform.FindChild("State").GetComponent<UISprite>();
                selectTurretMaskSprite.gameObject.SetActive(true);
                selectTurretState.gameObject.SetActive(true);
            }
            newSprite.width = newSprite.height = 80;
            // The name "Icon" lets OnSelectTurretClick find and destroy this sprite.
            newSprite.gameObject.name = "Icon";
            if (isMoveTween)
            {
                // When the 0.5 s move ends, OnMoveTweenEnd is called on this panel with the sprite
                // and the slot.
                iTween.MoveTo(newSprite.gameObject, iTween.Hash("position", selectTurretObject.transform.localPosition, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutCirc, "oncomplete", "OnMoveTweenEnd", "oncompletetarget", gameObject, "oncompleteparams", new Object[] { newSprite, selectTurretObject }));
            }
            UISprite selectState = selectTurret.transform.FindChild("State").GetComponent<UISprite>();
            selectState.gameObject.SetActive(true);
            // Masking the grid item blocks picking it again until its slot is cleared.
            maskSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 移动到指定位置时调用
    /// </summary>
    /// <param name="obj"></param>
    private void OnMoveTweenEnd(Object[] obj)
    {
        UISprite sprite = obj[0] as UISprite;
        GameObject slot = obj[1] as GameObject;
        // Parenting to the slot lets OnSelectTurretClick find the icon there.
        sprite.transform.parent = slot.transform;
        sprite.transform.localScale = Vector3.one;
        UISprite selectMaskSprite = slot.transform.FindChild("Mask").GetComponent<UISprite>();
        // The slot Mask turns on only now, so a slot cannot be cleared while its icon is still
        // moving.
        selectMaskSprite.gameObject.SetActive(true);
        if (IsStartGame())
        {
            StartButton.isEnabled = true;
            StartEnabled();
        }
    }

    /// <summary>
    /// 是否可以开始
    /// </summary>
    /// <returns></returns>
    private bool IsStartGame()
    {
        // True only with exactly five entries and no 0 placeholder; e.g. [4, 0, 9, 2, 5] has five
        // entries but returns false.
        if (selectTurretList.Count < 5)
        {
            return false;
        }
        if (selectTurretList.Count == 5)
        {
            int emptyPosition = selectTurretList.IndexOf(0);
            if (emptyPosition == -1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    ///  取消选中炮塔
    /// </summary>
    public void OnSelectTurretClick()
    {
        AudioManager2.Play("执行操作");
        // Works only as an NGUI button callback, where UIButton.current is the clicked slot.
        UIButton activeButton = UIButton.current;
        // Strips the twelve-letter "SelectTurret" prefix and makes it 0-based: "SelectTurret3"
        // gives index 2.
        int position = int.Parse(activeButton.gameObject.name.Substring(12)) - 1;
        UISprite maskSprite = activeButton.gameObject.transform.FindChild("Mask").GetComponent<UISprite>();
        // An inactive Mask means the slot is empty or its icon is still moving.
        if (!maskSprite.gameObject.activeSelf)
        {
            return;
        }
        int towerId = selectTurretList[position];
        if (taskTargerIds.Contains(towerId))
        {
            return;
        }
        maskSprite.gameObject.SetActive(false);
        UISprite activeSprite = activeButton.gameObject.transform.FindChild("Icon").GetComponent<UISprite>();
        Destroy(activeSprite.gameObject);
        // 0 marks the slot free without shifting the others.
        selectTurretList[position] = 0;

        // Unmasking the grid item and hiding its State makes it pickable again.
        var towerTrans = TurretGrid.transform.FindChild("Tower" + towerId);
        towerTrans.FindChild("Mask").GetComponent<UISprite>().gameObject.SetActive(false);
        var towerStateSprite = towerTrans.transform.FindChild("State").GetComponent<UISprite>();
        towerStateSprite.gameObject.SetActive(false);

        StartButton.isEnabled = false;
        StartDisable();
    }

    public void Hide()
    {
        AudioManager2.Play("执行操作");
        // Each availability entry is matched to a prefab by prefabID and disabled when that
        // prefab's ID is in no slot; entries with no matching prefab are left unchanged.
        List<TowerAvailability> availables = buildManager.towerAvaiList;

        for (int i = 0; i < availables.Count; i++)
        {
            UnitTower[] towers = BuildManager.GetTowerList();
            UnitTower temp = towers.FirstOrDefault(t => t.prefabID == availables[i].ID);
            if (temp == null)
            {
                continue;
            }
            if (!selectTurretList.Contains(temp.ID))
            {
                availables[i].enabledInLvl = false;
            }
        }

        gameObject.SetActive(false);
        countDownPanel.gameObject.SetActive(true);
        // The countdown panel takes over and this instance is destroyed after one use.
        Destroy(gameObject);
    }
}
