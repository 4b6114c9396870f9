/* ================================================
 * INFORMATION
 *	FILE: UnitArchitecture.cs
 *	USE: Building base class
 * ================================================ */

using System.Collections;

using UnityEngine;

/// <summary>
/// Architecture entity base class
/// </summary>
public class UnitArchitecture : Unit {
    /// <summary>
    /// Death effect
    /// </summary>
    public GameObject deadEffect;
    /// <summary>
    /// Scrap audio
    /// </summary>
    public AudioClip audioDead;

    /// <summary>
    /// Architecture ID
    /// </summary>
    [HideInInspector]
    public int architectureID;

    /// <summary>
    /// Direction ID, help read data architecture point
    /// </summary>
    [HideInInspector]
    public int pathId;

    /// <summary>
    /// 0 located on the way, 1 is on the other side.
    /// </summary>
    [HideInInspector]
    public int direction;

    /// <summary>
    /// Is attacked owner
    /// </summary>
    public bool isHostHit = false;

    /// <summary>
    /// Raised from Dead with the dying building, before its effect, sound and return to the pool.
    /// </summary>
    public event DeadHandler OnDeadHand;
    public delegate void DeadHandler(UnitArchitecture unit);

    public override void Awake() {
        base.Awake();
        if (deadEffect != null) {
            // Done once in Awake, so the pool already holds this prefab before any Dead spawns it.
            ObjectPoolManager.New(deadEffect);
        }
    }

    public override void Start() {
        base.Start();
    }

    public override void Update() {
        base.Update();
    }

    /// <summary>
	/// Dead
	/// </summary>
    protected override void Dead() {
        // Listeners run first, while the building is still active and at its death position.
        OnDeader();
        //Death spawn particles
        if (deadEffect != null) {
            GameObject destroyEffect = ObjectPoolManager.Spawn(deadEffect, thisT.position, Quaternion.identity);
            // Buildings on the other side get the effect turned 90 degrees about Y; direction 0
            // keeps the identity rotation.
            if (direction == 1) {
                destroyEffect.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
        }

        //Play death sound
        if (audioDead != null) {
            AudioManager.PlaySound(audioDead, thisT.position);
        }

        //Could delay a few seconds
        StartCoroutine(Unspawn(0));
    }


    protected void OnDeader() {
        if (OnDeadHand != null) {
            OnDeadHand(this);
        }
    }
    /// <summary>
    /// Delay extinction
    /// </summary>
    protected IEnumerator Unspawn(float duration) {
        // Even with zero duration this yields, so the object goes back to the pool on a later
        // frame, not inside Dead.
        yield return new WaitForSeconds(duration);

        //Deactivated
        ObjectPoolManager.Unspawn(thisObj);
    }
}
