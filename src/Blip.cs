/*
 * Bundles a source object and its transform with the transform of its blip marker.
 */
using UnityEngine;

[System.Serializable]
public class Blip
{
	public GameObject sourceObj;
	public Transform sourceT;
	public Transform blipT;

	public Blip(GameObject srcObj, Transform srcT, Transform bT)
	{
		sourceObj = srcObj;
		sourceT = srcT;
		blipT = bT;

	}
}
