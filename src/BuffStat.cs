[System.Serializable]
public class BuffStat {

	public BuffStat Clone() { throw new System.NotImplementedException("Towers"); }
}
