[System.Serializable]
public class InstantKill {

	public InstantKill Clone() { throw new System.NotImplementedException("Towers"); }
}
