/*
 * Drives the in-battle NGUI layer. A single instance, published through the static instance field
 * in Awake, routes left clicks in Update to ability targeting, tower, seed, seed-land and creep
 * selection, and opens or hides the matching panels. While enabled it subscribes to game-over,
 * drag-and-drop and perk events, and turns them into stacked floating messages through
 * DisplayMessage. Game over restores normal time and plays an effect, then shows the lose menu,
 * advances levels 1 and 2 automatically, or shows the win panel. selectedTower and
 * isShowTowerButton are public static state, reset in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UINGUI : MonoBehaviour
{
	/// <summary>
	/// OnFFButton applies this time scale when fast forward is on; the other state is always 1.
	/// </summary>
	public float fastForwardModifier = 2.0f;
	
	public _BuildMode buildMode;
	
    public iTweenPath[] iTweenWaypoints;
    public bool showPerkMessage = false;

    //-----------------------------------------

    public UINGUIHUD uiHUD;
    public UINGUIWavePreview uiWavePreview;
    public UINGUITowerButtons uiTowerButtons;           // the panel displaying buttons of tower that can be created
    public UINGUITowerInfo uiTowerInfo;                 // the panel displaying detail of tower being selected
    public UINGUIAbilityButtons uiAbilityButtons;       // the panel displaying buttons of ability that can be used
    public UINGUIPauseMenu uiPauseMenu;
    public UINGUIGameOverMenu uiGameOverMenu;           // this panel is shown when the player lost
    public UINGUIGameOverWin uiGameOverWin;
    public UINGUISeedPanel uiSeedPanel;                 // the panel displaying buttons of seed that can be planted
	public GameObject UIPauseButton;

	public UINGUISeedInfo uiSeedInfo;
    public UIEnergyPanel uiEnergyPanel;
    public FoodBasket uiFoodBasket;                     // the panel displaying food collection

    //-----------------------------------------

    public static UnitTower selectedTower;              // tower that currently being selected
    public SeedLandBuyPanel uiSeedLandBuyPanel;         // the panel displaying seed land buy info
    public GameObject selectCreepEffect;                // creep select
	
    //cache ngui reference
    public static UINGUI instance;

    [HideInInspector]
    public string nextLevel = string.Empty, mainMenu = string.Empty;

    private int escapeTimes = 0;                        // the key record of escape button being press

    public static bool isShowTowerButton = false;       // the keg film to show whether tower buttons is showing

    public GameObject lbGlobalMessage;
    /// <summary>
    /// Holds the live message labels in creation order. _DisplayMessage appends and DestroyMessage
    /// removes from the front, so index 0 is the oldest.
    /// </summary>
    private List<GameObject> msgList = new List<GameObject>();

    public static Camera uiCam;
    private float gameOverEffectDuration = 2.0f;        // the duration of game over animation

    /// <summary>
    /// Flipped by each qualifying OnApplicationPause call; the configure menu opens on every second
    /// one.
    /// </summary>
    private bool isHomeOut = false;
	
	//================================
	
	public static _BuildMode GetBuildMode() { return instance.buildMode; }
    void Awake() 
    {
        // Published first so static helpers such as DisplayMessage and GetBuildMode can reach this
        // object. The static flag is reset because static fields keep their value across scene
        // loads.
        instance = this;
        isShowTowerButton = false;
        
        // The UI camera is found among the children; IsCursorOnUI reports false while it is null.
        uiCam = gameObject.GetComponentInChildren<Camera>();
		
        gameObject.transform.localPosition = new Vector3(6.3676f, 0, 0);

        // the life system ngui
        LifeSystem lifeSystem = gameObject.AddComponent<LifeSystem>();
        lifeSystem.Initialize();
    }

    void Start()
    {
        CAudioManager.instance.BgAudioToVolume(Global.loadLevelAudioClipName);
        CAudioManager.instance.ReInitialize();
		
		UpdateUIDiamondLabel();
    }
	
    void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable, so the static events stop
        // calling into this component once it is disabled.
        GameControl.onGameOverE += OnGameOver;
        UnitTower.onDragNDropE += OnTowerDragNDropEnd;       // add NGUI unit tower callback functions
        PerkManager.onRegenLifeE += OnRegenLife;             // PerkManager is used to add special ability to HUD
        PerkManager.onRegenResourceE += OnRegenResource;
        PerkManager.onLifeBonusWaveClearedE += OnBonusLifeWaveCleared;
    }

    void OnDisable()
    {
        GameControl.onGameOverE -= OnGameOver;
        UnitTower.onDragNDropE -= OnTowerDragNDropEnd;
        PerkManager.onRegenLifeE -= OnRegenLife;
        PerkManager.onRegenResourceE -= OnRegenResource;
        PerkManager.onLifeBonusWaveClearedE -= OnBonusLifeWaveCleared;
    }
	
    void OnGameOver(bool outcome)
    {
        GameControl.gameState = _GameState.Ended;
        // WaitForSeconds in GameOver runs on scaled time. A paused scale would stall the end
        // sequence, and a fast-forward scale would rush it, so the scale is reset to 1 first.
        if(Time.timeScale != 1)
            Time.timeScale = 1;

        StartCoroutine(GameOver(outcome));
    }
  
    /// <summary>
    /// Closes every selection-related panel and clears both indicators. isShowTowerButton ends
    /// false, so the next click is treated as a fresh selection.
    /// </summary>
    public void HideUI()
    {
        uiTowerButtons.Hide();
        uiTowerInfo.Hide();
        uiSeedPanel.Hide();

         uiSeedLandBuyPanel.Hide();
        uiSeedInfo.Hide();
     
        GameControl.ClearIndicator();
        BuildManager.ClearIndicator();

        isShowTowerButton = false;
    }

    private void HideAllWindow()
    {
        // Deactivates every direct child of Camera/Panel; their own children are hidden along with
        // them.
        Transform T = this.transform.FindChild("Camera/Panel");
        foreach(Transform c in T)
        {
            c.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Re-enables the HUD pieces. The ability buttons appear only once the player's last level is
    /// above 1. The first two waypoint paths are switched on, so iTweenWaypoints needs at least two
    /// entries.
    /// </summary>
    public void ShowScreenUI() 
    {
        uiHUD.BottomLeftUI.SetActive(true);
        uiHUD.TopRightUI.SetActive(true);
        foreach (Transform t in uiHUD.TopUIAnchor.transform)
        {
            t.gameObject.SetActive(true);
        }

        uiHUD.Init();

        if (Global.Player.GetPlayerLastLevel() > 1)
        {
            uiAbilityButtons.gameObject.SetActive(true);
        }
		
        iTweenWaypoints[0].gameObject.SetActive(true);
        iTweenWaypoints[1].gameObject.SetActive(true);
    }

    IEnumerator GameOver(bool outcome)
    {
        // delay for sometimes to play tween animation
        yield return new WaitForSeconds(1f);
        HideUI();
        HideAllWindow();

        // instansiate UI game over effect
        GameObject uiGameOverEffect = Resources.Load("Prefabs/Animator/GameOverEffect/GameOverEffect", typeof(GameObject)) as GameObject;
        GameObject effect = Object.Instantiate(uiGameOverEffect) as GameObject;
        effect.transform.localPosition = Vector3.zero;

        GameOverEffcet gameoverEffect = effect.GetComponent<GameOverEffcet>();
        gameoverEffect.Show(outcome);

        // wait during UI animation time
        yield return new WaitForSeconds(gameOverEffectDuration);
        gameoverEffect.Hide();

        // Clears the prefab reference before UnloadUnusedAssets, so this coroutine no longer holds
        // it.
        uiGameOverEffect = null;
        Resources.UnloadUnusedAssets();

        // clear object pool to free resource for next battle scene
        ObjectPoolManager.ClearAll();
        // lose the level
        if (!outcome)
        {
            uiGameOverMenu.Show();
            yield break;
        }
        // win, go to next level
        else
        {
            // Only levels 1 and 2 advance here. The stored last level and the current level ID are
            // bumped and stars are saved. Any other level shows the win panel instead.
            int currentLevelID = Global.Player.GetPlayerLastLevel();
            if(currentLevelID == 1 || currentLevelID == 2)
            {
                int nextlevel = currentLevelID + 1;
                Global.Player.SetPlayerLastLevel(nextlevel);
                Global.CurrentLevelId = nextlevel;
                LevelInfo info = Global.DB.GetLevelInfoByID(nextlevel);

                int playerLife = GameControl.GetPlayerLife();
                int playerLifeCap = GameControl.GetPlayerLifeCap();

                bool fullLife = (playerLife >= playerLifeCap) ? true : false;
                // Stars are 3 when life is at or above its cap, otherwise 3 - 2 = 1; this path has
                // no two-star result.
                int straCount = 3;

                if (!fullLife)
                {
                    straCount -= 2;
                }

                Global.Player.SetPlayerData(PlayerDataType.LevelStars, currentLevelID, straCount, false);
                // Winning level 2 returns to the main menu. Winning level 1 goes through the
                // loading scene with map1-1 as the target and the current scene name stored.
                if (currentLevelID == 2)
                {
                    GameControl.LoadMainMenu();
                }
                else
                {
                    Global.loadLevelName = "map1-1";
                    Global.currentLevelName = Application.loadedLevelName;
                    Application.LoadLevel("loading");
                }
            }
            else
            {
                uiGameOverWin.Show();
            }
        }
    }

    private void OnTowerDragNDropEnd(string msg)
    {
        // An empty string produces no message; any other text is shown as is.
        if (msg != string.Empty)
        {
            DisplayMessage(msg);
        }
    }

    private void OnRegenLife(int val)
    {
        if (showPerkMessage)
        {
            DisplayMessage("Generated " + val + " life!");
        }
    }

    private void OnRegenResource(int[] val)
    {
        if (showPerkMessage)
        {
            // Posted through a coroutine, so each resource gets its own line half a second apart.
            StartCoroutine(_OnRegenResource(val));
        }
    }

    /// <summary>
    /// val is indexed in step with GetResourceList, so both must share one order and val must not
    /// be longer. The 0.5 s wait follows every entry, zeros included, so with val {5, 0, 3} the
    /// second message appears one second after the first.
    /// </summary>
    IEnumerator _OnRegenResource(int[] val)
    {
        Resource[] resourceList = GameControl.GetResourceList();

        string msg = string.Empty;
        for (int i = 0; i < val.Length; i++)
        {
            if (val[i] > 0)
            {
                msg = "Generated " + val[i] + " " + resourceList[i].name + "!";
                DisplayMessage(msg);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void OnBonusLifeWaveCleared(int val)
    {
        if (showPerkMessage)
        {
            DisplayMessage("Generated " + val + " life!");
        }
    }

    /// <summary>
    /// Started by the first Escape press. After two seconds it clears the count and hides the
    /// panel, so a later press starts over instead of quitting.
    /// </summary>
    IEnumerator resetTimes()
    {
        yield return new WaitForSeconds(2.0f);

        escapeTimes = 0;
        MessagePanel.messagePanel.Hide();
    }

    // Update is called once per frame
    void Update()
    {
        // add feature to exit game on Android by pressing ESC twice
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            MessagePanel.messagePanel.Show();
            // The count reaches 1 on the first press, so the app quits on a second press inside
            // the 2-second window.
            if (escapeTimes > 0)
            {
                escapeTimes = 0;
                Application.Quit();
            }
            else
            {
                StartCoroutine("resetTimes");
                escapeTimes++;
            }
        }
		// While paused, a left click that hits no NGUI object shows a pause tip. The check skips
		// the tip while the pause button shows button-01, the sprite OnPauseButton sets on resume.
		if(GameControl.IsPause()
			&& Input.GetMouseButtonDown(0)
			&& !UICamera.hoveredObject 
			&& UIPauseButton.GetComponent<UISprite>().spriteName != "button-01")
		{
                MessageTip.Tip.Show("暂停中...", MessageTip.Tip.DefaultTextColor, MessageTip.Tip.DefaultBgColor, MessageTip.Location.Top, true, true, false);
		}
		
        // All selection below is skipped while GameControl reports that input is not accepted.
        if (!GameControl.GetReceivingInput())
        {
            return;
        }

		
        //determine whether the mouse is currently over any of the HUD's elements
        bool isCursorOverHUD = IsCursorOnUI(Input.mousePosition);

        // A non-negative ID means an ability is armed. Its indicator follows the cursor, the next
        // left click off the HUD tries to cast it, and a right-button release cancels it.
        int abilityID = AbilityManager.GetSelectedAbilityID();
        if (abilityID >= 0)
        {
            AbilityManager.ShowIndicator(Input.mousePosition);
            if (Input.GetMouseButtonDown(0) && !isCursorOverHUD && !GameControl.IsPause())
            {// the seleccted character will activate ability on mouse position
                if (AbilityManager.CheckTargetArea(Input.mousePosition))
                {
                    int abilityState = AbilityManager.ActivateAbility(abilityID);
                    // ActivateAbility returning -1 counts as failure; any other value puts the
                    // button into its used state.
                    if (abilityState != -1)
                    {
                        uiAbilityButtons.UseAbility(abilityID);
                    }
                    else
                    {
                        DisplayMessage("Invalid Target");
                    }
                }
                else
                {
                    DisplayMessage("Invalid position");
                }
                // clear indicator and show build point and towers anyway
                GameControl.ClearIndicator();
                BuildManager.ClearIndicator();
                isShowTowerButton = false;
                uiAbilityButtons.ClearSelection();
            }
            else if (Input.GetMouseButtonUp(1) && !GameControl.IsPause())
            {
                uiAbilityButtons.ClearSelection();
            }
        }
        else
        {
            // For normal selection, one click queries creep, tower, seed and ability hits at the
            // same point. After closing the build panels, it resolves them in this order: tower,
            // seed, ability, creep, then an empty build point.
            if (Input.GetMouseButtonDown(0) && !isCursorOverHUD)
            {   // NOT select ability, but do the normal things(select tower, etc)
                // During a tutorial, the click is dropped before anything is selected or hidden
                // unless the tutorial currently allows it.
                if (GameControl.gameControl.IsTutorial && !Tutorial.instance.IsCheckClick())
                {
                    return;
                }

                Unit enemy = GameControl.SelectCreep(Input.mousePosition, selectCreepEffect);
                UnitTower tower = GameControl.Select(Input.mousePosition);
                UnitSeed seed = GameControl.SelectSeed(Input.mousePosition);
                AbilityBase ability = GameControl.SelectAbility(Input.mousePosition);
                // hidden all build tower
                uiTowerButtons.Hide();
                uiSeedPanel.Hide();
                 uiSeedLandBuyPanel.Hide();

                uiTowerInfo.Hide();
                
                // guide restrict select park,open when finished guide
                if (IsDisableOperation(tower, seed))
                {
                    GameControl.ClearIndicator();
                    BuildManager.ClearBuildPoint();
                    return;
                }

                // close build tower buttons panel
                if (isShowTowerButton)
                {
                    // A click while the build panel is open only closes it and clears the
                    // selection; nothing new is selected on that same click.
                    isShowTowerButton = false;

                    if (selectedTower != null)
                    {
                        selectedTower = null;
                    }

                    GameControl.ClearIndicator();
                    BuildManager.ClearBuildPoint();
                    return;
                }

                // show build tower buttons
                NodeCell[] worldNodes = BuildManager.buildManager.node.GetNodeGraph();
                NodeCell nearestNode = RouteNode.GetNearestNode(Camera.main.ScreenToWorldPoint(Input.mousePosition), worldNodes);

                if (tower != null)
                {
                    uiSeedInfo.Hide();
                    selectedTower = tower;
                    // level tower select
                    if (buildMode == _BuildMode.NodePointSet)
                    {
                        if (uiTowerButtons.isOn || uiSeedPanel.isOn)
                        {
                            uiTowerButtons.Hide();
                            uiSeedPanel.Hide();
                        }
                    }
                }
                else
                {
                    // seed select
                    if (seed != null)
                    {
                        // A seed marked IsHarvest ignores the click. A mature seed is picked up at
                        // once and an unripe one opens its info panel; each case ends the click
                        // here.
                        UnitSeed us = seed.GetComponent<UnitSeed>();									               
                        if (seed.IsHarvest)
                        {	
                            return;                     				
                        }		
                        if (us.IsMature)
                        {	
                            us.Pickup();	
                        }
                        else
                        {
                            uiSeedInfo.Show(us);
                        }						
                        return;
                    }
			
                    // characters can use ability, otherwise just clear selection
                    if (ability != null)
                    {
                        GameControl.ClearIndicator();
                        BuildManager.ClearBuildPoint();
                        return;
                    }
                    // player wanted to display enemy info
                    if (enemy != null)
                    {
                        return;
                    }

                    uiSeedInfo.Hide();
                    // for ability related
                    if (selectedTower != null)
                    {
                        // Clicking empty ground drops any tower still recorded as selected.
                        GameControl.ClearSelection();
                        selectedTower = null;
                    }

                    if (buildMode == _BuildMode.NodePointSet)
                    {
                        // check closest node point of the mouse
                        _TileStatus status = BuildManager.CheckBuildPoint(Input.mousePosition);
                        // Available and Blocked both count as a usable build point. A non-land
                        // platform gets the tower panel. Land with an active seed plot gets the
                        // seed panel if unlocked, or the buy panel if not.
                        if (status == _TileStatus.Available ||
                            status == _TileStatus.Blocked)
                        {
                            // hide green prompt of build point
                            if (BuildManager.GetBuildInfo() != null &&
                                !BuildManager.GetBuildInfo().platform.Land)
                            {
                                uiTowerButtons.Show();
                                isShowTowerButton = true;
                            }
                            else if (BuildManager.GetBuildInfo().platform.SeedLand != null && 
                                BuildManager.GetBuildInfo().platform.SeedLand.activeSelf)
                            {
                                if (BuildManager.GetBuildInfo().platform.IsUnLock)
                                {
                                    uiSeedPanel.Show();
                                    isShowTowerButton = true;
                                }
                                else
                                {
                                    uiSeedLandBuyPanel.Show(BuildManager.GetBuildInfo().platform);
                                }
                            }
                            AudioManager.PlaySoundWithList("点击界面");
                        }
                        else if (status == _TileStatus.Unavailable)
                        {
                            // clicked on point that a tower already built
                            return;
                        }
                        else
                        {
                            // For any other status, outside tutorials, open panels close and a red
                            // forbid prompt appears at the node nearest the click in world space;
                            // on level 2 an extra tip goes with it.
                            if (GameControl.gameControl.IsTutorial)
                                return;
                            
                            if(enemy!= null) return;
                            
                            AudioManager.PlaySoundWithList("警告");

                            if (uiSeedPanel.isOn) uiSeedPanel.Hide();
                            if (uiSeedLandBuyPanel.isOn) uiSeedLandBuyPanel.Hide();
                            if (uiTowerButtons.isOn) uiTowerButtons.Hide();

                            BuildManager.ClearBuildPoint();
                            // player selected invalid build position, show red prompt of build point
                            BuildManager.buildManager.ShowPrompt();

                            nearestNode = RouteNode.GetNearestNode(Camera.main.ScreenToWorldPoint(Input.mousePosition), worldNodes);
                            if (nearestNode != null)
                            {
                                BuildManager.buildManager.ShowForbidPrompt(nearestNode.pos);

                                if (Global.CurrentLevelId == 2)
                                {
                                    MessageTip.Tip.Show("升级炮塔比建新炮塔能获得更高攻击", MessageTip.Tip.DefaultTextColor, MessageTip.Tip.DefaultBgColor);
                                }
                            }
                        }
                    }
                }

                // show right top panel
                uiTowerInfo.Show(selectedTower);

                if (selectedTower != null)
                {
                    // show circle progress bar, and stop decrease the progress value
                    isShowTowerButton = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the current disableOperation matches the kind of object clicked.
    /// Under Tower a seed click still passes and vice versa, and a value not listed returns false.
    /// </summary>
    private bool IsDisableOperation(UnitTower tower, UnitSeed seed)
    {
        bool ret = false;
        switch (GameControl.gameControl.disableOperation)
        { 
            case DisableOperation.No: break;
            case DisableOperation.Tower:
                {
                    if (tower != null) 
                    {
                        ret = true;
                    }                        
                }break;
            case DisableOperation.Seed:
                {
                    if (seed != null) 
                    {
                        ret = true;
                    }
                }break;
        }
        return ret;
    }
	
    /// <summary>
    /// Ignored while paused. Any scale other than 1 goes back to 1, so with the default modifier
    /// the presses run 1 → 2 → 1.
    /// </summary>
    public void OnFFButton() 
    {
        if (GameControl.IsPause())
        {
            return;
        }

        AudioManager2.Play("执行操作");
        // use NGUI mark to set time scale
        if (Time.timeScale != 1f)
            Time.timeScale = 1f;
        else
            Time.timeScale = fastForwardModifier;

        uiHUD.OnFastForward();
    }

    public void OnPerkMenuButton()
    {
        // Clears the armed ability, the open build panel and the tower selection in turn. It then
        // calls uiTowerInfo.Show with null, as Update does when nothing is selected.
        if (AbilityManager.GetSelectedAbilityID() >= 0)
        {// hiddend all possible selected character
            uiAbilityButtons.ClearSelection();
        }

        if (uiTowerButtons.isOn)
        {// close build character panel
            uiTowerButtons.Hide();
            BuildManager.ClearBuildPoint();
        }

        if (selectedTower != null)
        {// close select ability panel
            GameControl.ClearSelection();
            selectedTower = null;
            uiTowerInfo.Show(selectedTower);
        }
    }

    public void OnFoodBasket()
    {
        AudioManager2.Play("执行操作");
        uiFoodBasket.Show();
    }

    /// <summary>
    /// NGUI button callback function
    /// </summary>  
    public void OnPauseButton() 
    {
        // Does nothing once the game has ended. Update reads the sprite swapped here to decide
        // whether to show the pause tip.
        if (GameControl.gameState == _GameState.Ended)
        {
            return;
        }

        AudioManager2.Play("执行操作");
        if (GameControl.IsPause())
        {
            GameControl.GameResume();
            UIPauseButton.GetComponent<UISprite>().spriteName = "button-01";
        }
        else
        {
            GameControl.GameParuse();
            UIPauseButton.GetComponent<UISprite>().spriteName = "button-05";
        }
    }

    public void OnConfigure()
    {
        if (GameControl.gameState == _GameState.Ended)
        {
            return;
        }

        AudioManager2.Play("执行操作");

        uiPauseMenu.Show();

        // OnConfigure hides the HUD's Center child while the pause menu is open, and
        // OnConfigurePause turns it back on; both need that child to exist.
        Transform T = uiHUD.transform.Find("Center"); //hack
        T.gameObject.SetActive(false);
    }

    public void OnConfigurePause()
    {
        Transform T = uiHUD.transform.Find("Center"); //hack
        T.gameObject.SetActive(true);
    }
    
    private void OnDisplayMessage(string msg)
    {
        _DisplayMessage(msg);
    }

    // static funcion to display message
    public static void DisplayMessage(string msg)
    {
        // This static entry point, used by the event handlers, goes through instance, so it needs
        // a live UINGUI.
        instance._DisplayMessage(msg);
    }

    private void _DisplayMessage(string msg)
    {
        if (lbGlobalMessage == null)
        {
            return;
        }

        // change all message position
        int count = msgList.Count;
        foreach (GameObject obj in msgList)
        {
            Vector3 pos = lbGlobalMessage.transform.localPosition + new Vector3(0, count * 20, 0);
            TweenPosition.Begin(obj, 0.15f, pos);
            count--;
        }

        // clone new message object
        GameObject msgObj = (GameObject)Instantiate(lbGlobalMessage);
        msgObj.transform.parent = lbGlobalMessage.transform.parent;
        msgObj.transform.localPosition = lbGlobalMessage.transform.localPosition;
        msgObj.transform.localScale = lbGlobalMessage.transform.localScale;
        msgObj.GetComponent<UILabel>().text = msg;

        // add this new message object to list
        msgList.Add(msgObj);

        // destroy object
        StartCoroutine(DestroyMessage(msgObj));
    }

    IEnumerator DestroyMessage(GameObject obj)
    {
        // Each label stays for 1.25 s, then shrinks over 0.5 s. The 0.75 s wait lets that tween
        // finish before removal, 2 s in all.
        yield return new WaitForSeconds(1.25f);

        TweenScale.Begin(obj, 0.5f, new Vector3(0.01f, 0.01f, 0.01f));
        yield return new WaitForSeconds(0.75f);
        // Removes the front entry rather than obj; every message lives the same time, so the front
        // one is the one expiring.
        msgList.RemoveAt(0);
        Destroy(obj);
    }
    /// <summary>
    /// Maps a world point to NGUI local coordinates centred on the screen, plus a (15, -15) offset.
    /// With a 1920×1080 screen and a UIRoot clamping the height to 720, ratio is 2/3 and uiWidth is
    /// 1280. A point at screen (960, 540) scales to (640, 360), minus (960, 540)·2/3, giving (0, 0)
    /// and a result of (15, -15).
    /// </summary>
    public static Vector3 GetScreenPosition(Vector3 pos)
    {
        Vector3 offset = new Vector3(15, -15, 0);
        UIRoot uiRoot = instance.transform.root.GetComponent<UIRoot>();
        float uiHeight = Mathf.Clamp(Screen.height, uiRoot.minimumHeight, uiRoot.maximumHeight);
        float ratio = uiHeight / Screen.height;
        float uiWidth = (float)Screen.width / Screen.height * uiHeight;
        Vector3 pos2 = Camera.main.WorldToScreenPoint(pos);
        pos2.y *= ratio;
        pos2.x *= uiWidth / Screen.width;

        pos2 -= new Vector3(Screen.width / 2, Screen.height / 2, 0) * ratio;

        return pos2 + offset;
    }

    /// <summary>
    /// Uses the UI camera's own layer as the raycast mask, so only colliders on that layer count.
    /// </summary>
    public static bool IsCursorOnUI(Vector3 point)
    {
        if (uiCam != null)
        {
            return UIUtility.IsCursorOnUI(uiCam, point, uiCam.gameObject.layer);
        }
        return false;
    }
	
	/// <summary>
	/// Returns early when the time scale is 0, after the game has ended, or during a tutorial.
	/// Otherwise the flag flips on each call, and every second qualifying call opens the configure
	/// menu through OnConfigure.
	/// </summary>
	void OnApplicationPause ()
    {	
		if(Time.timeScale == 0)
			return;
		if(GameControl.gameState == _GameState.Ended)
			return;
		if(GameControl.gameControl.IsTutorial)
			return;
		
        if (!isHomeOut)
        {
            isHomeOut = true;
        }
        else
        {
			isHomeOut = false;
        	OnConfigure();
		}
    }

    public void UpdateUIDiamondLabel()
    {
    }
}
