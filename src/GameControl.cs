using System;
using System.Collections.Generic;
using UnityEngine;

public class GameControl : MonoBehaviour {

	public static GameControl gameControl;

	public static _GameState gameState;
	public static string nextScene;
	public static UnitTower selectedTower;

	public bool IsTutorial;
	public DisableOperation disableOperation;
	public Dictionary<int, List<Seed>> PlayerGetSeeds;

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

	public void AddSeedList(UnitSeed seed) { throw new NotImplementedException("Battle"); }

	public static bool IsPause() { throw new NotImplementedException("Battle"); }
	public static void GameParuse() { throw new NotImplementedException("Battle"); }
	public static void GameResume() { throw new NotImplementedException("Battle"); }

	public static void DisableReceivingInput() { throw new NotImplementedException("Battle"); }
	public static void EnableReceivingInput() { throw new NotImplementedException("Battle"); }
	public static bool GetReceivingInput() { throw new NotImplementedException("Battle"); }

	public static int GetPlayerLife() { throw new NotImplementedException("Battle"); }
	public static int GetPlayerLifeCap() { throw new NotImplementedException("Battle"); }
	public static void SetPlayerLifeDefense(bool flag) { throw new NotImplementedException("Battle"); }

	public static Resource[] GetResourceList() { throw new NotImplementedException("Battle"); }
	public static int GetResourceVal() { throw new NotImplementedException("Battle"); }
	public static void GainResource(int val) { throw new NotImplementedException("Battle"); }
	public static void GainResource(int[] val) { throw new NotImplementedException("Battle"); }
	public static bool HaveSufficientResource(int cost) { throw new NotImplementedException("Battle"); }
	public static bool HaveSufficientResource(int[] cost) { throw new NotImplementedException("Battle"); }

	public static List<UnitCreep> GetAllCreep() { throw new NotImplementedException("Battle"); }
	public static List<UnitTower> GetAllTower() { throw new NotImplementedException("Battle"); }
	public static List<UnitSeed> GetAllSeed() { throw new NotImplementedException("Battle"); }

	public static UnitTower Select(Vector3 pointer) { throw new NotImplementedException("Battle"); }
	public static Unit SelectCreep(Vector3 pointer, GameObject selectEffect) { throw new NotImplementedException("Battle"); }
	public static UnitSeed SelectSeed(Vector3 pointer) { throw new NotImplementedException("Battle"); }
	public static AbilityBase SelectAbility(Vector3 pointer) { throw new NotImplementedException("Battle"); }
	public static void ClearSelection() { throw new NotImplementedException("Battle"); }
	public static void ClearSelcectCreep(TeleporterInfo teleporter) { throw new NotImplementedException("Battle"); }
	public static void ClearIndicator() { throw new NotImplementedException("Battle"); }

	public static void LoadHome() { throw new NotImplementedException("Battle"); }
	public static void LoadMainMenu() { throw new NotImplementedException("Battle"); }
	public static void LoadNextScene() { throw new NotImplementedException("Battle"); }

	public static void OnShowTowerButton() { throw new NotImplementedException("Battle"); }
	public static void OnHideTowerButton() { throw new NotImplementedException("Battle"); }
	public static void OnTowerComplete() { throw new NotImplementedException("Battle"); }
	public static void OnShowTowerInfo() { throw new NotImplementedException("Battle"); }
	public static void OnHideTowerInfo() { throw new NotImplementedException("Battle"); }
	public static void OnShowSeedPanel() { throw new NotImplementedException("Battle"); }
	public static void OnHideSeedPanel() { throw new NotImplementedException("Battle"); }
	public static void OnSeedComplete() { throw new NotImplementedException("Battle"); }
	public static void OnShowSeedInfo() { throw new NotImplementedException("Battle"); }
	public static void OnHideSeedInfo() { throw new NotImplementedException("Battle"); }
	public static void OnSeedMaintain(UnitSeed seed) { throw new NotImplementedException("Battle"); }
	public static void OnSeedMaintainComplete(UnitSeed seed) { throw new NotImplementedException("Battle"); }
	public static void OnSeedMature(UnitSeed seed) { throw new NotImplementedException("Battle"); }
}
