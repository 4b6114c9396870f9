using System;
using UnityEngine;

public class UnitTower : Unit {

	public int prefabID;
	public LayerMask maskTarget;

	public TowerStat baseStat;
	public TowerStat[] upgradeStat;

	public static event Action<string> onDragNDropE;

	public void InitTower(int towerID) { throw new NotImplementedException("Towers"); }
	public int GetTowerID() { throw new NotImplementedException("Towers"); }
	public int GetLevel() { throw new NotImplementedException("Towers"); }
	public bool IsLevelCapped() { throw new NotImplementedException("Towers"); }

	public int[] GetCost() { throw new NotImplementedException("Towers"); }
	public int[] GetTowerSellValue() { throw new NotImplementedException("Towers"); }
	public float GetDamage() { throw new NotImplementedException("Towers"); }
	public float GetDamage2() { throw new NotImplementedException("Towers"); }
	public float GetCooldown() { throw new NotImplementedException("Towers"); }
	public float GetCooldown2() { throw new NotImplementedException("Towers"); }
	public float GetRange() { throw new NotImplementedException("Towers"); }

	public string Upgrade() { throw new NotImplementedException("Towers"); }
	public void UpdateLevelDefaultTurret() { throw new NotImplementedException("Towers"); }
	public void Sell() { throw new NotImplementedException("Towers"); }

	public void Acceleration(GameObject effect) { throw new NotImplementedException("Towers"); }
	public void Demotion() { throw new NotImplementedException("Towers"); }
	public void LockArmor(LockType type, float duration) { throw new NotImplementedException("Towers"); }
	public void LockReady(LockType type, float duration) { throw new NotImplementedException("Towers"); }
}
