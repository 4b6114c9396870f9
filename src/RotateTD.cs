/*
 * Spins the object about its own up axis at speed × 35 degrees per second.
 */
using UnityEngine;

public class RotateTD : MonoBehaviour 
{
	private Transform thisT;
	public float speed = 5;
	private void Start()
	{
		thisT = transform;
	}
	private void Update()
	{
		thisT.Rotate(Vector3.up * speed*Time.deltaTime * 35);
	}
}
