/*
 * Applies an area hit around this object's position to every non-tower unit in range, using a
 * ShootObject's range and hit logic. The object then destroys itself after explodeDuration
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

	private UnitTower srcTower;
	private UnitCreepAttack srcCreep;
	public float explodeDuration;

	public void SetCreep(UnitCreepAttack src) {
		srcCreep = src;
	}

	public void SetSrcTower(UnitTower src) {
		srcTower = src;
	}

	// Use this for initialization
	void Start () {
		
	}

	public void GroupHit(ShootObject shoot) {
		// The layer mask is read from srcTower, so SetSrcTower must be called before GroupHit.
		Collider[] cs =  Physics.OverlapSphere(transform.position, shoot.explodeRange, (int)srcTower.maskTarget);

		foreach (Collider c in cs) {

			Unit u = c.gameObject.GetComponent<Unit>();
			UnitTower tower = c.gameObject.GetComponent<UnitTower>();
			UnitCreepAttack creep = c.gameObject.GetComponent<UnitCreepAttack>();


			bool flagHit = true;
			
			if (tower != null && srcTower != null) {
				flagHit = false;
			}
			
			// Creeps are spared only when the explosion has a creep source.
			if (creep != null && srcCreep != null) {
				flagHit = false;
			}
			
			
			
			// Any collider carrying a UnitTower is skipped, whatever the source.
			if (tower != null) {
				flagHit = false;
			}

			if (flagHit && u != null) {
				shoot.HitTarget(u);
			}
		}
		StartCoroutine(EndExplosion());
	}

	/// <summary>
	/// Destruction waits explodeDuration, so a duration of zero removes the object on the next
	/// frame.
	/// </summary>
	IEnumerator EndExplosion () {
		yield return new WaitForSeconds(explodeDuration);
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
