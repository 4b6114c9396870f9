[System.Serializable]
public class Critical {

	public Critical Clone() { throw new System.NotImplementedException("Towers"); }
}
