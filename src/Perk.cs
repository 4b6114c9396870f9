using System.Collections.Generic;

[System.Serializable]
public class Perk {

	public string name;
	public string desp;
	public string iconName;
	public string iconUnavailableName;
	public string iconUnlockedName;

	public int[] costs;
	public List<int> prereq;
	public int waveMin;
	public int perkMin;

	public bool enableInlvl;
	public bool unlocked;

	public int IsAvailable() { throw new System.NotImplementedException("Abilities"); }
}
