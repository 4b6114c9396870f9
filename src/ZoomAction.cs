/*
 * Shrinks the object by val on every axis each frame, then snaps it back to its starting x scale
 * once x is below minVal.
 */
using UnityEngine;

public class ZoomAction : MonoBehaviour
{
	public float val;
	public float minVal;
	private float oldScaleX;

	void Awake ()
	{
		oldScaleX = transform.localScale.x;
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
		if (transform.localScale.x >= minVal) {
			// With val 0.1 and minVal 0.5, scale goes from 1 down to about 0.4, then resets to 1.
			transform.localScale = new Vector3 (transform.localScale.x - val, transform.localScale.y - val, transform.localScale.z - val);
		} else {
			transform.localScale = new Vector3 (oldScaleX, oldScaleX, oldScaleX);
		}
	}
}
