/*
 * Returns this object to the pool once duration seconds of unscaled real time have passed since
 * each enable.
 */
using UnityEngine;

public class SelfDeactivator : MonoBehaviour 
{
	public float duration = 1.0f;
	public bool isDeltaTime;
	private float t;
	private void OnEnable()
	{
		t = Time.realtimeSinceStartup + duration;
	}
	private void Update()
	{
		if(Time.realtimeSinceStartup > t)
			ObjectPoolManager.Unspawn(gameObject);
	}
}
