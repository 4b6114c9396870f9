using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildManager : MonoBehaviour {

	public static BuildManager buildManager;

	public List<UnitTower> towers;
	public List<TowerAvailability> towerAvaiList;
	public Transform[] platforms;
	public List<PlatformTD> buildPlatforms;
	public RouteNode node;
	public bool IsOnePlant;

	public static UnitTower[] GetTowerList() { throw new NotImplementedException("Towers"); }
	public static int GetTowerCount() { throw new NotImplementedException("Towers"); }
	public static void SetTowerCount() { throw new NotImplementedException("Towers"); }
	public static float GetGridSize() { throw new NotImplementedException("Towers"); }
	public static Vector3 GetTilePos(Transform platformT, Vector3 pos) { throw new NotImplementedException("Towers"); }

	public static _TileStatus CheckBuildPoint(Vector3 pointer) { throw new NotImplementedException("Towers"); }
	public static void ClearBuildPoint() { throw new NotImplementedException("Towers"); }
	public static BuildableInfo GetBuildInfo() { throw new NotImplementedException("Towers"); }
	public static void SetBuildInfo(BuildableInfo info) { throw new NotImplementedException("Towers"); }
	public static void ClearIndicator() { throw new NotImplementedException("Towers"); }

	public static void InitiateSampleTowers() { throw new NotImplementedException("Towers"); }
	public static void ClearSampleTower() { throw new NotImplementedException("Towers"); }
	public static string BuildTowerDragNDrop(UnitTower tower) { throw new NotImplementedException("Towers"); }
	public static string BuildTowerPointNBuild(UnitTower tower) { throw new NotImplementedException("Towers"); }

	public void ShowPrompt() { throw new NotImplementedException("Towers"); }
	public void ShowForbidPrompt(Vector3 pos) { throw new NotImplementedException("Towers"); }
	public void Tutorial_ShowSeedLand() { throw new NotImplementedException("Towers"); }
}
