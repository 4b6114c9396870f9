/*
 * Pools are keyed by the prefab object itself, so a copy only returns to the list it was made for.
 * Unspawn removes nothing; it only deactivates the copy, and the next Spawn of that prefab finds
 * it again because it is inactive.
 */
using System.Collections.Generic;
using UnityEngine;

// Keeps copies of a prefab: Spawn hands out an inactive copy (or a new one), Unspawn deactivates it.
public static class ObjectPoolManager {

	private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static void New(GameObject obj) { New(obj, 1); }

	public static void New(GameObject obj, int count) {
		for (int i = 0; i < count; i++) Pool(obj).Add(Create(obj));
	}

	public static GameObject Spawn(GameObject obj, Vector3 pos, Quaternion rot) {
		List<GameObject> list = Pool(obj);
		// Destroyed copies compare equal to null in Unity, so they are pruned here before the
		// search.
		list.RemoveAll(o => o == null);
		GameObject found = list.Find(o => !o.activeSelf);
		if (found == null) {
			// When all copies are active the pool grows by one.
			found = Create(obj);
			list.Add(found);
		}
		found.transform.position = pos;
		found.transform.rotation = rot;
		found.SetActive(true);
		return found;
	}

	public static void Unspawn(GameObject obj) {
		if (obj != null) obj.SetActive(false);
	}

	/// <summary>
	/// Destroys every pooled copy, active or not, and forgets all prefabs.
	/// </summary>
	public static void ClearAll() {
		foreach (List<GameObject> list in pools.Values)
			foreach (GameObject o in list) if (o != null) Object.Destroy(o);
		pools.Clear();
	}

	private static List<GameObject> Pool(GameObject obj) {
		List<GameObject> list;
		if (!pools.TryGetValue(obj, out list)) pools[obj] = list = new List<GameObject>();
		return list;
	}

	private static GameObject Create(GameObject obj) {
		GameObject o = (GameObject)Object.Instantiate(obj);
		o.SetActive(false);
		return o;
	}
}
