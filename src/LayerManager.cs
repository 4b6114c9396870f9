public static class LayerManager {

	public static int LayerCreep() { throw new System.NotImplementedException("Battle"); }
	public static int LayerCreepF() { throw new System.NotImplementedException("Battle"); }
	public static int LayerTower() { throw new System.NotImplementedException("Battle"); }
	public static int LayerPlatform() { throw new System.NotImplementedException("Battle"); }
	public static int LayerSeed() { throw new System.NotImplementedException("Battle"); }
	public static int LayerTerrain() { throw new System.NotImplementedException("Battle"); }
}
