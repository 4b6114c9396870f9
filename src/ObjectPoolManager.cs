using UnityEngine;

public static class ObjectPoolManager {

	public static void New(GameObject obj) { throw new System.NotImplementedException("Battle"); }
	public static void New(GameObject obj, int count) { throw new System.NotImplementedException("Battle"); }
	public static GameObject Spawn(GameObject obj, Vector3 pos, Quaternion rot) { throw new System.NotImplementedException("Battle"); }
	public static void Unspawn(GameObject obj) { throw new System.NotImplementedException("Battle"); }
	public static void ClearAll() { throw new System.NotImplementedException("Battle"); }
}
