[System.Serializable]
public class InstantKill {

	public float chance;			// 0..1, per hit on a creep

	public InstantKill Clone() { return new InstantKill() { chance = chance }; }
}
