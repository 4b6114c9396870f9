/*
 * EffectEnd destroys this effect's parent object, and the effect goes with it.
 */
using UnityEngine;

public class LandUnLockEffect : MonoBehaviour 
{
    public void EffectEnd()
    {
        Destroy(transform.parent.gameObject);
    }
}
