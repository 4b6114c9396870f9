/*
 * Keeps the battle's shared state in statics that the single instance's Awake resets: game state,
 * pause and input flags, life, and the selected tower and creep. Life drops through PlayerLost and
 * rises through GainLife up to the starting life. Either reaching zero or AllWavesCleared ends the
 * game once, through GameOver, which raises onGameOverE with the outcome. Resources live in
 * ResourceManager's list and are added or checked index by index, and units are picked by raycasts
 * from a screen point. Most remaining static methods only raise events for listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameControl : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the static life and resource calls read through it, so they need a woken
	/// instance.
	/// </summary>
	public static GameControl gameControl;

	/// <summary>
	/// Once Ended, PlayerLost and AllWavesCleared do nothing.
	/// </summary>
	public static _GameState gameState;
	public static string nextScene;
	/// <summary>
	/// Set by Select on a hit; ClearSelection resets it to null.
	/// </summary>
	public static UnitTower selectedTower;

	public int playerLife = 10;					// the life the level starts with, which is also the cap

	public bool IsTutorial;
	public DisableOperation disableOperation;
	/// <summary>
	/// Keyed by material id; AddSeedList makes each list on first use.
	/// </summary>
	public Dictionary<int, List<Seed>> PlayerGetSeeds = new Dictionary<int, List<Seed>>();

	public static event Action<bool> onGameOverE;
	public static event Action onLifeE;
	public static event Action onResourceE;
	public static event Action OnLifeDefense;
	public static event Action TowerCompleteHandler;
	public static event Action<bool> onShowTowerButtonE;
	public static event Action<bool> onTowerInfoE;
	public static event Action onTowerSellE;
	public static event Action onTowerUpgradeE;
	public static event Action<bool> onSeedPanelE;
	public static event Action onSeedCompleteE;
	public static event Action<bool> onSeedInfoE;
	public static event Action<UnitSeed> onSeedMaintainE;
	public static event Action<UnitSeed> onSeedMaintainCompleteE;
	public static event Action<UnitSeed> onSeedMatureE;

	/// <summary>
	/// Copied from playerLife in Awake before any loss, so GainLife cannot rise above the starting
	/// life.
	/// </summary>
	private int playerLifeCap;
	// A flag, not Time.timeScale: paused scripts (countdown, ability effects) still run on game time and check IsPause.
	private static bool isPause;
	/// <summary>
	/// While true, PlayerLost blocks every loss and only raises OnLifeDefense.
	/// </summary>
	private static bool lifeDefense;
	private static bool receivingInput;
	/// <summary>
	/// The creep and its mark, kept together by Update; ClearIndicator clears both.
	/// </summary>
	private static Unit selectedCreep;
	private static GameObject selectCreepEffect;

	/// <summary>
	/// Static fields outlive a scene, so each one is reset here when a battle scene loads.
	/// </summary>
	void Awake() {
		gameControl = this;
		gameState = _GameState.Init;
		playerLifeCap = playerLife;
		isPause = lifeDefense = false;
		receivingInput = true;
		selectedTower = null;
		selectedCreep = null;
		selectCreepEffect = null;
	}

	// The seed is recorded under its material id.
	public void AddSeedList(UnitSeed seed) {
		// Two seeds with material id 3 end up in one list under key 3.
		int id = seed.seed.Material.MaterialId;
		if (!PlayerGetSeeds.ContainsKey(id)) PlayerGetSeeds[id] = new List<Seed>();
		PlayerGetSeeds[id].Add(seed.seed);
	}

	public static bool IsPause() { return isPause; }
	public static void GameParuse() { isPause = true; }
	public static void GameResume() { isPause = false; }

	public static void DisableReceivingInput() { receivingInput = false; }
	public static void EnableReceivingInput() { receivingInput = true; }
	public static bool GetReceivingInput() { return receivingInput; }

	public static int GetPlayerLife() { return gameControl.playerLife; }
	public static int GetPlayerLifeCap() { return gameControl.playerLifeCap; }
	public static void SetPlayerLifeDefense(bool on) { lifeDefense = on; }

	// Life given back (by perks), up to the cap.
	public static void GainLife(int val) {
		// Cap 10, life 8, val 5 gives min(10, 13) = 10.
		gameControl.playerLife = Mathf.Min(gameControl.playerLifeCap, gameControl.playerLife + val);
		if (onLifeE != null) onLifeE();
	}

	/// <summary>
	/// A creep got through. While the life defense is up the loss is blocked and OnLifeDefense raised;
	/// at 0 life the game is lost.
	/// </summary>
	public static void PlayerLost(int val) {
		// After the game has ended, further leaks change nothing and raise no events.
		if (gameState == _GameState.Ended) return;
		if (lifeDefense) {
			if (OnLifeDefense != null) OnLifeDefense();
			return;
		}
		// Life 2, val 3 gives max(0, -1) = 0; onLifeE fires before GameOver(false), so listeners
		// see the zero first.
		gameControl.playerLife = Mathf.Max(0, gameControl.playerLife - val);
		if (onLifeE != null) onLifeE();
		if (gameControl.playerLife == 0) GameOver(false);
	}

	// From SpawnManager when the last wave is cleared.
	public static void AllWavesCleared() {
		// A win needs life left; a game already ended is ignored.
		if (gameState != _GameState.Ended && gameControl.playerLife > 0) GameOver(true);
	}

	static void GameOver(bool win) {
		// The state is set before the event, so handlers that call back see Ended.
		gameState = _GameState.Ended;
		if (onGameOverE != null) onGameOverE(win);
	}

	public static Resource[] GetResourceList() { return ResourceManager.GetResourceList(); }
	/// <summary>
	/// Only the first resource; an empty list throws.
	/// </summary>
	public static int GetResourceVal() { return GetResourceList()[0].value; }
	public static void GainResource(int val) { GainResource(new int[] { val }); }

	// Negative values spend.
	public static void GainResource(int[] val) {
		Resource[] list = GetResourceList();
		// Pairs by index and stops at the shorter array; val {5, -2} on one resource adds 5 and
		// drops -2.
		for (int i = 0; i < val.Length && i < list.Length; i++) list[i].value += val[i];
		if (onResourceE != null) onResourceE();
	}

	public static bool HaveSufficientResource(int cost) { return HaveSufficientResource(new int[] { cost }); }

	public static bool HaveSufficientResource(int[] cost) {
		Resource[] list = GetResourceList();
		// Cost entries past the resource list are ignored, and an empty cost always passes.
		for (int i = 0; i < cost.Length && i < list.Length; i++) if (list[i].value < cost[i]) return false;
		return true;
	}

	public static List<UnitCreep> GetAllCreep() { return Live<UnitCreep>(); }
	public static List<UnitTower> GetAllTower() { return Live<UnitTower>(); }
	public static List<UnitSeed> GetAllSeed() { return Live<UnitSeed>(); }

	static List<T> Live<T>() where T : Unit {
		// Scans the scene on each call and returns a new list, with units flagged dead removed.
		List<T> list = new List<T>(FindObjectsOfType<T>());
		list.RemoveAll(u => u.dead);
		return list;
	}

	public static UnitTower Select(Vector3 pointer) {
		UnitTower tower = Pick<UnitTower>(pointer, 1 << LayerManager.LayerTower());
		// A miss keeps the previous selection and returns null.
		if (tower != null) selectedTower = tower;
		return tower;
	}

	// A unit on a creep layer; the effect follows it until ClearIndicator or its death.
	public static Unit SelectCreep(Vector3 pointer, GameObject selectEffect) {
		// Any Unit on the hit object counts, whatever its type.
		Unit unit = Pick<Unit>(pointer, 1 << LayerManager.LayerCreep() | 1 << LayerManager.LayerCreepF());
		if (unit == null) return null;
		// The old mark is hidden first, so only one creep is marked at a time.
		ClearIndicator();
		selectedCreep = unit;
		selectCreepEffect = selectEffect;
		if (selectEffect != null) {
			selectEffect.transform.position = unit.thisT.position;
			selectEffect.SetActive(true);
		}
		return unit;
	}

	void Update() {
		if (selectCreepEffect == null) return;
		// A destroyed or dead creep drops the mark; otherwise the mark moves with it each frame.
		if (selectedCreep == null || selectedCreep.dead) ClearIndicator();
		else selectCreepEffect.transform.position = selectedCreep.thisT.position;
	}

	public static Unit GetSelectedCreep() { return selectedCreep; }

	public static UnitSeed SelectSeed(Vector3 pointer) { return Pick<UnitSeed>(pointer, 1 << LayerManager.LayerSeed()); }
	/// <summary>
	/// Mask ~0 hits every layer, so the nearest collider decides; null when its object has no
	/// AbilityBase.
	/// </summary>
	public static AbilityBase SelectAbility(Vector3 pointer) { return Pick<AbilityBase>(pointer, ~0); }

	static T Pick<T>(Vector3 pointer, int mask) where T : Component {
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(pointer), out hit, Mathf.Infinity, mask)) return default(T);
		// Only the hit object itself is searched, not its parents or children.
		return hit.collider.gameObject.GetComponent<T>();
	}

	public static void ClearSelection() { selectedTower = null; }

	public static void ClearSelcectCreep(TeleporterInfo teleporter) {
		// Clears only when that very object is the selected creep.
		if (selectedCreep == teleporter) ClearIndicator();
	}

	// Takes the select mark off the selected creep.
	public static void ClearIndicator() {
		if (selectCreepEffect != null) selectCreepEffect.SetActive(false);
		selectCreepEffect = null;
		selectedCreep = null;
	}

	public static void LoadHome() { Load("Main"); }
	public static void LoadMainMenu() { Load("LevelSelection"); }
	public static void LoadNextScene() { Load(nextScene); }

	// Through the loading scene, as the menus do.
	static void Load(string name) {
		Global.loadLevelName = name;
		// Both names go into Global statics, which survive the scene load.
		Global.currentLevelName = Application.loadedLevelName;
		Application.LoadLevel("loading");
	}

	/// <summary>
	/// Each raiser below does nothing with no handler attached; the bool ones pass true to show and
	/// false to hide.
	/// </summary>
	public static void OnShowTowerButton() { if (onShowTowerButtonE != null) onShowTowerButtonE(true); }
	public static void OnHideTowerButton() { if (onShowTowerButtonE != null) onShowTowerButtonE(false); }
	public static void OnTowerComplete() { if (TowerCompleteHandler != null) TowerCompleteHandler(); }
	public static void OnShowTowerInfo() { if (onTowerInfoE != null) onTowerInfoE(true); }
	public static void OnHideTowerInfo() { if (onTowerInfoE != null) onTowerInfoE(false); }
	public static void OnTowerSell() { if (onTowerSellE != null) onTowerSellE(); }
	public static void OnTowerUpgrade() { if (onTowerUpgradeE != null) onTowerUpgradeE(); }
	public static void OnShowSeedPanel() { if (onSeedPanelE != null) onSeedPanelE(true); }
	public static void OnHideSeedPanel() { if (onSeedPanelE != null) onSeedPanelE(false); }
	public static void OnSeedComplete() { if (onSeedCompleteE != null) onSeedCompleteE(); }
	public static void OnShowSeedInfo() { if (onSeedInfoE != null) onSeedInfoE(true); }
	public static void OnHideSeedInfo() { if (onSeedInfoE != null) onSeedInfoE(false); }
	public static void OnSeedMaintain(UnitSeed seed) { if (onSeedMaintainE != null) onSeedMaintainE(seed); }
	public static void OnSeedMaintainComplete(UnitSeed seed) { if (onSeedMaintainCompleteE != null) onSeedMaintainCompleteE(seed); }
	public static void OnSeedMature(UnitSeed seed) { if (onSeedMatureE != null) onSeedMatureE(seed); }
}
