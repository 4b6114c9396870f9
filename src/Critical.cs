/// <summary>
/// Critical-hit settings; Clone makes a new object with both values.
/// </summary>
[System.Serializable]
public class Critical {

	public float chance;			// 0..1, per hit
	public float dmgMultiplier = 2;

	public Critical Clone() { return new Critical() { chance = chance, dmgMultiplier = dmgMultiplier }; }
}
