// Layer numbers of the battle scene; objects on them are picked with 1 << layer masks.
public static class LayerManager {

	public static int LayerCreep() { return 8; }
	public static int LayerCreepF() { return 9; }
	public static int LayerTower() { return 10; }
	public static int LayerPlatform() { return 11; }
	public static int LayerSeed() { return 12; }
	public static int LayerTerrain() { return 13; }
}
