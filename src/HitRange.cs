/*
 * Loads and spawns a range-indicator prefab on wake. ShotHitRange attaches it to this object,
 * centres it here at a fixed height and scales it to the given range. It then destroys this object
 * after the given duration.
 */
using UnityEngine;
using System.Collections;

public class HitRange : MonoBehaviour {

    private Transform rangeIndicatorF;
	void Awake () {
        rangeIndicatorF = Instantiate(Resources.Load("ScenePrefab/RangeIndicatorF", typeof(Transform))) as Transform;
	}
	
    void Start()
    {
    }
	void Update () {
	
	}

    public void ShotHitRange(float range, float duration) {
        if (rangeIndicatorF) {
            rangeIndicatorF.parent = transform;
        }
        if(rangeIndicatorF!=null){ 
            rangeIndicatorF.position = new Vector3(transform.position.x,3,transform.position.z);
            // For example, range 15 gives x and z scale 3.
            rangeIndicatorF.localScale = new Vector3(2 * range / 10, 1, 2 * range / 10);
            rangeIndicatorF.renderer.enabled = true;
            }
        StartCoroutine(Disable(duration));
    }

    IEnumerator Disable(float duration)
    {
        
        yield return new WaitForSeconds(duration);
        
        // This removes the whole object, including the indicator parented to it above.
        Destroy(gameObject);
    }
}
