using System.Collections.Generic;
using UnityEngine;

public class PlatformTD : MonoBehaviour {

	public List<TowerAvailability> towerAvaiList;
	[HideInInspector] public Transform thisT;

	public bool Land;					// a seed land: sown on, never built on
	public int LandId;
	public bool IsUnLock;				// set in the map for a free land; a bought one is saved as LandUnLock = 1
	public GameObject SeedLand;			// the land's look, hidden where the level shows its lands later
	public GameObject lockMark;			// shown on a land not bought yet

	void Awake() {
		thisT = transform;
		gameObject.layer = LayerManager.LayerPlatform();
		if (Land && !IsUnLock) IsUnLock = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.LandUnLock, LandId) == 1;
		if (Land && IsUnLock) LandUnLock();
	}

	// The tower stands on the build point, turned as the platform.
	public void Build(Vector3 pos, UnitTower tower) {
		tower.thisT.position = pos;
		tower.thisT.rotation = thisT.rotation;
	}

	public void LandUnLock() {
		if (lockMark != null) lockMark.SetActive(false);
	}
}
