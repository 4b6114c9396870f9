using System.Collections.Generic;

[System.Serializable]
public class Perk {

	public string name;
	public string desp;
	public string iconName;
	public string iconUnavailableName;
	public string iconUnlockedName;

	public int[] costs;
	public List<int> prereq = new List<int>();	// indexes in PerkManager.GetAllPerks()
	public int waveMin;
	public int perkMin;

	public bool enableInlvl;
	public bool unlocked;

	// What an unlocked perk gives: life and resource each second, life per cleared wave.
	public int lifeRegen;
	public int resourceRegen;
	public int lifeBonusWaveCleared;

	// 0: can be unlocked; 1: a prerequisite is locked; 2: before wave waveMin; 3: fewer than perkMin perk points; 4: too little resource.
	public int IsAvailable() {
		foreach (int pre in prereq) {
			if (!PerkManager.GetAllPerks()[pre].unlocked) return 1;
		}
		if (SpawnManager.GetCurrentWaveID() < waveMin) return 2;
		if (PerkManager.perkPoint < perkMin) return 3;
		if (!GameControl.HaveSufficientResource(costs)) return 4;
		return 0;
	}
}
