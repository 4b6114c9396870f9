/*
 * Keeps the bridge's child box colliders off until 1.5 seconds after Start, then turns them on,
 * while its Animator's IsShow flag is pulsed true for a single frame at a time. After that start,
 * each cycle waits interval * 100 seconds (60 with 0.6), then fires three pulses about 0.5 seconds
 * apart. While the game is paused, the countdown to the next pulse is held still.
 */
using UnityEngine;

/// <summary>
/// Bridge class
/// </summary>
public class UnitBridge : UnitArchitecture {
    float interval = 0.6f;

    Animator an;
    bool isStart;
    float updateTime;
    float endIntervalTime;
    float endCount;
    bool isAn;
    float tagTime;
  
    public override void Awake() {
        base.Awake();
        BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider b in colliders) {
            b.enabled = false;
        }
    }

    public override void Start() {
        base.Start();
        an = thisT.GetComponentInChildren<Animator>();
        updateTime = Time.time + 1.5f;
        endIntervalTime = Time.time + 0.5f;
    }

    public override void Update() {
        //Game state for the time
        if (GameControl.IsPause()) {
            // tagTime stores the time left when the pause began; re-adding it on each paused frame
            // keeps endIntervalTime that far ahead, so the remaining wait is unchanged on resume.
            if (tagTime == 0) {
                tagTime = endIntervalTime - Time.time;
            }
            endIntervalTime = Time.time + tagTime;
            return;
        }
        else {
            if (tagTime != 0) {
                tagTime = 0;
            }
        }
        if (Time.time > updateTime && !isStart) {
            isStart = true;
            endIntervalTime = Time.time + interval * 100; //Delay Plus bombing

            BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider b in colliders) {
                b.enabled = true;
            }
        }
        // A third pulse ends the cycle, and the next three pulses come interval * 100 seconds
        // later.
        if (isStart && endCount >= 3) {
            endIntervalTime = Time.time + interval * 100;//Delay Plus bombing
            endCount = 0;
            return;
        }
        if (!isAn) {
            if (Time.time > endIntervalTime) {
                isAn = true;           
                an.SetBool("IsShow", true);               
                endIntervalTime = Time.time + 0.5f;
            }
        }
        else {
            isAn = false;
            an.SetBool("IsShow", false);
            if (isStart) {
                endCount++;
            }          
        }
    }
}
