using UnityEngine;

// A tower's shot: flies to its target and hits it, or every target unit within explodeRange of it.
public class ShootObject : MonoBehaviour {

	public float speed = 10;
	public float explodeRange;
	public GameObject hitEffect;		// shown where it hits

	private UnitTower srcTower;
	private Unit target;

	public void Shoot(UnitTower tower, Unit target) {
		srcTower = tower;
		this.target = target;
	}

	void Update() {
		if (GameControl.IsPause()) return;
		// A target gone before the shot arrives is missed.
		if (target == null || target.dead) {
			Destroy(gameObject);
			return;
		}
		Vector3 pos = target.thisT.position;
		float step = speed * Time.deltaTime;
		if (Vector3.Distance(transform.position, pos) > step) {
			transform.position += (pos - transform.position).normalized * step;
			return;
		}
		transform.position = pos;
		if (hitEffect != null) Instantiate(hitEffect, pos, Quaternion.identity);
		if (explodeRange > 0) {
			Explosion explosion = new GameObject("Explosion").AddComponent<Explosion>();
			explosion.transform.position = pos;
			explosion.SetSrcTower(srcTower);
			explosion.GroupHit(this);
		}
		else HitTarget(target);
		Destroy(gameObject);
	}

	public void HitTarget(Unit target) { srcTower.Hit(target); }
}
