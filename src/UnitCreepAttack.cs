using UnityEngine;

// A creep that, while it walks its path, throws its lock at the nearest tower within attackRange every attackInterval
// seconds: a pepper (the pepper prefab, a PepperSkill put on the tower) or a spicy lock of its fire for spicyDuration.
public class UnitCreepAttack : UnitCreep {

	public LockType lockType;
	public float attackRange = 1.5f;
	public float attackInterval = 3f;
	public GameObject pepper;
	public float spicyDuration = 3f;

	private float cooldown;

	public override void Update() {
		base.Update();
		if (dead || GetPathTD() == null || GameControl.IsPause()) return;
		cooldown -= Time.deltaTime;
		if (cooldown > 0) return;
		UnitTower tower = NearestTower();
		if (tower == null) return;
		cooldown = attackInterval;
		if (lockType == LockType.Spicy) {
			tower.LockReady(LockType.Spicy, spicyDuration);
		}
		// The pepper demotes whatever it finds, so it is not thrown at a tower the lid covers.
		else if (!tower.IsArmored(LockType.Pepper)) {
			GameObject obj = (GameObject)Instantiate(pepper, tower.thisT.position, Quaternion.identity);
			obj.transform.parent = tower.thisT;
			obj.GetComponent<PepperSkill>().tower = tower;
		}
	}

	UnitTower NearestTower() {
		UnitTower nearest = null;
		float nearestDist = attackRange;
		foreach (UnitTower tower in GameControl.GetAllTower()) {
			float dist = Vector3.Distance(thisT.position, tower.thisT.position);
			if (dist <= nearestDist) {
				nearest = tower;
				nearestDist = dist;
			}
		}
		return nearest;
	}
}
