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
        // When a parent is inactive, passing false leaves the object's own active flag untouched.
        if (IsActive(obj) != flag) obj.SetActive(flag);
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
