/*
 * Places a skill effect at the screen centre whenever it is enabled, lays it flat and plays its
 * animation; Hit deals 3000 damage to every active creep with a UnitCreepAttack, and PlayEnd
 * returns the object to the pool.
 */
using UnityEngine;

public class PotCoverSkill : AbilityBase
{
    
    public Animator animator;

    Transform thisT;
    private float viewportZ;


	// Use this for initialization
	void Awake () {
        this.thisT = base.transform;
        this.thisT.position = new Vector3(0, 0, 0);
        base.ability = this;

        base.IsStunned = false;
        // This is the viewport depth of the world origin, read once here. Each OnEnable uses it to
        // put the effect at screen centre on that same depth.
        this.viewportZ = Camera.main.WorldToViewportPoint(this.thisT.position).z;
	}

    public void Hit()
    {
        var creeps = GameObject.FindObjectsOfType<UnitCreep>();
        foreach (var creep in creeps)
        {
            if (creep.gameObject.activeInHierarchy && creep.GetComponent<UnitCreepAttack>() != null)
            {
                creep.ApplyDamage(3000f);
            }
        }
    }

    public void PlayEnd()
    {
        ObjectPoolManager.Unspawn(base.gameObject);
    }

    void OnEnable()
    {
        Vector3 viewPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportZ));
        base.transform.position = viewPosition;
        
        this.thisT.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        this.animator.Play("PotCoverSkill");
    }
}
