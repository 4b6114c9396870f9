/// <summary>
/// Damage-over-time settings; Clone makes a new object with the same values.
/// </summary>
[System.Serializable]
public class Dot {

	public float damage;			// each interval
	public float interval = 1;
	public float duration;

	public Dot Clone() { return new Dot() { damage = damage, interval = interval, duration = duration }; }
}
