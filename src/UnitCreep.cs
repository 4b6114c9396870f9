using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitCreep : Unit {

	public float moveSpeed;
	public bool isBoss;
	public AreaDirection areaDirection;

	public GameObject spawnUponDestroyed;
	public int spawnNumber;

	public int lifeCost = 1;					// lives lost when it reaches the end of its path
	public int scoreValue = 1;					// score for the kill (lost again at the end of the path)
	public int[] value = new int[1];			// resources given on death
	public bool invincible;						// takes no damage until ExitInvincibleState

	public static event Action<int> onPlayerScoreE;
	public static event Action<GainResourcePos> onGainResourceE;

	[NonSerialized] private PathTD path;
	[NonSerialized] private int waypointID;		// the path section it walks to
	[NonSerialized] private int waveID;
	[NonSerialized] private float distanceMoved;
	[NonSerialized] private float stunDuration;
	[NonSerialized] private GameObject buffEffect;

	public override void Awake() {
		base.Awake();
		thisObj.layer = LayerManager.LayerCreep();
	}

	/// <summary>
	/// Called by SpawnManager: the creep walks path from section waypoint (standing on the one before) for wave waveID.
	/// </summary>
	public void InitCreep(PathTD path, int waypoint, int waveID) {
		this.path = path;
		waypointID = waypoint;
		this.waveID = waveID;
	}

	public override void Update() {
		if (dead || path == null || GameControl.IsPause()) return;
		if (stunDuration > 0) {
			stunDuration -= Time.deltaTime;
			if (stunDuration <= 0 && buffEffect != null) Destroy(buffEffect);
			return;
		}
		List<PathSection> sections = path.GetPath();
		float step = moveSpeed * Time.deltaTime;
		while (waypointID < sections.Count) {
			Vector3 target = sections[waypointID].pos;
			float dist = Vector3.Distance(thisT.position, target);
			if (dist > step) {
				thisT.position += (target - thisT.position).normalized * step;
				distanceMoved += step;
				return;
			}
			thisT.position = target;
			distanceMoved += dist;
			step -= dist;
			waypointID += 1;
		}
		ReachDestination();
	}

	// The end of the path: lives are lost, the kill score is taken back and the creep (with all it would spawn) leaves its wave.
	void ReachDestination() {
		dead = true;
		GameControl.PlayerLost(lifeCost);
		if (onPlayerScoreE != null) onPlayerScoreE(-scoreValue);
		SpawnManager.OnUnitCleared(waveID, SpawnManager.GetUnitCountForSpawnUnitRecursively(thisObj), true);
		Destroy(thisObj);
	}

	protected override void Dead() {
		GameControl.GainResource(value);
		if (onGainResourceE != null) onGainResourceE(new GainResourcePos() { pos = thisT.position, value = value });
		if (onPlayerScoreE != null) onPlayerScoreE(scoreValue);
		if (spawnUponDestroyed != null) {
			for (int i = 0; i < spawnNumber; i++) {
				GameObject obj = (GameObject)Instantiate(spawnUponDestroyed, thisT.position, thisT.rotation);
				obj.GetComponent<UnitCreep>().InitCreep(path, waypointID, waveID);
			}
		}
		SpawnManager.OnUnitCleared(waveID, 1, false);
		Destroy(thisObj);
	}

	public int GetUnitID() { return GetInstanceID(); }
	public float GetDistanceMoved() { return distanceMoved; }

	public override void ApplyDamage(float dmg) {
		if (!invincible) base.ApplyDamage(dmg);
	}

	// The damage type does not change the damage.
	public void ApplyDamage(float dmg, int type) { ApplyDamage(dmg); }

	public void ApplyStun(float duration) {
		if (duration > stunDuration) stunDuration = duration;
	}

	// The effect is shown on the creep until its stun ends.
	public void ApplyBuff(GameObject effect) {
		if (effect == null) return;
		if (buffEffect != null) Destroy(buffEffect);
		buffEffect = (GameObject)Instantiate(effect, thisT.position, Quaternion.identity);
		buffEffect.transform.parent = thisT;
	}

	public void ExitInvincibleState() { invincible = false; }

	// Walks distance back along the path, no further than its start.
	public void Retreat(float distance) {
		List<PathSection> sections = path.GetPath();
		while (distance > 0 && waypointID > 0) {
			Vector3 target = sections[waypointID - 1].pos;
			float dist = Vector3.Distance(thisT.position, target);
			if (dist > distance) {
				thisT.position += (target - thisT.position).normalized * distance;
				distanceMoved -= distance;
				return;
			}
			thisT.position = target;
			distanceMoved -= dist;
			distance -= dist;
			if (waypointID == 1) return;
			waypointID -= 1;
		}
	}

	public PathTD GetPathTD() { return path; }
	public void TeleporterSetPathTD(PathTD path) { this.path = path; }

	// The teleporter has put the creep on section index; it walks on to the next one.
	public void TeleporterSetSubPath(int index, PathSection section) { waypointID = index + 1; }
}
