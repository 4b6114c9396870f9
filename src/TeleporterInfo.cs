/*
 * Manages a teleporter building whose icon flickers for one second after a delay: 3.5 seconds from
 * Start, 0.5 seconds from Show. When an inlet's flicker has ended and its animator leaves
 * TeleportAnimation, the teleporter calls SelfTD to enable teleporting. On death it plays its
 * effect and sound, clears the selection, and asks SelfTD to hide it and start the cooldown.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 传送门
/// </summary>
public class TeleporterInfo : UnitArchitecture
{
    [HideInInspector]
    public DebugShowSelfTD SelfTD = null;
    [HideInInspector]
    public bool IsInlet;
    public int CDTime;
    public Animator IconAnimator;
    private bool isWaitAnimatorEnd = false;
    private float delay;
    private int flickerTime = 1;
    void Start()
    {
        base.Start();
        // Set before StartCoroutine, because Flicker reads delay only once it begins to wait.
        delay = 3.5f;
        StartCoroutine(Flicker());
    }
    public void Show()
    {
        gameObject.SetActive(true);
        delay = 0.5f;
        StartCoroutine(Flicker());
    }
    public void Hide()
    {
        ClearAllEffect();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 清除所有特效
    /// </summary>
    private void ClearAllEffect()
    {
        foreach(Transform child in transform)
        {
            // These two children survive Hide, so the icon is still there when Show reactivates
            // the object.
            if (child.name == "Icon" || child.name == "OverlayGroup")
                continue;
            Destroy(child.gameObject);
        }
    }
    protected override void Dead()
    {
        if (deadEffect != null)
        {
            ObjectPoolManager.Spawn(deadEffect, thisT.position, Quaternion.identity);
        }
        if (audioDead != null)
        {
            AudioManager.PlaySound(audioDead, thisT.position);
        }
        GameControl.ClearSelcectCreep(this);
        SelfTD.TeleporterHide();
        SelfTD.StartCDTime();
    }
    private IEnumerator Flicker()
    {
        yield return new WaitForSeconds(delay);
        IconAnimator.SetBool("IsPlay", true);
        yield return new WaitForSeconds(flickerTime);
        isWaitAnimatorEnd = true;
        IconAnimator.SetBool("IsPlay", false);

    }
    public override void Update()
    {
        base.Update();
        // The flag is cleared before the callback, so each flicker enables teleporting at most
        // once.
        if(IsInlet&&isWaitAnimatorEnd)
        {

            if(!IconAnimator.GetCurrentAnimatorStateInfo(0).IsName("TeleportAnimation"))
            {
                isWaitAnimatorEnd = false;
                FlickerAnimatorEnd();
            }
        }
    }
    private void FlickerAnimatorEnd()
    {
        if(IsInlet)
        SelfTD.EnabledTeleport();
    }

}
