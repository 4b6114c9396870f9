using UnityEngine;

public class Utility : MonoBehaviour {

	void Start() {}
	void Update() {}
    
    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as inactive.
    /// </summary>
    public static bool IsActive(GameObject obj) {
        if (obj.activeInHierarchy) return true; return false ;
    }
    public static void SetActive(GameObject obj,bool flag) {
        // The object's own flag, so that false also holds under an inactive parent.
        if (obj.activeSelf != flag) obj.SetActive(flag);
    }
    /// <summary>
    /// Only descendants get the layer; root keeps its own.
    /// </summary>
    public static void SetLayerRecursively(Transform root, int layer)
    {
        foreach (Transform t in root)
        {
            t.gameObject.layer = layer;
            SetLayerRecursively(t, layer);
        }
    }
}
