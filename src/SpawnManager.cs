/*
 * Runs the waves of creeps in order and tracks when each wave is fully out and then cleared. Spawn
 * starts wave 1. Later waves start from Update's countdown in SkippableContinuous mode, or from
 * CheckWaveCleared in SkippableWaveCleared mode. Each sub-wave is its own coroutine with
 * pause-aware waits, and a wave counts as spawned once every sub-wave finishes. Creeps report
 * through OnUnitCleared, and a spawned wave with no remaining units is cleared once and pays its
 * resourceGain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour {

	public _SpawnMode spawnMode = _SpawnMode.SkippableContinuous;
	public PathTD defaultPath;
	public List<PathTD> allPath = new List<PathTD>();
	public Wave[] waves = new Wave[0];

	public static event Action<int> onWaveStartSpawnE;
	public static event Action<int> onWaveEndSpawnE;
	public static event Action<int> onWaveClearedE;
	public static event Action<int> onWaveClearedSkippedE;
	public static event Action<float> onContinousWaveSkippedE;
	public static event Action<bool> onClearForSpawningE;

	/// <summary>
	/// Set by Awake; every static member reads it, so the component must have woken first.
	/// </summary>
	private static SpawnManager spawnManager;

	private bool spawning;
	private int currentWaveID;			// waves started so far; wave ids are 1-based
	/// <summary>
	/// Below zero means no timed wave is pending.
	/// </summary>
	private float timeNextSpawn = -1;

	void Awake() { spawnManager = this; }

	// Starts the first wave; the next ones follow by themselves.
	public static void Spawn() { spawnManager._Spawn(); }

	void _Spawn() {
		// Spawning is never set back to false, so only the first accepted call starts waves.
		if (spawning || GameControl.gameState == _GameState.Ended || waves.Length == 0) return;
		if (GameControl.gameState == _GameState.Init) GameControl.gameState = _GameState.Started;
		spawning = true;
		SpawnWave();
	}

	void SpawnWave() {
		// currentWaveID is the 0-based index of the next wave and, after the increment, this
		// wave's 1-based id: the first call uses waves[0] as wave 1. Callers keep the index in
		// range.
		Wave wave = waves[currentWaveID];
		currentWaveID += 1;
		wave.waveID = currentWaveID;
		wave.InitUnitCountStats();
		// For example, sub-waves of 5 and 3 add 8.
		foreach (SubWave sw in wave.subWaves) wave.totalUnitCount += sw.count;
		// In continuous mode the next wave starts waveInterval seconds after this one begins; the
		// last wave gets -1, so no timer.
		timeNextSpawn = spawnMode == _SpawnMode.SkippableContinuous && currentWaveID < waves.Length ? wave.waveInterval : -1;
		if (onClearForSpawningE != null) onClearForSpawningE(false);
		if (onWaveStartSpawnE != null) onWaveStartSpawnE(currentWaveID);
		// Without sub-waves the wave is marked spawned at once, so it can still clear.
		if (wave.subWaves.Length == 0) SubWaveSpawned(wave);
		foreach (SubWave sw in wave.subWaves) StartCoroutine(SpawnSubWave(sw, wave));
	}

	IEnumerator SpawnSubWave(SubWave sw, Wave wave) {
		if (sw.delay > 0) yield return StartCoroutine(Wait(sw.delay));
		PathTD path = sw.path != null ? sw.path : Path();
		for (int i = 0; i < sw.count; i++) {
			if (i > 0) yield return StartCoroutine(Wait(sw.interval));
			// Ending mid-sub-wave leaves it unmarked, so its wave never counts as spawned.
			if (GameControl.gameState == _GameState.Ended) yield break;
			SpawnUnit(sw, path, wave.waveID);
		}
		sw.spawned = true;
		// Each sub-wave checks when it finishes; only the last one to finish marks the wave.
		SubWaveSpawned(wave);
	}

	// Once every sub-wave is out the wave has spawned; it may already be cleared.
	void SubWaveSpawned(Wave wave) {
		if (wave.spawned || Array.Exists(wave.subWaves, sw => !sw.spawned)) return;
		wave.spawned = true;
		if (onWaveEndSpawnE != null) onWaveEndSpawnE(wave.waveID);
		if (currentWaveID < waves.Length && onClearForSpawningE != null) onClearForSpawningE(true);
		// Every unit may already be gone, so clearing is checked here too.
		CheckWaveCleared(wave);
	}

	// Time that runs only while the game is not paused.
	IEnumerator Wait(float duration) {
		while (duration > 0) {
			// Yields before counting, so even a tiny wait takes a frame; paused frames do not
			// count.
			yield return null;
			if (!GameControl.IsPause()) duration -= Time.deltaTime;
		}
	}

	void SpawnUnit(SubWave sw, PathTD path, int waveID) {
		List<PathSection> sections = path.GetPath();
		// Units appear on section 0 and InitCreep sends them towards section 1.
		GameObject obj = (GameObject)Instantiate(sw.unit, sections[0].pos, Quaternion.identity);
		UnitCreep creep = obj.GetComponent<UnitCreep>();
		if (sw.overrideHP > 0) creep.HPAttribute.fullHP = creep.HPAttribute.HP = sw.overrideHP;
		if (sw.overrideMoveSpd > 0) creep.moveSpeed = sw.overrideMoveSpd;
		if (sw.overrideLifeCost >= 0) creep.lifeCost = sw.overrideLifeCost;
		if (sw.overrideScoreCost >= 0) creep.scoreValue = sw.overrideScoreCost;
		if (sw.Energy != -1) creep.value = new int[] { sw.Energy };
		// float.Parse reads the text in the current culture and throws on non-numeric text.
		if (!string.IsNullOrEmpty(sw.overrideScale)) obj.transform.localScale = Vector3.one * float.Parse(sw.overrideScale);
		if (sw.IsBossWave) creep.isBoss = true;
		// The HP may have been overridden, so the overlay is refreshed.
		creep.HPAttribute.UpdateOverlay();
		creep.InitCreep(path, 1, waveID);
	}

	void Update() {
		if (timeNextSpawn < 0 || GameControl.IsPause() || GameControl.gameState == _GameState.Ended) return;
		timeNextSpawn -= Time.deltaTime;
		// SpawnWave resets the timer, to waveInterval or to -1.
		if (timeNextSpawn <= 0) SpawnWave();
	}

	/// <summary>
	/// A creep of wave waveID has died or left its path, with count units (itself and those it would spawn).
	/// </summary>
	public static void OnUnitCleared(int waveID, int count, bool reachedEnd) {
		// Wave ids are 1-based, so wave 1 is waves[0].
		Wave wave = spawnManager.waves[waveID - 1];
		wave.clearedUnitCount += count;
		if (reachedEnd) wave.cleanWave = false;
		spawnManager.CheckWaveCleared(wave);
	}

	void CheckWaveCleared(Wave wave) {
		if (!wave.spawned || wave.cleared || wave.GetRemainingUnit() > 0) return;
		wave.cleared = true;
		GameControl.GainResource(wave.resourceGain);
		if (onWaveClearedE != null) onWaveClearedE(wave.waveID);
		// Otherwise, once every wave has started, the game ends only when all are cleared, since
		// earlier waves can clear after later ones.
		if (currentWaveID < waves.Length) {
			if (spawnMode == _SpawnMode.SkippableWaveCleared) SpawnWave();
		}
		else if (Array.TrueForAll(waves, w => w.cleared)) GameControl.AllWavesCleared();
	}

	public static _SpawnMode GetSpawnMode() { return spawnManager.spawnMode; }
	public static List<PathTD> AllPath() { return spawnManager.allPath; }

	// The path of a creep given none: defaultPath, else the first path.
	public static PathTD Path() {
		// This is null when defaultPath is unset and allPath is empty.
		if (spawnManager.defaultPath != null || spawnManager.allPath.Count == 0) return spawnManager.defaultPath;
		return spawnManager.allPath[0];
	}

	public static Wave[] GetAllWaves() { return spawnManager.waves; }

	public static Wave GetNextWave() {
		return spawnManager.currentWaveID < spawnManager.waves.Length ? spawnManager.waves[spawnManager.currentWaveID] : null;
	}

	public static int GetCurrentWaveID() { return spawnManager.currentWaveID; }
	public static int GetTotalWaveCount() { return spawnManager.waves.Length; }
	public static float GetTimeNextSpawn() { return spawnManager.timeNextSpawn; }

	public static int GetScoreOnWave(int waveID) { return spawnManager.waves[waveID - 1].scoreGain; }

	public static bool IsBossWave(int waveID) {
		Wave wave = spawnManager.waves[waveID - 1];
		return wave.bossWave || Array.Exists(wave.subWaves, sw => sw.IsBossWave);
	}

	public static bool IsCleanWave(int waveID) { return spawnManager.waves[waveID - 1].cleanWave; }

	// One for the unit and, recursively, for each it spawns when destroyed.
	public static int GetUnitCountForSpawnUnitRecursively(GameObject unit) {
		UnitCreep creep = unit.GetComponent<UnitCreep>();
		if (creep.spawnUponDestroyed == null) return 1;
		// For example, a creep spawning 2 creeps that each spawn 3 counts as 1 + 2 × (1 + 3) = 9.
		return 1 + creep.spawnNumber * GetUnitCountForSpawnUnitRecursively(creep.spawnUponDestroyed);
	}
}
