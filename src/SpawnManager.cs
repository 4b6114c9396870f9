using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour {

	public List<PathTD> allPath;
	public Wave[] waves;

	public static event Action<int> onWaveStartSpawnE;
	public static event Action<int> onWaveEndSpawnE;
	public static event Action<int> onWaveClearedE;
	public static event Action<int> onWaveClearedSkippedE;
	public static event Action<float> onContinousWaveSkippedE;
	public static event Action<bool> onClearForSpawningE;

	public static void Spawn() { throw new NotImplementedException("Battle"); }
	public static _SpawnMode GetSpawnMode() { throw new NotImplementedException("Battle"); }
	public static List<PathTD> AllPath() { throw new NotImplementedException("Battle"); }
	public static PathTD Path() { throw new NotImplementedException("Battle"); }
	public static Wave[] GetAllWaves() { throw new NotImplementedException("Battle"); }
	public static Wave GetNextWave() { throw new NotImplementedException("Battle"); }
	public static int GetCurrentWaveID() { throw new NotImplementedException("Battle"); }
	public static int GetTotalWaveCount() { throw new NotImplementedException("Battle"); }
	public static float GetTimeNextSpawn() { throw new NotImplementedException("Battle"); }
	public static int GetScoreOnWave(int waveID) { throw new NotImplementedException("Battle"); }
	public static bool IsBossWave(int waveID) { throw new NotImplementedException("Battle"); }
	public static bool IsCleanWave(int waveID) { throw new NotImplementedException("Battle"); }
	public static int GetUnitCountForSpawnUnitRecursively(GameObject unit) { throw new NotImplementedException("Battle"); }
}
