/*
 * Temporarily weakens and shrinks a creep. work removes the fraction weakEffect.damage of its
 * current HP and scales its sprites by 0.6. FixedUpdate counts unpaused time, and after
 * weakEffect.duration RestoreHP returns the removed HP, undoes the scale and destroys this object.
 * creep and weakEffect must be set before work runs.
 */
using UnityEngine;

public class SoyBottleEffect : MonoBehaviour {

    public WeakEffect weakEffect;

    public Unit creep;

    private float effectHp;
    private float time = 0;
    private SpriteRenderer[] srs;

    /// <summary>
    /// 缩小系数
    /// </summary>
    private float scale = 0.6f;
    public void work()
    {
        var hp = creep.GetCurrentHP();
        // Only a damage value in (0, 1] is applied, the same range RestoreHP checks before giving
        // HP back.
        if (hp <= 0 || weakEffect.damage <= 0 || weakEffect.damage > 1)
        {
            return;
        }

        var newHp = hp * (1 - weakEffect.damage);
        // For example, 200 HP with damage 0.25 leaves 150 and stores 50 to return later.
        this.effectHp = hp - newHp;
        creep.HPAttribute.HP = newHp;
        creep.HPAttribute.UpdateOverlay();

        srs = creep.GetComponentsInChildren<SpriteRenderer>();
        if(srs != null && srs.Length > 0)
        {
            foreach (var sr in srs)
            {
                float sizeX = sr.transform.localScale.x;
                // Only the x scale is read, so all three axes become x times 0.6; RestoreHP
                // divides by the same factor.
                sr.transform.localScale = new Vector3(sizeX * scale, sizeX * scale, sizeX * scale);
            }
        }
    }
	void FixedUpdate () {
        if (GameControl.IsPause())
        {
            return;
        }

        this.time+=Time.fixedDeltaTime;
        if (this.time >= weakEffect.duration)
        {
            // Disabling first stops further FixedUpdate calls, so the restore runs once.
            enabled = false;
            RestoreHP();
        }
	}

    private void RestoreHP()
    {
        if (creep == null || creep.GetCurrentHP() <= 0 || weakEffect.damage <= 0 || weakEffect.damage > 1)
        {
            return;
        }

        var hp = creep.GetCurrentHP();

        creep.HPAttribute.HP = hp + this.effectHp;
        creep.HPAttribute.UpdateOverlay();

        if (srs != null && srs.Length > 0)
        {
            foreach (var sr in srs)
            {
                if (sr != null)
                {
                    float sizeX = sr.transform.localScale.x;
                    sr.transform.localScale = new Vector3(sizeX / scale, sizeX / scale, sizeX / scale);
                }
            }
        }

        GameObject.Destroy(this.gameObject);
    }
}
