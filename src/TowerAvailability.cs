/// <summary>
/// A serializable record pairing a tower ID with its per-level enabled flag.
/// </summary>
[System.Serializable]
public class TowerAvailability {

	public int ID;
	public bool enabledInLvl;
}
