using UnityEngine;

public class ShootObject : MonoBehaviour {

	public float explodeRange;

	public void HitTarget(Unit target) { throw new System.NotImplementedException("Towers"); }
}
