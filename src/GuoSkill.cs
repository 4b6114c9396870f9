using System.Collections;
using UnityEngine;

/// <summary>
/// Wok skill effect: the wok comes down on the road and stuns every creep for duration, then goes back to the pool.
/// </summary>
public class GuoSkill : AbilityBase
{
	public float duration = 3;

	void Awake()
	{
		ability = this;
	}

	void OnEnable()
	{
		StartCoroutine(Smash());
	}

	IEnumerator Smash()
	{
		yield return null;
		foreach (UnitCreep creep in GameControl.GetAllCreep()) creep.ApplyStun(duration);
		ObjectPoolManager.Unspawn(gameObject);
	}
}
