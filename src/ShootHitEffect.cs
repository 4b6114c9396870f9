/*
 * EffectPlayEnd destroys the parent object, removing the whole hit effect.
 */
using UnityEngine;

public class ShootHitEffect : MonoBehaviour {

    private void EffectPlayEnd()
    {
        GameObject.Destroy(this.transform.parent.gameObject);
    }

}
