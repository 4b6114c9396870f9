/// <summary>
/// Plain data: a creep, its dotTick count and a start time.
/// </summary>
public class HurtInfo {

	public UnitCreep creep;
	public int dotTick;
	public float startTime;
}
