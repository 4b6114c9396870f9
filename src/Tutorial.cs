/*
 * Runs a step-by-step tutorial overlay. Init stores a list of TutorialInfo steps and shows the
 * first one. Operation matches the current step's Operation string to one of the step components,
 * passes it the step's type and calls Show. NextTutorial hides the current step, advances
 * currentIndex and shows the next one. Once the index passes the end of the list, TutorialComplete
 * restores input, buttons and raised platforms and notifies TutorialManage. Awake checks whether
 * an object named "Scene" exists; that flag decides which buttons are locked and whether
 * GameControl state is touched, and Pause and Resume undo and reapply the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Set by Awake; TutorialComplete, Pause and Resume reach the hollowed image through it rather
    /// than through this.
    /// </summary>
    public static Tutorial instance;
    /// <summary>
    /// Placed by ShowHollowed and noCreateTower; its parent is deactivated on completion and on
    /// Pause, and reactivated on Resume.
    /// </summary>
    public GameObject hollowed;
    /// <summary>
    /// Hidden in Awake until ShowMaskCamera runs. Its orthographic size is set in
    /// ResolutionAdapted, and noCreateTower uses it to turn a screen point back into a world
    /// position.
    /// </summary>
    public Camera maskCamera;

    #region 引导
    /// <summary>
    /// Each step component below is chosen by matching the step's Operation string in Operation,
    /// HideOperation, OnSkip and IsCheckClick.
    /// </summary>
    public TutorialCreateTower CreateTower;
    public TutorialUpgradeTower UpgradeTower;
    public SeedRevelation seedRevelation;
    public TutorialCreateSeed CreateSeed;
    public TutorialSeedMaintain SeedMaintain;


    public TutorialLevelCook cook;
    public TutorialLevelCooking Cooking;
    public TutorialBackpack backpack;
    public FoodBrowsing foodBrowsing;
    public ExtraTask extraTask;
    public ExtraTaskSchedule extraTaskSchedule;
    public TutorialLevel tutorialLevel;

    public TutorialPan tutorialPan;
    public TutorialFertilizer fertilizer;
    public TutorialRescindTower rescindTower;
    public TutorialTowerSeniorSkill seniorskill;

    public TutorialStrengthen strengthen;
    #endregion

    /// <summary>
    /// Ordered steps, replaced wholesale by Init(list); currentIndex indexes into it.
    /// </summary>
    private List<TutorialInfo> listOperation = new List<TutorialInfo>();
    /// <summary>
    /// 完成界面
    /// </summary>
    public GameObject completeWait;

    /// <summary>
    /// 跳过面板
    /// </summary>
    public GameObject skipPanel;

    private UICamera nguiCamera;

    #region 等比例Camera
    /// <summary>
    /// Reference resolution used only when computing the UIRoot manualHeight in ResolutionAdapted.
    /// </summary>
    private static float ManualWidth = 640f;
    private static float ManualHeight = 960f;
    /// <summary>
    /// Assigned from Screen size only in the fallback branch of ResolutionAdapted, and read by the
    /// manualHeight calculation.
    /// </summary>
    public static float ScreenWidth;
    public static float ScreenHeight;
    #endregion

    /// <summary>
    /// Awake sets exactly one of scene and levelNgui, which matches the isScene flag.
    /// </summary>
    private GameObject scene;
    private GameObject levelNgui;
    private Transform buildPlatforms;
    /// <summary>
    /// Lets noCreateTower lift a platform by 0.9 only once, until RecoveryPlatformTD clears the
    /// flag.
    /// </summary>
    bool isPromoteHeight;
    /// <summary>
    /// 关卡暂停前运行状态
    /// </summary>
    DisableOperation pauseOperation;

    private void Awake()
    {
        instance = this;
        maskCamera.gameObject.SetActive(false);

        // Finding an object named "Scene" puts the tutorial in scene mode and sets GameControl's
        // tutorial flag straight away.
        scene = GameObject.Find("Scene");
        if (scene != null)
        {
            isScene = true;
            GameControl.gameControl.IsTutorial = true;
            // Used by noCreateTower and RecoveryPlatformTD; left unset when not in scene mode.
            buildPlatforms = scene.transform.Find("SceneItems/BuildPlatforms");
        }
        else
        {
            levelNgui = GameObject.Find("NGUI");
        }
    }

    /// <summary>
    /// 显示脚本蒙板摄像机
    /// </summary>
    public void ShowMaskCamera()
    {
        // The parent is activated as well, because an active child under an inactive parent still
        // does not render.
        maskCamera.transform.parent.gameObject.SetActive(true);
        maskCamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示镂空图片
    /// </summary>
    /// <param name="pos">位置</param>
    public void ShowHollowed(Vector3 pos)
    {
        // The y is forced to 0, the same plane noCreateTower places the image on.
        pos.y = 0;
        hollowed.transform.position = pos;

        if (!hollowed.activeSelf)
        {
            hollowed.SetActive(true);
        }

    }

    public Transform GetbuildPlatforms()
    {
        return buildPlatforms;
    }

    /// <summary>
    /// 获取当前教程信息
    /// </summary>
    /// <returns></returns>
    public TutorialInfo GetCurrentTutorialInfo()
    {
        // Reads the step at currentIndex directly, with no check against the list length.
        return listOperation[currentIndex];
    }
    /// <summary>
    /// 是否能打开强化界面
    /// </summary>
    /// <returns></returns>
    public bool InStrengthen()
    {
        // True when at least one step has LevelId 0; an empty list gives false.
        if (listOperation.Where(T => T.LevelId == 0).Count() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取NGUICamera
    /// </summary>
    /// <returns></returns>
    public UICamera GetUICamera()
    {
        // Searches the children on every call and returns the first active UICamera found.
        return transform.GetComponentInChildren<UICamera>();
    }

    /// <summary>
    /// 现在是否在场景内
    /// </summary>
    private bool isScene;

    /// <summary>
    /// 是否在场景内
    /// </summary>
    /// <returns></returns>
    public bool IsScene()
    {
        return isScene;
    }

    /// <summary>
    /// 显示跳过面板
    /// </summary>
    public void ShowSkipPanel()
    {
        // The panel is shown and hidden by moving it, not by deactivating it, so it stays active
        // throughout.
        skipPanel.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// 隐藏跳过面板
    /// </summary>
    public void HideSkipPanel()
    {
        // Moved 1200 units along x from the position ShowSkipPanel gives it.
        skipPanel.transform.localPosition = new Vector3(1200, 0, 0);
    }
    /// <summary>
    /// 当前下标
    /// </summary>
    int currentIndex;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="listTutorialinfo"></param>
    public void Init(List<TutorialInfo> listTutorialinfo)
    {
        completeWait.SetActive(false);
        // Restarts from the first step. With an empty list, Operation sees 0 > -1 and completes at
        // once.
        currentIndex = 0;
        listOperation = listTutorialinfo;
        nguiCamera = transform.GetComponentInChildren<UICamera>();
        Operation();

    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

        // This overload only locks the buttons; it does not store steps or show any of them.
        DisableBut();
    }
    private void Start()
    {
        // Start hides the skip panel, then fits the cameras and UIRoot to the screen.
        HideSkipPanel();

        ResolutionAdapted();
    }
    /// <summary>
    /// 分辨率自适应
    /// </summary>
    void ResolutionAdapted()
    {
        // The Windows player and editor take the mask size from Global.MapScreenCameraSize.
        // Android matches the main camera, fixes the NGUI camera at 1.87 and returns before the
        // UIRoot step. Any other platform scales 5.65 by the aspect ratio relative to 640x1136.
        Camera camera = GetUICamera().camera;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            maskCamera.orthographicSize = Global.MapScreenCameraSize;

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            maskCamera.orthographicSize = Camera.main.orthographicSize;
            camera.orthographicSize = 1.87f;
            return;
        }
        else
        {
            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;
            float HHeight = 5.65f;
            float Width1 = 640f;
            float Height1 = 1136f;
            // Height-over-width ratio. For example, 750x1334 gives 1.7787; divided by 1136/640 =
            // 1.775 this is 1.0021, so the size becomes about 5.66.
            float screenBEHeight = ScreenHeight / ScreenWidth;
            float screenBE = Height1 / Width1;
            maskCamera.orthographicSize = (screenBEHeight / screenBE) * HHeight;
        }

        UIRoot root = base.GetComponentInChildren<UIRoot>();
        // A screen taller than 960/640 = 1.5 gets a manualHeight scaled to keep width 640. For
        // example, 750x1334 gives 640/750*1334 = 1138.35, rounded to 1138. Wider screens keep 960.
        if (ScreenHeight / ScreenWidth > ManualHeight / ManualWidth)
        {
            root.manualHeight = Mathf.RoundToInt((ManualWidth / ScreenWidth) * ScreenHeight);
        }
        else
        {
            root.manualHeight = Mathf.RoundToInt(ManualHeight);
        }
    }
    /// <summary>
    /// The current step must be hidden before the index moves, because HideOperation reads the step
    /// at currentIndex.
    /// </summary>
    public void NextTutorial()
    {
        HideOperation();
        currentIndex++;
        Operation();
    }

    /// <summary>
    /// 得到当前下标
    /// </summary>
    /// <returns></returns>
    public int GetCurrentIndex()
    {
        return currentIndex;
    }

    public void Show()
    {
    }

    /// <summary>
    /// 关掉按钮
    /// </summary>
    private void DisableBut()
    {
        // In scene mode this disables the UIButton components of six named HUD buttons and the
        // colliders of every ability button. Otherwise it disables the colliders of the children
        // of the tool panel and life-system panel.
        if (isScene)
        {
            Transform pauseButton = UINGUI.instance.uiHUD.transform.FindChild("Center/AnchorTopUI/AnchorCenter/PauseButton");
            pauseButton.GetComponent<UIButton>().enabled = false;

            Transform setButton = UINGUI.instance.uiHUD.transform.FindChild("Center/AnchorTopUI/AnchorCenter/SetSystemButton");
            setButton.GetComponent<UIButton>().enabled = false;

            Transform fastFowardButton = UINGUI.instance.uiHUD.transform.FindChild("Center/AnchorTopUI/AnchorCenter/ButtonFF");
            fastFowardButton.GetComponent<UIButton>().enabled = false;

            Transform taskButton = UINGUI.instance.uiHUD.transform.FindChild("Center/AnchorBottomLeft/TaskButton");
            taskButton.GetComponent<UIButton>().enabled = false;

            Transform seedButton = UINGUI.instance.uiHUD.transform.FindChild("Center/AnchorBottomLeft/SeedListButton");
            seedButton.GetComponent<UIButton>().enabled = false;

            Transform goldButton = UINGUI.instance.uiHUD.transform.FindChild("Center/AnchorTop/ButtonBuyDim");
            goldButton.GetComponent<UIButton>().enabled = false;


            List<NGUIButton> abilityButtons = UINGUI.instance.uiAbilityButtons.abilityButtons;
            for (int i = 0; i < abilityButtons.Count; i++)
            {
                // Ability buttons are blocked through their BoxCollider, since NGUI needs a
                // collider to deliver clicks.
                abilityButtons[i].rootObj.GetComponent<BoxCollider>().enabled = false;
            }


        }
        else
        {
            Transform grids = levelNgui.transform.FindChild("ToolPanel/Panel");
            // Iterating a Transform visits only its direct children, so colliders on deeper
            // descendants are untouched.
            foreach (Transform item in grids)
            {
                BoxCollider boxCollider = item.GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    if (boxCollider.enabled == true)
                    {
                        boxCollider.enabled = false;
                    }
                }
            }

            Transform lifeSystem = levelNgui.transform.FindChild("LifeSystem/Anchor/Panel");
            foreach (Transform item in lifeSystem)
            {
                BoxCollider boxCollider = item.GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    if (boxCollider.enabled == true)
                    {
                        boxCollider.enabled = false;
                    }
                }
            }

        }
    }
    /// <summary>
    /// Mirrors DisableBut. In non-scene mode it enables every child collider in both panels,
    /// including any that were already disabled before DisableBut ran.
    /// </summary>
    private void EnableBut()
    {
        if (isScene)
        {
            Transform pauseButton = UINGUI.instance.uiHUD.transform.Find("Center/AnchorTopUI/AnchorCenter/PauseButton");
            pauseButton.GetComponent<UIButton>().enabled = true;

            Transform setButton = UINGUI.instance.uiHUD.transform.Find("Center/AnchorTopUI/AnchorCenter/SetSystemButton");
            setButton.GetComponent<UIButton>().enabled = true;

            Transform fastFowardButton = UINGUI.instance.uiHUD.transform.Find("Center/AnchorTopUI/AnchorCenter/ButtonFF");
            fastFowardButton.GetComponent<UIButton>().enabled = true;

            Transform taskButton = UINGUI.instance.uiHUD.transform.Find("Center/AnchorBottomLeft/TaskButton");
            taskButton.GetComponent<UIButton>().enabled = true;

            Transform seedButton = UINGUI.instance.uiHUD.transform.Find("Center/AnchorBottomLeft/SeedListButton");
            seedButton.GetComponent<UIButton>().enabled = true;

            Transform goldButton = UINGUI.instance.uiHUD.transform.Find("Center/AnchorTop/ButtonBuyDim");
            goldButton.GetComponent<UIButton>().enabled = true;

            List<NGUIButton> abilityButtons = UINGUI.instance.uiAbilityButtons.abilityButtons;
            for (int i = 0; i < abilityButtons.Count; i++)
            {
                abilityButtons[i].rootObj.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            Transform grids = levelNgui.transform.Find("ToolPanel/Panel");
            foreach (Transform item in grids)
            {
                BoxCollider boxCollider = item.GetComponent<BoxCollider>();

                if (boxCollider != null)
                {
                    if (boxCollider.enabled == false)
                    {
                        boxCollider.enabled = true;
                    }
                }
            }

            Transform lifeSystem = levelNgui.transform.Find("LifeSystem/Anchor/Panel");
            foreach (Transform item in lifeSystem)
            {
                BoxCollider boxCollider = item.GetComponent<BoxCollider>();

                if (boxCollider != null)
                {
                    if (boxCollider.enabled == false)
                    {
                        boxCollider.enabled = true;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Casts a ray from the mouse through the main camera against the platform layer only. It then
    /// compares the hit transform with platforms[i], taking the matching entry of buildPlatforms.
    /// Both lists are read with the same index. A miss or no match returns a fresh BuildableInfo
    /// with its fields unset.
    /// </summary>
    public BuildableInfo getHitBuildableInfo()
    {
        BuildableInfo result = new BuildableInfo();
        // Shifting 1 by the layer index builds a mask holding only that layer.
        LayerMask layerMask = (1 << LayerManager.LayerPlatform());
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            for (int i = 0; i < BuildManager.buildManager.buildPlatforms.Count; i++)
            {
                Transform p = BuildManager.buildManager.platforms[i];
                if (hit.transform == p)
                {
                    Vector3 pos = BuildManager.GetTilePos(p, hit.point);
                    result.position = pos;
                    result.platform = BuildManager.buildManager.buildPlatforms[i];
                    break;
                }
            }
        }
        return result;
    }




    /// <summary>
    /// 操作完成点击之后进入下一步
    /// </summary>
    /// <returns></returns>
    public bool IsCheckClick()
    {
        // Only eight operations have their own click check; any other step returns true, so any
        // click counts as done.
        switch (listOperation[currentIndex].Operation)
        {
            case "CreateTower":
                return CreateTower.CheckClick();
            case "UpgradeTower":
                return UpgradeTower.CheckClick();
            case "SeedRevelation":
                return seedRevelation.CheckClick();
            case "CreateSeed":
                return CreateSeed.CheckClick();
            case "SeedMaintain":
                return SeedMaintain.CheckClick();
            case "Fertilizer":
                return fertilizer.CheckClick();
            case "RescindTower":
                return rescindTower.CheckClick();
            case "TowerSeniorSkill":
                return seniorskill.CheckClick();
        }
        return true;
    }

    /// <summary>
    /// ExtraTaskSchedule and ToLevel have no case here, so skipping those steps does nothing.
    /// </summary>
    public void OnSkip()
    {
        switch (listOperation[currentIndex].Operation)
        {
            case "CreateTower":
                CreateTower.Skip();
                break;
            case "UpgradeTower":
                UpgradeTower.Skip();
                break;
            case "SeedRevelation":
                seedRevelation.Skip();
                break;
            case "CreateSeed":
                CreateSeed.Skip();
                break;
            case "SeedMaintain":
                SeedMaintain.Skip();
                break;
            case "Cook":
                cook.Skip();
                break;
            case "Cooking":
                Cooking.Skip();
                break;
            case "Backpack":
                backpack.Skip();
                break;
            case "FoodBrowsing":
                foodBrowsing.Skip();
                break;
            case "ExtraTask":
                extraTask.Skip();
                break;
            case "TutorialPan":
                tutorialPan.Skip();
                break;
            case "Fertilizer":
                fertilizer.Skip();
                break;
            case "RescindTower":
                rescindTower.Skip();
                break;
            case "TowerSeniorSkill":
                seniorskill.Skip();
                break;
            case "Strengthen":
                strengthen.Skip();
                break;
        }
    }


    /// <summary>
    /// 隐藏
    /// </summary>
    private void HideOperation()
    {
        // Has a case for every operation Operation can show, so each step shown can be hidden
        // again.
        switch (listOperation[currentIndex].Operation)
        {
            case "CreateTower":
                CreateTower.Hide();
                break;
            case "UpgradeTower":
                UpgradeTower.Hide();
                break;
            case "SeedRevelation":
                seedRevelation.Hide();
                break;
            case "CreateSeed":
                CreateSeed.Hide();
                break;
            case "SeedMaintain":
                SeedMaintain.Hide();
                break;
            case "Cook":
                cook.Hide();
                break;
            case "Cooking":
                Cooking.Hide();
                break;
            case "Backpack":
                backpack.Hide();
                break;
            case "FoodBrowsing":
                foodBrowsing.Hide();
                break;
            case "ExtraTask":
                extraTask.Hide();
                break;
            case "ExtraTaskSchedule":
                extraTaskSchedule.Hide();
                break;
            case "ToLevel":
                tutorialLevel.Hide();
                break;
            case "TutorialPan":
                tutorialPan.Hide();
                break;
            case "Fertilizer":
                fertilizer.Hide();
                break;
            case "RescindTower":
                rescindTower.Hide();
                break;
            case "TowerSeniorSkill":
                seniorskill.Hide();
                break;
            case "Strengthen":
                strengthen.Hide();
                break;
        }
    }

    /// <summary>
    /// 显示哪一步
    /// </summary>
    void Operation()
    {
        // Passing the end completes the tutorial. For example, with three steps the third
        // NextTutorial makes the index 3, which is greater than 2.
        if (currentIndex > listOperation.Count - 1)
        {
            TutorialComplete();
            return;
        }
        switch (listOperation[currentIndex].Operation)
        {
            case "CreateTower":
                // Each case passes the step's type to the component before calling Show.
                CreateTower.SetTutorialType(listOperation[currentIndex].TutoriailType);
                CreateTower.Show();
                break;
            case "UpgradeTower":
                UpgradeTower.SetTutorialType(listOperation[currentIndex].TutoriailType);
                UpgradeTower.Show();
                break;
            case "SeedRevelation":
                seedRevelation.SetTutorialType(listOperation[currentIndex].TutoriailType);
                seedRevelation.Show();
                break;
            case "CreateSeed":
                CreateSeed.SetTutorialType(listOperation[currentIndex].TutoriailType);
                CreateSeed.Show();
                break;
            case "SeedMaintain":
                SeedMaintain.SetTutorialType(listOperation[currentIndex].TutoriailType);
                SeedMaintain.Show();
                break;
            case "Cook":
                cook.SetTutorialType(listOperation[currentIndex].TutoriailType);
                cook.Show();
                break;
            case "Cooking":
                Cooking.SetTutorialType(listOperation[currentIndex].TutoriailType);
                Cooking.Show();
                break;
            case "Backpack":
                backpack.SetTutorialType(listOperation[currentIndex].TutoriailType);
                backpack.Show();
                break;
            case "FoodBrowsing":
                foodBrowsing.SetTutorialType(listOperation[currentIndex].TutoriailType);
                foodBrowsing.Show();
                break;
            case "ExtraTask":
                extraTask.SetTutorialType(listOperation[currentIndex].TutoriailType);
                extraTask.Show();
                break;
            case "ExtraTaskSchedule":
                extraTaskSchedule.SetTutorialType(listOperation[currentIndex].TutoriailType);
                extraTaskSchedule.Show();
                break;
            case "ToLevel":
                tutorialLevel.SetTutorialType(listOperation[currentIndex].TutoriailType);
                tutorialLevel.Show();
                break;
            case "TutorialPan":
                tutorialPan.SetTutorialType(listOperation[currentIndex].TutoriailType);
                tutorialPan.Show();
                break;
            case "Fertilizer":
                fertilizer.SetTutorialType(listOperation[currentIndex].TutoriailType);
                fertilizer.Show();
                break;
            case "RescindTower":
                rescindTower.SetTutorialType(listOperation[currentIndex].TutoriailType);
                rescindTower.Show();
                break;
            case "TowerSeniorSkill":
                seniorskill.SetTutorialType(listOperation[currentIndex].TutoriailType);
                seniorskill.Show();
                break;
            case "Strengthen":
                strengthen.SetTutorialType(listOperation[currentIndex].TutoriailType);
                strengthen.Show();
                break;
        }

    }

    /// <summary>
    /// 教程完成
    /// </summary>
    private void TutorialComplete()
    {
        // Scene mode restores input, lowers raised platforms and clears the tutorial flag and
        // disableOperation. Both modes then re-enable buttons, hide the hollowed image's parent
        // and let TutorialManage finish.
        if (isScene)
        {

            GameControl.EnableReceivingInput();
            RecoveryPlatformTD();
            GameControl.gameControl.IsTutorial = false;
            GameControl.gameControl.disableOperation = DisableOperation.No;
        }
        EnableBut();
        instance.hollowed.transform.parent.gameObject.SetActive(false);

        TutorialManage.instance.OnComplete();
        TutorialManage.instance.Hide();
    }
    /// <summary>
    /// Ends the tutorial at once through the same path as reaching the last step.
    /// </summary>
    public void Hide()
    {
        TutorialComplete();
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    public void Pause()
    {
        // Lifts the tutorial lock without finishing the tutorial. In scene mode it saves
        // disableOperation before clearing it, then calls GameControl.GameResume.
        if (isScene)
        {
            GameControl.EnableReceivingInput();
            GameControl.gameControl.IsTutorial = false;
            pauseOperation = GameControl.gameControl.disableOperation;
            GameControl.gameControl.disableOperation = DisableOperation.No;

        }

        EnableBut();
        instance.hollowed.transform.parent.gameObject.SetActive(false);
        maskCamera.gameObject.SetActive(false);
        GameControl.GameResume();
    }
    /// <summary>
    /// Reverses Pause: in scene mode it restores the saved disableOperation, relocks buttons, shows
    /// the overlay and mask camera, and calls GameControl.GameParuse.
    /// </summary>
    public void Resume()
    {
        if (isScene)
        {
            GameControl.DisableReceivingInput();
            GameControl.gameControl.IsTutorial = true;
            GameControl.gameControl.disableOperation = pauseOperation;
        }
        DisableBut();
        instance.hollowed.transform.parent.gameObject.SetActive(true);
        maskCamera.gameObject.SetActive(true);
        GameControl.GameParuse();
    }
    public void noCreateTower()
    {
        // The platform name is built from the current step's TagId; for example, TagId 3 looks for
        // "BuildPlatform3".
        string platFormTDName = "BuildPlatform" + listOperation[currentIndex].TagId;
        var platFormTD = buildPlatforms.GetComponentsInChildren<PlatformTD>().FirstOrDefault(T => T.name == platFormTDName);
        if (platFormTD != null)
        {

            // Raised by 0.9 only the first time, so repeated calls do not keep lifting it.
            if (!isPromoteHeight)
            {
                isPromoteHeight = true;
                platFormTD.transform.position = new Vector3(platFormTD.transform.position.x, platFormTD.transform.position.y + 0.9f, platFormTD.transform.position.z);
            }
            // Projects the platform to screen space with the main camera and back through the mask
            // camera, so the hollowed image lines up over it.
            Vector3 hollowedPos = Camera.main.WorldToScreenPoint(platFormTD.transform.position);
            hollowedPos = maskCamera.ScreenToWorldPoint(hollowedPos);
            hollowedPos.y = 0;
            hollowed.transform.position = hollowedPos;
        }
    }
    /// <summary>
    /// Lowers by 0.9 each platform named by any step's TagId whose y is not 0. If two steps share a
    /// TagId, the first pass brings a platform raised from 0 back to 0, and the second pass leaves
    /// it there.
    /// </summary>
    public void RecoveryPlatformTD()
    {
        isPromoteHeight = false;
        for (int i = 0; i < listOperation.Count; i++)
        {
            string platFormTDName = "BuildPlatform" + listOperation[i].TagId;
            var platFormTD = buildPlatforms.GetComponentsInChildren<PlatformTD>().FirstOrDefault(T => T.name == platFormTDName);
            if (platFormTD != null)
            {
                if (platFormTD.transform.position.y != 0)
                {
                    platFormTD.transform.position = new Vector3(platFormTD.transform.position.x, platFormTD.transform.position.y - 0.9f, platFormTD.transform.position.z);
                }
            }
        }
    }
}
