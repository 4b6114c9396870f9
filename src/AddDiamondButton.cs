/*
 * Plays a sound, then forwards the click to the linked shop button.
 */
using UnityEngine;

public class AddDiamondButton : MonoBehaviour
{

    public ShopButton DiamonNavBtnOff;

    void OnClick()
    {
        AudioManager2.Play("执行操作");
        DiamonNavBtnOff.OnClick();
    }
}
