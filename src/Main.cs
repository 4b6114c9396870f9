/*
 * Sets up and starts a tower-defense level from database rows. Awake records the instance in
 * Current, loads the level's map prefab and the selected pet prefab under the Scene object, hands
 * the map's paths to the spawn manager, builds the wave table (from level monster rows, or in demo
 * mode from every creep prefab), decides which towers are enabled, assigns tasks and starting
 * energy, and only then activates the manager objects. Start places default towers and bridge
 * architecture, pauses the game, and shows either the turret selection panel or the countdown.
 * When the countdown completes the screen UI and tutorial appear, and the game resumes once the
 * tutorial reports completion.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;

/// <summary>
/// 游戏核心
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// 建造窗口
    /// </summary>
    public GameObject buildManager;
    /// <summary>
    /// 能力管理
    /// </summary>
    public GameObject abilityManager;
    /// <summary>
    /// 游戏管理器
    /// </summary>
    public GameObject gameControl;
    /// <summary>
    /// 地图背景
    /// </summary>
    public GameObject Background;
    /// <summary>
    /// 生成管理器
    /// </summary>
    public GameObject spawnManager;
    /// <summary>
    /// UINGUI
    /// </summary>
    public GameObject uiNGUI;
    /// <summary>
    /// 任务管理
    /// </summary>
    public GameObject taskManager;
    /// <summary>
    /// 出兵间隔
    /// </summary>
    public float WaveInterval;

    public SelectTurret selectTurretPanel;

    /// <summary>
    /// 关卡
    /// </summary>
    public static LevelInfo currentLevel;

    /// <summary>
    /// Set during Awake by InitDemoLevel or InitLevelTurret; CreateTower, AdjustMonster2, GetTower
    /// and Tutorial_ShowUI read it, so they depend on Awake having run first.
    /// </summary>
    BuildManager buildm;

    TutorialManage tutorial;

    //桥梁管理
    BridgeManager bridge;

    /// <summary>
    /// Assigned in Awake; holds the instance that awoke most recently.
    /// </summary>
    public static Main Current;

    /// <summary>
    /// 关卡教程
    /// </summary>
    public List<LevelTutorialInfo> LevelTutorials;

    void Awake()
    {
        Current = this;

        // Time.timeScale is global and survives scene loads, so it is reset before this level
        // starts.
        Time.timeScale = 1;

        Global.ResolutionAdapted(Camera.main, uiNGUI.GetComponent<UIRoot>());

        //initialize data
        currentLevel = Global.DB.GetLevelInfoByID(Global.CurrentLevelId);


        //拷贝预制背景，并添加到父节点下
        GameObject obj = Resources.Load("Prefabs/Map/Map" + Global.CurrentLevelId, typeof(GameObject)) as GameObject;
        // The map copy is parented under the object named Scene and renamed SceneItems; the map
        // prefab must contain a child named Background, since FindChild returns null otherwise and
        // .gameObject on it throws.
        GameObject mapRootObj = GameObject.Find("Scene");
        GameObject _copy = Instantiate(obj) as GameObject;
        _copy.name = "SceneItems";
        _copy.transform.parent = mapRootObj.transform;
        _copy.transform.localPosition = Vector3.zero;

        //获取背景
        Background = _copy.transform.FindChild("Background").gameObject;

        //添加玩家选择的动物
        GameObject chowObj = Resources.Load("Prefabs/ChowHound/ChowHound" + Global.Player.GetSelectChowHoundId(), typeof(GameObject)) as GameObject;
        // The pet prefab is chosen by the player's selected id and placed under the
        // background-Chowhound child with a -90 degree X rotation.
        GameObject chowObjCopy = Instantiate(chowObj) as GameObject;
        chowObjCopy.name = "ChowHound";
        chowObjCopy.transform.parent = Background.transform.FindChild("background-Chowhound");
        chowObjCopy.transform.localPosition = Vector3.zero;
        chowObjCopy.transform.localRotation = Quaternion.Euler(-90,0,0);

        SpawnManager sm = spawnManager.GetComponent<SpawnManager>();

        // Paths are appended in the order GetComponentsInChildren returns them; InitLevelMonsters
        // indexes allPath with each row's PathNum, so this order defines the path numbers.
        PathTD[] pathList = _copy.transform.GetComponentsInChildren<PathTD>();
        foreach (var item in pathList)
        {
            sm.allPath.Add(item);
        }

        // Clearing these locals keeps them from referencing the prefab assets when unused assets
        // are unloaded; the instantiated copies remain.
        obj = null;
        chowObj = null;
        Resources.UnloadUnusedAssets();

        //初始化关卡怪物信息
        if (Global.IsDemo)
        {
            InitDemoLevel();
        }
        else
        {
            // Runs after the paths are collected, which InitLevelMonsters needs; InitLevelTurret
            // also sets buildm for CreateTower in Start.
            InitLevelMonsters();
            InitLevelTurret();
        }
        InitLevelTask();
        
        // Activation comes after all configuration above, so components on these objects that
        // start inactive run Awake and OnEnable with waves, tower availability and tasks already
        // set.
        buildManager.SetActive(true);
        abilityManager.SetActive(true);
        gameControl.SetActive(true);
        InitDefaultEnergy();
        Background.SetActive(true);
        spawnManager.SetActive(true);
        taskManager.SetActive(true);
        uiNGUI.SetActive(true);
    }

    void Start()
    {
        CreateTower();

        CreateArchitecture();

        // The level stays paused through turret selection, countdown and tutorial;
        // tutorial_onCompleteE resumes it.
        GameControl.GameParuse();

        // For level id 5 only, two seeds are sown automatically.
        if (Global.CurrentLevelId == 5)
        {
            StartCoroutine(InitDefaultSeed());
        }

        // Subscribed before branching because the else branch starts the countdown panel
        // immediately.
        selectTurretPanel.countDownPanel.OnCountDownComplete += CountDownComplete;
        // With more than five towers the player first picks turrets in the selection panel, which
        // receives the build and task managers; with five or fewer the countdown starts directly.
        if (BuildManager.GetTowerList().Length > 5)
        {
            selectTurretPanel.buildManager = buildManager.GetComponent<BuildManager>();
            selectTurretPanel.taskManager = taskManager.GetComponent<TaskManager>();
            selectTurretPanel.Show();
        }
        else
        {
            selectTurretPanel.countDownPanel.gameObject.SetActive(true);
        }
    }

    void CountDownComplete()
    {
        uiNGUI.GetComponent<UINGUI>().ShowScreenUI();

        // GameObject.Find only sees active objects; an active TutorialManage object must exist
        // here or GetComponent is called on null.
        tutorial = GameObject.Find("TutorialManage").GetComponent<TutorialManage>();
        tutorial.onCompleteE += new TutorialManage.CompleteHandler(tutorial_onCompleteE);
        tutorial.OnShowTutorial("all");
    }

    void tutorial_onCompleteE()
    {
        // Removal with a fresh delegate works because delegates compare by target and method, so
        // the handler fires once per subscription.
        tutorial.onCompleteE -= new TutorialManage.CompleteHandler(tutorial_onCompleteE);
        GameControl.GameResume();
    }

    /// <summary>
    /// After a 0.1 s wait, collects seed items of material type 1 or 4 in list order, then sows one
    /// per land on the first two unlocked land platforms ordered by LandId. The i-th land gets the
    /// i-th collected seed, so at least as many such seeds as lands (up to two) must be present.
    /// </summary>
    IEnumerator InitDefaultSeed()
    {
        yield return new WaitForSeconds(0.1f);

        List<SeedTypeItem> currentTypes = new List<SeedTypeItem>();

        UINGUI ngui = uiNGUI.GetComponent<UINGUI>();
        SeedTypeItem[] types = ngui.uiSeedPanel.UISeedListTable.transform.GetComponentsInChildren<SeedTypeItem>();
        foreach (var item in types)
        {
            if (item.SeedType.MaterialTypeId == 1 || item.SeedType.MaterialTypeId == 4)
            {
                currentTypes.Add(item);
            }
        }

        List<PlatformTD> tds = buildManager.GetComponent<BuildManager>().buildPlatforms;
        var lands = tds.FindAll(td => td.Land && td.IsUnLock).OrderBy(td => td.LandId).Take(2).ToList();
        if (lands == null) yield return null;

        for (int i = 0; i < lands.Count; i++)
        {
            PlatformTD land = lands[i];
            BuildableInfo info = new BuildableInfo();
            info.position = land.transform.position;
            info.platform = land;

            // The selection is set only for the Sown call and cleared right after, so no seed
            // stays selected.
            ngui.uiSeedPanel.CurrentSelectSeed = currentTypes[i];
            ngui.uiSeedPanel.Sown(info, false);
            ngui.uiSeedPanel.CurrentSelectSeed = null;
        }

        yield return null;
    }

    /// <summary>
    /// Builds one Wave per TotalWave; rows whose WaveNum is i+1 become sub-waves of wave i in row
    /// order. A wave number with no rows gets a Wave with an empty subWaves array.
    /// </summary>
    void InitLevelMonsters()
    {
        List<LevelMonster> list = Global.DB.GetLevelMonsterByLevelId(Global.CurrentLevelId);
        SpawnManager sm = spawnManager.GetComponent<SpawnManager>();

        //开始初始化关卡怪物信息
        sm.waves = new Wave[currentLevel.TotalWave];
        if (list != null)
        {
            for (int i = 0; i < currentLevel.TotalWave; i++)
            {
                List<LevelMonster> lm = list.Where(l =>
                {
                    return l.WaveNum == i + 1;
                }).ToList();

                Wave w = new Wave();
                sm.waves[i] = w;
                w.subWaves = new SubWave[lm.Count];
                float t = 0;
                for (int j = 0; j < lm.Count; j++)
                {
                    SubWave sw = new SubWave();
                    //获取怪物移动路线
                    if (sm.allPath.Count > 0)
                    {
                        // PathNum is a zero-based index into allPath and must be below its count;
                        // with no paths, sw.path is left unset.
                        sw.path = sm.allPath[lm[j].PathNum];
                    }

                    // Each row's MonsterName must match a creep prefab's unitName, since unit is
                    // dereferenced below without a null check.
                    GameObject unit = GetUnitCreepByPrefabName(Global.DB.GetMonsterInfoByMonsterId(lm[j].MonsterId).MonsterName);
                    if (unit != null)
                    {
                        sw.unit = unit;
                    }

                    sw.count = lm[j].Quantity;

                    UnitCreep uc = unit.GetComponent<UnitCreep>();
                    //设置统一移动速度
                    if (lm[j].MonsterSpeed != -1)
                    {
                        // For MonsterSpeed, Interval and Energy, -1 means keep the SubWave
                        // default.
                        sw.overrideMoveSpd = (float)lm[j].MonsterSpeed;
                    }

                    //设置统一怪物出兵间隔,1 或者 2
                    if (lm[j].Interval != -1)
                    {
                        sw.interval = (float)lm[j].Interval;
                    }
                    else
                    {
                        // The fallback reads the prefab's own moveSpeed, not the row's
                        // MonsterSpeed override.
                        sw.interval = uc.moveSpeed == 1 ? 1 : 2;
                    }

                    // HP and scale are always taken from the row; they have no -1 sentinel.
                    sw.overrideHP = (float)lm[j].MonsterHP;

                    sw.overrideScale = lm[j].overrideScale;

                    sw.IsBossWave = lm[j].IsBossWave == 1 ? true : false;
                    if (sw.IsBossWave)
                    {
                        // Boss sub-waves cost 5 lives; other sub-waves keep the SubWave default.
                        sw.overrideLifeCost = 5;
                    }
                    
                    //设置延迟生成间隔 可以同时出兵
                    sw.delay = t;

                    // Sub-waves spawn back to back: each delay is the running sum of interval
                    // times count. Example: interval 1 count 5, then interval 2 count 3, gives
                    // delays 0 and 5, and t ends at 11.
                    t += sw.interval * sw.count;

                    if (lm[j].Energy != -1)
                    {
                        sw.Energy = lm[j].Energy;
                    }
                    
                    //把这个组波的配置放到数组中
                    w.subWaves[j] = sw;
                }
                // The next wave waits for the whole spawn time of this one plus WaveInterval, e.g.
                // 11 + WaveInterval.
                w.waveInterval = t + WaveInterval;
            }
        }
    }

    /// <summary>
    /// Demo mode builds 30 identical waves, each spawning one of every creep prefab in list order
    /// with the same back-to-back delays, then enables every available tower.
    /// </summary>
    void InitDemoLevel()
    {
        SpawnManager sm = spawnManager.GetComponent<SpawnManager>();

        //开始初始化关卡怪物信息
        sm.waves = new Wave[30];
        for (int i = 0; i < 30; i++)
        {
            // The prefab list is fetched again for each wave.
            CreepListPrefab creeps = Global.GetAllCreepPrefab();
            Wave w = new Wave();
            sm.waves[i] = w;
            w.subWaves = new SubWave[creeps.creepList.Count];
            float t = 0;
            for (int j = 0; j < creeps.creepList.Count; j++)
            {
                SubWave sw = new SubWave();
                sw.unit = creeps.creepList[j].gameObject;

                sw.count = 1;

                UnitCreep uc = sw.unit.GetComponent<UnitCreep>();

                //设置统一怪物出兵间隔,1 或者 2
                sw.interval = uc.moveSpeed == 1 ? 1 : 2;
                //设置延迟生成间隔 可以同时出兵
                sw.delay = t;

                t += sw.interval * sw.count;

                //把这个组波的配置放到数组中
                w.subWaves[j] = sw;
            }
            w.waveInterval = t + WaveInterval;
        }

        buildm = buildManager.GetComponent<BuildManager>();
        buildm.towerAvaiList.ForEach(ta => { ta.enabledInLvl = true; });
    }

    //塔配置
    void InitLevelTurret()
    {
        // LevelType 0 uses the level's own turret rows when present; otherwise every turret
        // allowed by the player's growth value plus each hidden turret the player has unlocked.
        // LevelType 1 sets null and any other type keeps the empty list; both end with ids empty,
        // so no tower is enabled.
        List<TurretInfo> turretInfo = new List<TurretInfo>();
        if (currentLevel.LevelType == 0)
        {
            List<LevelTurret> lt = Global.DB.GetLevelTurretByLevelId(currentLevel.LevelId);
            if (lt != null)
            {
                foreach (var item in lt)
                {
                    turretInfo.Add(Global.DB.GetTurretInfoByTurretId(item.TurretId));
                }
            }
            else
            {
                turretInfo = Global.DB.GetAvailableTurretByGrowthValue(Global.Player.GetPlayerGrowthValue());

                //获取隐藏炮塔数据
                List<TurretInfo> hideTurretInfos = Global.DB.GetHideTurretInfoAll();
                if (hideTurretInfos != null)
                {
                    foreach (var item in hideTurretInfos)
                    {
                        // A non-zero HideTurretUnLock quantity for the turret id counts as
                        // unlocked.
                        bool isUnLock = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.HideTurretUnLock, item.TurretId) == 0 ? false : true;
                        if (isUnLock)
                        {
                            turretInfo.Add(item);
                        }
                    }
                }
            }
        }
        else if (currentLevel.LevelType == 1)
        {
            turretInfo = null;
        }


        if (buildManager != null)
        {
            buildm = buildManager.GetComponent<BuildManager>();
            //设置可用的防御塔UnitID
            int[] ids;
            if (turretInfo != null)
            {
                ids = new int[turretInfo.Count];
                for (int i = 0; i < turretInfo.Count; i++)
                {
                    // Turret names are matched to tower prefab unitName; an unmatched name leaves
                    // that slot at its default 0.
                    UnitTower unitTower = GetUnitTowerByPrefabName(turretInfo[i].TurretName);
                    if (unitTower != null)
                    {
                        ids[i] = unitTower.prefabID;
                    }
                }
            }
            else
            {
                ids = new int[0];
            }

            

            // Each available tower is disabled first and re-enabled only if its ID appears in ids.
            buildm.towerAvaiList.ForEach(ta =>
            {
                ta.enabledInLvl = false;
                for (int i = 0; i < ids.Length; i++)
                {
                    if (ids[i] == ta.ID)
                    {
                        ta.enabledInLvl = true;
                    }
                }
            });
        }
    }

    /// <summary>
    /// 关卡防御塔
    /// </summary>
    void CreateTower()
    {
        //如果有默认防御塔，创建默认的防御塔
        List<LevelDefaultTurret> ldts = Global.DB.GetLevelDefaultTurretByLevelId(Global.CurrentLevelId);
        if (ldts == null) return;

        // For each default turret row: find the platform, point BuildManager's build info at it,
        // instantiate the turret prefab there with the platform's rotation, number it from the
        // tower counter, raise it to TurretLevel and register it on the platform.
        foreach (var ld in ldts)
        {
            // Platforms are found by GameObject name, BuildPlatform followed by the row's
            // BuildPlatformId; a row without a matching platform is skipped.
            Transform platform = buildm.platforms.FirstOrDefault(pf => { return pf.gameObject.name == "BuildPlatform" + ld.BuildPlatformId; });
            if (platform != null)
            {
                PlatformTD pf = platform.gameObject.GetComponent<PlatformTD>();

                //更新建筑物信息
                BuildManager.SetBuildInfo(new BuildableInfo() { buildable = true, position = platform.position, platform = pf, towerAvaiList = pf.towerAvaiList });

                TurretInfo tower = Global.DB.GetTurretInfoByTurretId(ld.TurretId);
                if (tower != null)
                {
                    UnitTower unitTower = GetUnitTowerByPrefabName(tower.TurretName);
                    // TurretName must match a tower prefab's unitName, as unitTower is used
                    // without a null check.
                    GameObject model = (GameObject)Instantiate(unitTower.thisObj, platform.position, pf.thisT.rotation);
                    UnitTower ut = model.GetComponent<UnitTower>();

                    // The counter is updated before it is read for InitTower.
                    BuildManager.SetTowerCount();
                    ut.InitTower(BuildManager.GetTowerCount());

                    // Starts at 1, so TurretLevel 3 applies two upgrades and a TurretLevel of 1 or
                    // less applies none.
                    for (int i = 1; i < ld.TurretLevel; i++)
                    {
                        ut.UpdateLevelDefaultTurret();
                    }

                    pf.Build(platform.position, ut);
                }
            }
        }
    }

    void CreateArchitecture()
    {
        List<LevelArchitecture> las = Global.DB.GetLevelArchitectureByLevelID(Global.CurrentLevelId);
        // Without architecture rows no BridgeManager is created and bridge stays null.
        if (las == null) return;

        GameObject obj = Resources.Load("Prefabs/Architecture/BridgeManager", typeof(GameObject)) as GameObject;
        GameObject _copy = Instantiate(obj) as GameObject;
        bridge = _copy.GetComponent<BridgeManager>();
        bridge.Init(las);
    }

    void InitLevelTask()
    {
        List<LevelTask> t = Global.DB.GetLevelTaskByLevelId(Global.CurrentLevelId);
        TaskManager tm = taskManager.GetComponent<TaskManager>();
        // Assigned before Awake activates taskManager.
        tm.CurrentLevelTasks = t;
    }
    
    void InitDefaultEnergy()
    {
        if (Global.IsDemo)
        {
            // Index 0 is the starting energy resource: 9999 in demo mode, otherwise the level's
            // DefaultEnergy.
            ResourceManager.GetResourceList()[0].value = 9999;
        }
        else
        {
            ResourceManager.GetResourceList()[0].value = currentLevel.DefaultEnergy;
        }
    }

    /// <summary>
    /// Picks the enabled tower with the highest GetDamage2, sets the first resource to its base
    /// cost plus its last upgrade's cost, then rewrites sub-wave HP, and from wave 1 on may shorten
    /// intervals and speed up creeps.
    /// </summary>
    void AdjustMonster2(Wave[] waves, double difficulty, int maxTowerLimit, double DifficultCoefficient)
    {
        UnitTower max = null;
        for (int i = 0; i < buildm.towerAvaiList.Count; i++)
        {
            if (buildm.towerAvaiList[i].enabledInLvl)
            {
                UnitTower t = GetTower(buildm.towerAvaiList[i].ID);

                if (max == null)
                {
                    max = t;
                }
                else
                {
                    if (t.GetDamage2() > max.GetDamage2())
                    {
                        max = t;
                    }
                }
            }
        }

        if (max != null)
        {
            Debug.Log(max.unitName);
            Debug.Log(max.GetDamage2());
            //根据伤害值得到第一波的怪物的HP
            float oHp = UnityEngine.Random.Range(max.GetDamage2() * 0.5f, max.GetDamage2() * 0.8f);
            //根据花费值与第一波的HP（暂定） 得到初始资金
            ResourceManager rm = gameControl.GetComponent<ResourceManager>();
            rm.resources[0].value = max.baseStat.costs[0] + max.upgradeStat[max.upgradeStat.Length - 1].costs[0]; ;
            Debug.Log(oHp);

            for (int i = 0; i < waves.Length; i++)
            {
                Wave w = waves[i];
                for (int j = 0; j < w.subWaves.Length; j++)
                {
                    SubWave s = w.subWaves[j];
                    UnitCreep uc = s.unit.GetComponent<UnitCreep>();
                    if (i == 0)
                    {
                        s.overrideHP = oHp;
                    }
                    else
                    {
                        // Wave i gets damage times i+1; from i = 7 on, the last upgrade's damage
                        // is used instead.
                        s.overrideHP = max.GetDamage2() * (i + 1);
                        if (i > 6)
                        {
                            s.overrideHP = max.upgradeStat[max.upgradeStat.Length - 1].damage * (i + 1);
                        }
                        // (i)/2 is integer division, so wave 1 never triggers this. Example at i =
                        // 2 with interval 2, cooldown 2, coefficient 0.3: 1 times 1 exceeds 0.7,
                        // so interval becomes 1.4, which then also trips the speed check below.
                        if (((s.interval) / max.GetCooldown2()) * ((i) / 2) > 1 - DifficultCoefficient)
                        {
                            s.interval = (float)(1 - DifficultCoefficient) * max.GetCooldown2();
                        }
                        if (s.interval < 1.5f)
                        {
                            // The boost is relative to the prefab's moveSpeed, not any earlier
                            // override.
                            s.overrideMoveSpd = uc.moveSpeed + 0.2f;
                            Debug.Log("太近");
                        }
                        Debug.Log("波数：" + (i + 1));
                        Debug.Log(uc.unitName + "  " + s.overrideHP);
                        Debug.Log("-------------------------------");
                    }

                }
            }
        }
        else
        {
            Debug.Log("没有重新血量");
        }
    }

    /// <summary>
    /// Linear search of buildm.towers by prefabID; returns null when none matches.
    /// </summary>
    UnitTower GetTower(int ID)
    {
        foreach (var item in buildm.towers)
        {
            if (item.prefabID == ID)
            {
                return item;
            }
        }

        return null;
    }

    /// <param name="creep">怪物</param>
    /// <param name="creepCount">属于第几个怪物</param>
    /// <param name="tower">塔</param>
    /// <param name="difficulty">难度值</param>
    /// <param name="creepPercent">怪物百分比</param>
    /// <param name="maxTowerLimit">最大塔数量限制</param>
    float CalculateOverrideHP(UnitCreep creep, int creepCount, UnitTower tower, double difficulty, float creepPercent, int maxTowerLimit)
    {
        if (tower == null)
        {
            Debug.Log(creep.unitName + " 没重置血量");
            return 0;
        }
        // Exposed distance is range times 1.5 times maxTowerLimit times creepPercent; scaling by
        // difficulty over creepCount, then dividing by speed and cooldown, gives shots taken,
        // times damage. Example: range 4, limit 2, percent 0.5 give 6; difficulty 1, count 2 give
        // 3; speed 1.5, cooldown 1, damage 10 give 20.
        float maxWalkRangeExposedToTower = tower.GetRange() * 1.5f * (maxTowerLimit * creepPercent);
        float timeInRange = (float)(maxWalkRangeExposedToTower * difficulty / (creepCount * 1f));
        float overrideHP = (timeInRange / creep.moveSpeed / tower.GetCooldown()) * tower.GetDamage();

        return overrideHP;
    }

    /// <summary>
    /// Returns the first tower prefab whose unitName equals name, or null when the list is missing
    /// or nothing matches.
    /// </summary>
    UnitTower GetUnitTowerByPrefabName(string name)
    {
        UnitTower unitTower = null;
        TowerListPrefab tlp = Global.GetAllTowerPrefab();
        if (tlp != null)
        {
            unitTower = tlp.towerList.FirstOrDefault(p => { return p.unitName == name; });
        }

        return unitTower;
    }

    /// <summary>
    /// Same lookup for creeps, returning the matching prefab's GameObject or null.
    /// </summary>
    GameObject GetUnitCreepByPrefabName(string name)
    {
        GameObject obj = null;
        CreepListPrefab clp = Global.GetAllCreepPrefab();
        if (clp != null)
        {
            UnitCreep unitCreep = clp.creepList.FirstOrDefault(c => { return c.unitName == name; });
            if (unitCreep != null)
            {
                obj = unitCreep.gameObject;
            }
        }

        return obj;
    }

    Ability GetAbilityByName(string name)
    {
        Ability ability = null;
        AbilityListPrefab alp = Global.GetAllAbilityPrefab();
        if (alp != null)
        {
            // Matches on the Ability's name field.
            ability = alp.abilityList.FirstOrDefault(c => { return c.name == name; });
        }

        return ability;
    }

    /// <summary>
    /// Uses the first tutorial row for the current level and, by TutorialName, reveals the related
    /// UI: seed land and the seed list button for MaterialCultivate; for Pingdiguo and
    /// RipeningAgent, grants PropQuantity of skill PropKeyID when both are positive and refreshes
    /// the ability buttons. Any other name does nothing.
    /// </summary>
    public void Tutorial_ShowUI()
    {
        if (LevelTutorials != null && LevelTutorials.Count > 0)
        {
            LevelTutorialInfo lti = LevelTutorials.FirstOrDefault(item => { return item.LevelID == Global.CurrentLevelId; });
            if (lti == null) return;

            if (lti.TutorialName == "MaterialCultivate")
            {
                buildm.Tutorial_ShowSeedLand();
                UINGUI ngui = uiNGUI.GetComponent<UINGUI>();
                ngui.uiHUD.buttonSeedList.rootObj.SetActive(true);
            }
            else if (lti.TutorialName == "Pingdiguo")
            {
                if (lti.PropKeyID > 0 && lti.PropQuantity > 0)
                {
                    Global.Player.SetPlayerData(PlayerDataType.Skill, lti.PropKeyID, lti.PropQuantity, true);
                }
                UINGUI ngui = uiNGUI.GetComponent<UINGUI>();
                ngui.uiAbilityButtons.UpdateAllAbilityButtons();
                // Only Pingdiguo also switches the ability button bar on.
                ngui.uiAbilityButtons.gameObject.SetActive(true);
            }
            else if (lti.TutorialName == "RipeningAgent")
            {
                if (lti.PropKeyID > 0 && lti.PropQuantity > 0)
                {
                    Global.Player.SetPlayerData(PlayerDataType.Skill, lti.PropKeyID, lti.PropQuantity, true);
                }
                UINGUI ngui = uiNGUI.GetComponent<UINGUI>();
                ngui.uiAbilityButtons.UpdateAllAbilityButtons();
            }
        }
    }
}
