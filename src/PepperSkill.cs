/*
 * When enabled, it waits for duration seconds of unpaused game time, then locks the tower for
 * duration unless its level is 1, demotes it and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class PepperSkill : MonoBehaviour {
	[HideInInspector]
	public UnitTower tower;
	public float duration = 1f;
	
	// Use this for initialization
	void Start () {
	
	}

    private void OnEnable()
    {
        StartCoroutine(DeactivateltaTime());
    }

    IEnumerator DeactivateltaTime()
    {
        float TagTime = 0;

        float pauseTime = Time.time + duration;
        while (Time.time <= pauseTime)
        {
            if (GameControl.IsPause())
            {
                // On the first paused frame, it saves the time left. While paused, the deadline
                // keeps moving forward, so that time is kept.
                if (TagTime == 0)
                {
                    TagTime = pauseTime - Time.time;
                }
                pauseTime = Time.time + TagTime;
            }
            else
            {
                if (TagTime != 0)
                {
                    TagTime = 0;
                }
            }

            yield return null;
        }
        if(tower.GetLevel()!=1)
        tower.LockReady(LockType.Pepper , duration);
        tower.Demotion();
        Destroy(gameObject);
    }
	
	
}
