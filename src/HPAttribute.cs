[System.Serializable]
public class HPAttribute {

	public float HP;
	public float fullHP;
	public float fullHPDefault;

	public void UpdateOverlay() { throw new System.NotImplementedException("Battle"); }
}
