/*
 * Moves its object upward by upwardSpeed each unpaused frame for duration seconds, then destroys
 * it stopTime seconds later. Both coroutines hold their deadlines still while GameControl reports
 * a pause by moving them forward each paused frame.
 */
using UnityEngine;
using System.Collections;

public class IncreasedResource : MonoBehaviour
{

	private float endTime;
	private float pauseTag;
	
	public float duration = 1f;
	public float upwardSpeed = 0.01f;
    public float stopTime = 0.3f;

	void Start()
	{
        upwardSpeed = 3.5f;
        endTime = Time.time + duration;
		StartCoroutine(MoveTo());
		StartCoroutine(DeactivateRoutine());
	}

	IEnumerator MoveTo()
	{
		float TagTime = 0f;
		while (Time.time < endTime)
		{
			if (GameControl.IsPause())
			{
				if (TagTime == 0f)
				{
					// The time left is taken once, on the first paused frame. With 0.4 seconds
					// left, for example, endTime stays 0.4 seconds ahead until play resumes.
					TagTime = endTime - Time.time;
					
				}
				endTime = Time.time + TagTime;
				
			}
			else
			{
				if (TagTime != 0f)
				{
					TagTime = 0f;
				}
				Vector3 pos = transform.localPosition;
				pos.y += this.upwardSpeed;
				transform.localPosition = pos;
			}
			yield return null;
		}
	}


	IEnumerator DeactivateRoutine()
	{
		float TagTime = 0f;
		float pauseTime = Time.time + duration + stopTime;
		while (Time.time <= pauseTime)
		{
			if (GameControl.IsPause())
			{
				if (TagTime == 0f)
				{
					TagTime = pauseTime - Time.time;
					
				}
				pauseTime = Time.time + TagTime;
			}
			else
			{
				TagTime = 0f;
			}
			yield return null;
		}
	
		Destroy(gameObject);
	}


}
