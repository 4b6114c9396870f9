/*
 * Drives the pop-up list of seed types used to plant on a clicked build spot. Start fills a
 * UITable with one SeedTypeItem button per material type, sorted by energy cost, and
 * UpdateSeedTypeButton greys out those the current resource cannot pay for while refreshing
 * upgrade reminders on planted seeds. Show toggles the list and places it beside the build spot's
 * screen position; Sown then plants the seed type held in CurrentSelectSeed there and clears it. A
 * ShowTip loop checks every ten seconds whether to pop a short-lived hint about growing seeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UDB.BDModule;
using UDB.BDModule.Dto;

/// <summary>
/// 创建植物列表
/// </summary>
public class UINGUISeedPanel : MonoBehaviour
{
    /// <summary>
    /// 当前选中种子类型
    /// </summary>
    [HideInInspector]
    public SeedTypeItem CurrentSelectSeed;
    /// <summary>
    /// Open state toggled by Show and cleared by Hide; when closed the panel is moved off screen,
    /// not deactivated.
    /// </summary>
    [HideInInspector]
    public bool isOn = false;
    /// <summary>
    /// 种子升级提示
    /// </summary>
    public GameObject upgradeReminder;
    /// <summary>
    /// 原NGUI种子按钮
    /// </summary>
    public GameObject UISeedButton;
    /// <summary>
    /// 原NGUI种子列表
    /// </summary>
    public UITable UISeedListTable;
    /// <summary>
    /// 种子对象列表
    /// </summary>
    public GameObject[] SeedPrefabs;
    /// <summary>
    /// 消息提示
    /// </summary>
    public GameObject MessageTipPrefabs;

    /// <summary>
    /// 消息预制
    /// </summary>
    private GameObject currentMessageTip;

    void Start()
    {
        InitSeedType();
    }

    /// <summary>
    /// 加载种子列表
    /// </summary>
    private void InitSeedType()
    {
        // Types are laid out by ascending SeedConsumeEnergy, so the i in "SeedTypeButton" + i is
        // the rank by cost, not the type id.
        List<MaterialType> materialTypes = Global.DB.GetMaterialTypeAll();
        int i = 0;
        foreach (MaterialType type in materialTypes.OrderBy(type => type.SeedConsumeEnergy))
        {
            List<MaterialInfo> materialInfoList = Global.DB.GetMaterialInfoByMaterialTypeId(type.MaterialTypeId);

            GameObject obj = Instantiate(UISeedButton, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = UISeedListTable.transform;
            obj.transform.localScale = Vector3.one;
            obj.name = "SeedTypeButton" + i;
            SeedTypeItem item = obj.GetComponent<SeedTypeItem>();
            item.SeedType = type;
            // Every item gets the same level info, looked up from the current level's
            // MaterialLevelId; Sown reads its drop probabilities.
            item.materialLevelInfo = Global.DB.GetMaterialLevelInfoByLevelId(Main.currentLevel.MaterialLevelId);
            item.UISeedPanel = this;
            // The sprite name is built from the type id, so the atlas needs a "seed" + id sprite
            // for each type.
            item.SeedSprite.spriteName = "seed" + type.MaterialTypeId;
            item.SeedConsumeEnergy.text = type.SeedConsumeEnergy.ToString();
            item.materialList = materialInfoList;
            i++;
        }
        // Lays out the new children on the table's next update.
        UISeedListTable.GetComponent<UITable>().repositionNow = true;
    }

    /// <summary>
    /// 更新种子类型
    /// </summary>
    public void UpdateSeedTypeButton()
    {
        RefreshSeedUpgrade();
        foreach (Transform trans in UISeedListTable.gameObject.transform)
        {
            SeedTypeItem item = trans.GetComponent<SeedTypeItem>();
            UIButton button = trans.GetComponent<UIButton>();
            GameObject grey = trans.transform.FindChild("GreyIcon").gameObject;
            // A button stays usable when resource equals cost: with 50 resource a cost of 50 is
            // enabled and 51 is greyed. Every table child must carry SeedTypeItem, UIButton and a
            // GreyIcon child.
            if (GameControl.GetResourceVal() < item.SeedType.SeedConsumeEnergy)
            {
                button.isEnabled = false;
                grey.SetActive(true);
            }
            else
            {
                button.isEnabled = true;
                grey.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 种植
    /// </summary>
    /// <param name="info"></param>
    public void Sown(BuildableInfo info, bool isNeedEnergy = true)
    {
        // Nothing happens without a selected seed; the selection is cleared at the end even when
        // no prefab matches, so one pick plants at most once.
        if (CurrentSelectSeed != null)
        {
            int materialTypeId = CurrentSelectSeed.SeedType.MaterialTypeId;
            // Prefabs are matched by UnitSeed.unitName, e.g. type 3 needs a prefab named "Seed3".
            GameObject seedObj = GetUnitSeedByUnitName("Seed" + materialTypeId);
            if (seedObj != null)
            {
                // The first value from Global.GenerateNumber, given the bounds 0 and Count - 1,
                // indexes materialList to choose the material this seed carries.
                List<int> number = Global.GenerateNumber(0, CurrentSelectSeed.materialList.Count - 1, 1, 0);
                GameObject newObj = Instantiate(seedObj, info.position, Quaternion.identity) as GameObject;
                newObj.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                newObj.layer = LayerManager.LayerSeed();
                UnitSeed seedUnit = newObj.GetComponent<UnitSeed>();
                Seed seed = new Seed();
                seed.Material = CurrentSelectSeed.materialList[number[0]];
                seed.MaterialType = CurrentSelectSeed.SeedType;
                seed.MinDropProbability = CurrentSelectSeed.materialLevelInfo.MinDropProbability;
                seed.MaxDropProbability = CurrentSelectSeed.materialLevelInfo.MaxDropProbability;
                seedUnit.seed = seed;
                seedUnit.td = info.platform;
                seedUnit.isNextStatus = true;
                // Passing false plants without charging the type's energy cost.
                if (isNeedEnergy)
                {
                    GameControl.GainResource(-CurrentSelectSeed.SeedType.SeedConsumeEnergy);
                }
                newObj.SetActive(true);
                GameControl.OnSeedComplete();
                UINGUI.isShowTowerButton = false;
                // The platform's Land child is hidden once something is planted on it.
                info.platform.transform.FindChild("Land").gameObject.SetActive(false);

                if (!BuildManager.buildManager.IsOnePlant)
                {
                    BuildManager.buildManager.IsOnePlant = true;
                }
            }
            CurrentSelectSeed = null;
        }
    }

    /// <summary>
    /// 通过名称获得种子对象
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private GameObject GetUnitSeedByUnitName(string name)
    {
        // Linear search returning the first prefab whose unitName matches, or null.
        foreach (GameObject seedObj in SeedPrefabs)
        {
            UnitSeed seedUnit = seedObj.GetComponent<UnitSeed>();
            if (seedUnit.unitName == name)
            {
                return seedObj;
            }
        }
        return null;
    }

    /// <summary>
    /// 显示种子列表
    /// </summary>
    public void Show()
    {
        // Acts as a toggle: a call while open closes the list.
        if (isOn)
        {
            Hide();
        }
        else
        {
            BuildableInfo buildableInfo = BuildManager.GetBuildInfo();
            Vector3 clickScreenPos = Camera.main.WorldToScreenPoint(buildableInfo.position);

            Transform child = gameObject.transform.GetChild(0);
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(child);
            bool isDown = false;
            // Unity screen y starts at the bottom, so a click in the lower half opens the list
            // upward and 20 px above the click, and one in the upper half opens it downward and 20
            // px below.
            if (clickScreenPos.y < Screen.height / 2)
            {
                isDown = true;
            }
            UITable row = child.GetComponent<UITable>();
            if (isDown)
            {
                row.direction = UITable.Direction.Up;
            }
            else
            {
                row.direction = UITable.Direction.Down;
            }
            row.repositionNow = true;
            // The first child's world bounds corners are converted through the UI camera to get
            // the list width in pixels.
            Vector3 leftMinPos = new Vector3(child.position.x - bounds.size.x / 2, child.position.y - bounds.size.y / 2, 0);
            Vector3 leftScrPos = UICamera.mainCamera.WorldToScreenPoint(leftMinPos);
            Vector3 rightMaxPos = new Vector3(child.position.x + bounds.size.x / 2, child.position.y + bounds.size.y / 2, 0);
            Vector3 rightScrPos = UICamera.mainCamera.WorldToScreenPoint(rightMaxPos);
            float width = rightScrPos.x - leftScrPos.x;
            Vector2 finalPos = Vector2.zero;
            int rank = isDown ? 20 : -20;
            // The list is centred on the click unless that would cross a screen edge. Worked case:
            // screen width 1280, list width 300, click x 1200 gives 1350 > 1280, so x = 1200 - 300
            // + 20 = 920; a click at x 100 gives -50 < 0, so x = 80.
            if (clickScreenPos.x + width / 2 > Screen.width)
            {
                finalPos = new Vector2(clickScreenPos.x - width + 20, clickScreenPos.y + rank);
            }
            else if (clickScreenPos.x - width / 2 < 0)
            {
                finalPos = new Vector2(clickScreenPos.x - 20, clickScreenPos.y + rank);
            }
            else
            {
                finalPos = new Vector2(clickScreenPos.x - width / 2, clickScreenPos.y + rank);
            }
            gameObject.transform.position = UICamera.mainCamera.ScreenToWorldPoint(finalPos);
            isOn = true;
            GameControl.OnShowSeedPanel();
        }
    }

    /// <summary>
    /// 隐藏种子列表
    /// </summary>
    public void Hide()
    {
        // GameControl is told only on a real open-to-closed change, so calling Hide while closed
        // just repositions the panel.
        if (isOn)
        {
            isOn = false;
            GameControl.OnHideSeedPanel();
        }
        gameObject.transform.localPosition = new Vector3(-900, -1000, 0);
    }

    /// <summary>
    /// 刷新种子升级提醒
    /// </summary>
    private void RefreshSeedUpgrade()
    {
        // Without a reminder prefab nothing is refreshed.
        if (upgradeReminder == null)
        {
            return;
        }

        List<UnitSeed> units = GameControl.GetAllSeed();
        for (int i = 0; i < units.Count; i++)
        {
            UnitSeed seedBase = units[i];
            // Mature seeds and those already marked isNextStatus get no reminder change.
            if (seedBase.IsMature || seedBase.isNextStatus)
            {
                continue;
            }
            // A reminder is shown while resource covers the type's SeedNursingEnergy and removed
            // once it does not; it is parented to the seed so it stays on it.
            if (GameControl.HaveSufficientResource(new int[] { seedBase.seed.MaterialType.SeedNursingEnergy }))
            {
                if (seedBase.CurrentUpgrade == null)
                {
                    seedBase.CurrentUpgrade = Instantiate(upgradeReminder, seedBase.transform.position, Quaternion.identity) as GameObject;
                    seedBase.CurrentUpgrade.transform.parent = seedBase.transform;
                }
            }
            else
            {
                if (seedBase.CurrentUpgrade != null)
                {
                    Destroy(seedBase.CurrentUpgrade);
                    seedBase.CurrentUpgrade = null;
                }
            }
        }
    }

    private IEnumerator ShowTip()
    {
        while (true)
        {
            // Checks every 10 s and skips the check while the game is paused.
            yield return new WaitForSeconds(10);
            if (GameControl.IsPause())
            {
                continue;
            }
            CheckState();
        }
    }

    private void Update()
    {
        if (GameControl.gameState == _GameState.Ended)
        {
            // When the game ends any visible tip is removed.
            if (currentMessageTip != null)
            {
                Destroy(currentMessageTip);
            }
            StopCoroutine(ShowTip());
            StopCoroutine(MessageTipHide());

        }
    }

    private void CheckState()
    {
        List<UnitSeed> seedList = GameControl.GetAllSeed();
        string msg = string.Empty;
        // A message is chosen only for no seeds or no mature seeds; with at least one mature seed
        // msg stays empty and no tip appears.
        if (seedList.Count == 0)
        {
            msg = "在此培育食材能获得更多能量";
        }
        else
        {
            int maxSeedNum = seedList.Count(s => s.IsMature == true);
            if (maxSeedNum == 0)
            {
                msg = "升级食材到顶级才有能量收获";
            }
        }
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        currentMessageTip = Instantiate(MessageTipPrefabs) as GameObject;
        // Parented to the panel's parent, so Hide moving the panel off screen does not move the
        // tip.
        currentMessageTip.transform.parent = transform.parent;
        currentMessageTip.transform.FindChild("Tip").GetComponent<UILabel>().text = msg;
        currentMessageTip.transform.localScale = Vector3.zero;
        iTween.ScaleTo(currentMessageTip, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        // After a 0.3 s scale-in, the tip is destroyed 3.5 s later by MessageTipHide.
        StartCoroutine(MessageTipHide());
    }

    private IEnumerator MessageTipHide()
    {
        yield return new WaitForSeconds(3.5f);
        if (currentMessageTip != null)
        {
            Destroy(currentMessageTip);
            currentMessageTip = null;
        }
    }
}
