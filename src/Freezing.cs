/*
 * Plays a timed freeze sequence, then buffs and stuns each creep that GameControl returns. Each
 * stage is a coroutine that raises a private event when it finishes, and that event's handler
 * starts the next stage: rotation and SnowRotation, then scale with SnowLeafAlpha, then Fog, then
 * FogAlpha, then Freezing_OnFogAlphaEndE. The game stays paused and the pause button disabled
 * throughout, and the object destroys itself at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Freezing : AbilityBase
{
    public GameObject srPetal;
    public GameObject Snow;
    public GameObject fog;
    public GameObject effect;
    public float duration;
    private Transform pauseButton;
    /// <summary>
    /// True when the game was already paused before this ability began, so the final step knows not
    /// to resume it.
    /// </summary>
    private bool isPause;

    private delegate void onRotationEnd();
    private event onRotationEnd OnRotationEndE;


    private delegate void onEnd();
    private event onEnd OnEndE;

    private delegate void onFogEnd();
    private event onFogEnd OnFogEndE;

    private delegate void onFogAlphaEnd();
    private event onFogAlphaEnd OnFogAlphaEndE;

    void Start ()
    {
        // Read before GameParuse is called, so it records the state the player left rather than
        // the pause this ability applies.
        if(GameControl.IsPause())
        {
            isPause = true;
        }
        else
        {
            isPause = false;
        }

        GameControl.GameParuse();
        pauseButton = UINGUI.instance.uiHUD.transform.Find("Center/AnchorTopUI/AnchorCenter/PauseButton");
        pauseButton.GetComponent<UIButton>().enabled = false;
    }


    void OnEnable()
    {

        // Each handler is added once per enable and removed in OnDisable; without the removal,
        // enabling again would add a second subscription and start each later stage twice.
        OnRotationEndE += Freezing_OnRotationEndE;

        OnEndE += Freezing_OnEndE;

        OnFogEndE += Freezing_OnFogEndE;

        OnFogAlphaEndE += Freezing_OnFogAlphaEndE;

        // Fog starts invisible at zero scale until Fog sets it from 0.5 upward.
        fog.transform.localScale = Vector3.zero;

        transform.localPosition = Vector3.zero;

        StartCoroutine(rotation());

        StartCoroutine(SnowRotation());
    }

    void Freezing_OnRotationEndE()
    {
        StartCoroutine(scale());

        StartCoroutine(SnowLeafAlpha());
    }

    void Freezing_OnFogEndE()
    {
        StartCoroutine(FogAlpha());
    }

    void Freezing_OnEndE()
    {
        StartCoroutine(Fog());
    }

    void Freezing_OnFogAlphaEndE()
    {
        // Buff and stun go only to the creeps present at this moment, after the whole animation
        // has finished.
        List<UnitCreep> unitcreeps = GameControl.GetAllCreep();

        for (int i = 0; i < unitcreeps.Count; i++)
        {
            unitcreeps[i].ApplyBuff(effect);
            unitcreeps[i].ApplyStun(duration);
        }

        if (!isPause)
        {
            GameControl.GameResume();
        }
        pauseButton.GetComponent<UIButton>().enabled = true;
        Destroy(this.gameObject);
    }

    void OnDisable()
    {
        OnRotationEndE -= Freezing_OnRotationEndE;

        OnEndE -= Freezing_OnEndE;

        OnFogEndE -= Freezing_OnFogEndE;

        OnFogAlphaEndE -= Freezing_OnFogAlphaEndE;
    }

    private IEnumerator rotation()
    {
         
        float maxy = -360;
        float currentY = 0;

        float endTime = Time.time + 2.0f;

        while (Time.time < endTime)
        {
            // Turns 5 degrees per frame, so the two seconds cover a frame-dependent angle; for
            // example, 120 frames at 60 fps give 600 degrees. The value wraps to 0 once it passes
            // -360, at -365.
            currentY -= 5;
            srPetal.transform.rotation = Quaternion.Euler(new Vector3(0, currentY, 0));
            if (currentY < maxy)
            {
                currentY = 0;
            }
            yield return null;
        }

        if (OnRotationEndE != null)
        {
            OnRotationEndE();
        }
    }

    private IEnumerator SnowRotation()
    {
        float maxy = 360;
        float currentY = 0;
        
        float endTime = Time.time + 2.0f;
        
        while (Time.time < endTime)
        {
            currentY += 5;

            
            foreach (Transform tf in Snow.transform) {
            tf.rotation = Quaternion.Euler (new Vector3 (90, currentY, 0));
            }
            
            if (currentY > maxy)
            {
                currentY = 0;
            }
            
            
            yield return null;
        }
    }

    private IEnumerator scale()
    {
        float currentY = 1;
        
        // Drops 0.05 per frame, taking about 20 frames from full size to zero.
        while (currentY > 0)
        {
            currentY -= 0.05f;
            srPetal.transform.localScale = new Vector3(currentY, currentY, currentY);
            yield return null;
        }
    }

    private IEnumerator SnowLeafAlpha()
    {
        
        float a = 1;
        
        
        while (a > 0) {
            foreach (Transform petal in srPetal.transform)
            {
                SpriteRenderer sr = petal.GetComponent<SpriteRenderer> ();
                // a is overwritten for each renderer, so the while condition tests the alpha of
                // the last one changed; starting from full alpha, that takes 20 passes.
                a = sr.color.a - 0.05f;
                sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, a);
                
            }

            foreach (Transform tf in Snow.transform) {
                SpriteRenderer sr = tf.GetComponent<SpriteRenderer> ();
                a = sr.color.a - 0.05f;
                sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, a);

            }
            
            yield return null;
        }


        if (OnEndE != null)
        {
            OnEndE();
        }
    }

    private IEnumerator FogAlpha()
    {
        float a = 255;
        SpriteRenderer sr = fog.GetComponent<SpriteRenderer>();

        // The condition reads the renderer's alpha directly; the local a only carries the new
        // value.
        while (sr.color.a > 0)
        {
            a = sr.color.a - 0.05f;
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, a);
            yield return null;
        }

        if (OnFogAlphaEndE != null)
        {
            OnFogAlphaEndE();
        }
    }

    private IEnumerator Fog()
    {
        float scale = 0.5f;

        // Scale goes 0.5, 0.55 and so on in 0.05 steps, about ten frames before reaching 1.
        while (scale < 1)
        {
            fog.transform.localScale = new Vector3(scale,scale,scale);
            scale += 0.05f;
            yield return null;
        }

        if (OnFogEndE != null)
        {
            OnFogEndE();
        }
    }


}
