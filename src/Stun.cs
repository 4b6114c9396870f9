/// <summary>
/// Stun settings; a tower rolls chance per hit, then stuns for duration.
/// </summary>
[System.Serializable]
public class Stun {

	public float duration;
	public float chance;			// 0..1, per hit

	public Stun Clone() { return new Stun() { duration = duration, chance = chance }; }
}
