using System.Collections.Generic;
using UnityEngine;

public class PlatformTD : MonoBehaviour {

	public List<TowerAvailability> towerAvaiList;
	public Transform thisT;

	public bool Land;
	public int LandId;
	public bool IsUnLock;
	public GameObject SeedLand;

	public void Build(Vector3 pos, UnitTower tower) { throw new System.NotImplementedException("Towers"); }
	public void LandUnLock() { throw new System.NotImplementedException("Towers"); }
}
