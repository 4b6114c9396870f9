[System.Serializable]
public class Dot {

	public Dot Clone() { throw new System.NotImplementedException("Towers"); }
}
