[System.Serializable]
public class Stun {

	public Stun Clone() { throw new System.NotImplementedException("Towers"); }
}
