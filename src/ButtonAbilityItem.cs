/*
 * A cooldown display for an ability button. StartCD fills the mask, shows the unavailable icon and
 * splits the ability's cooldown into 100 equal steps. Update then spends elapsed time in whole
 * steps, lowering both the cooldown and the mask, and restores the normal icon when the cooldown
 * reaches 0. Nothing advances while the game is paused.
 */
using UnityEngine;
public class ButtonAbilityItem : MonoBehaviour
{
    /// <summary>
    /// ability and spriteIcon must be assigned by other code before StartCD is called.
    /// </summary>
    [HideInInspector]
    public Ability ability;
    [HideInInspector]
    public UISprite spriteIcon;
    private bool CDStart = false;
    private UISprite mask;
    private float timeIncrement;//时间增加量
    private float increment;//栅格速度
    void Start()
    {
        mask = transform.FindChild("Mask").GetComponent<UISprite>();
    }

    public void StartCD()
    {
        mask.fillAmount = 1f;
        // The step size is one hundredth of the cooldown; a cooldown of 5 gives steps of 0.05 s,
        // and each step lowers the mask by 0.01.
        increment = ability.cooldown / 100f;
        spriteIcon.spriteName = ability.iconUnavailableName;
        CDStart = true;
    }
    void Update()
    {
        if (CDStart)
        {
            if (GameControl.IsPause()) return;
            timeIncrement += Time.deltaTime;
            // Every step the frame's time covers runs, and the leftover carries to the next frame.
            while (timeIncrement >= increment && ability.cooldown > 0)
            {
                timeIncrement -= increment;
                ability.cooldown -= increment;
                if (ability.cooldown < 0)
                    ability.cooldown = 0;

                if (mask.fillAmount > 0)
                {
                    mask.fillAmount -= 0.01f;
                }
            }
            if (ability.cooldown == 0)
            {
                CDStart = false;
                spriteIcon.spriteName = ability.iconName;
            }
        }
    }
}
