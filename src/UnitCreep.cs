using System;
using UnityEngine;

public class UnitCreep : Unit {

	public float moveSpeed;
	public bool isBoss;
	public AreaDirection areaDirection;

	public GameObject spawnUponDestroyed;
	public int spawnNumber;

	public static event Action<int> onPlayerScoreE;
	public static event Action<GainResourcePos> onGainResourceE;

	public int GetUnitID() { throw new NotImplementedException("Battle"); }
	public float GetDistanceMoved() { throw new NotImplementedException("Battle"); }

	public void ApplyDamage(float dmg) { throw new NotImplementedException("Battle"); }
	public void ApplyDamage(float dmg, int type) { throw new NotImplementedException("Battle"); }
	public void ApplyStun(float duration) { throw new NotImplementedException("Battle"); }
	public void ApplyBuff(GameObject effect) { throw new NotImplementedException("Battle"); }
	public void ExitInvincibleState() { throw new NotImplementedException("Battle"); }
	public void Retreat(float distance) { throw new NotImplementedException("Battle"); }

	public PathTD GetPathTD() { throw new NotImplementedException("Battle"); }
	public void TeleporterSetPathTD(PathTD path) { throw new NotImplementedException("Battle"); }
	public void TeleporterSetSubPath(int index, PathSection section) { throw new NotImplementedException("Battle"); }
}
