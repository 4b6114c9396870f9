/*
 * Pairs a world position with an array of resource amounts.
 */
using UnityEngine;

public class GainResourcePos {

	public Vector3 pos;
	public int[] value;
}
