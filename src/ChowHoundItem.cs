/*
 * Drives one slot in a turret detail list. Init reads the flags once to choose the icon, button
 * background, label and lock overlay for three states: placeholder, unlocked (in use or not) and
 * locked, so the flags must be set before Init is called. Clicking the slot asks TurretDetailPanel
 * to select it. The button asks the panel to mark the item used, or, when it is locked, shows an
 * OK/Cancel prompt with the diamond cost and checks the player's diamonds before asking the panel
 * to unlock it.
 */
using UnityEngine;

public class ChowHoundItem : MonoBehaviour {

    public ChowHoundInfo Info;

    public UISprite Icon;

    public UIButton Button;

    public GameObject LockSprite;

    public TurretDetailPanel TurretDetail;

    public GameObject Select;

    public bool IsUnLock;

    public bool IsUsed;

    public bool IsNull;

    private bool isSelect;
    public bool IsSelect
    {
        get { return isSelect; }
        set 
        { 
            isSelect = value;
            if (value)
            {
                Select.SetActive(true);
            }
            else
            {
                Select.SetActive(false);
            }
        }
    }

	void Start () 
    {
	}

    public void Init()
    {
        string bgSpriteName = string.Empty;
        string text = string.Empty;
        string iconName = string.Empty;
        bool isLock = false;
        if (IsNull)
        {
            iconName = "ch-8";
            bgSpriteName = "qh-360";
            text = "敬请期待";
            Icon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        else if (IsUnLock)
        {
            if (IsUsed)
            {
                bgSpriteName = "qh-35";
                text = "使用中";
                // An item already in use becomes the panel's current selection as soon as it is
                // drawn.
                TurretDetail.SelectChowHoundItem(this);
            }
            else
            {
                bgSpriteName = "qh-36";
                text = "选择";
            }
            iconName = Info.IconName;
        }
        else
        {
            bgSpriteName = "qh-37";
            text = "解锁";
            isLock = true;
            // The locked icon name is the first four characters of IconName plus a suffix, so
            // IconName needs at least four characters or Substring throws.
            iconName = Info.IconName.Substring(0,4) + "-0";
        }
        Icon.spriteName = iconName;
        Button.GetComponent<UISprite>().spriteName = bgSpriteName;
        Button.transform.FindChild("Label").GetComponent<UILabel>().text = text;
        LockSprite.SetActive(isLock);
    }

    void OnClick()
    {
        if (!IsNull && IsUnLock)
        {
            TurretDetail.SelectChowHoundItem(this);
        }
    }

    public void OnButtonClick()
    {
        if (IsNull)
        {
            return;
        }
        if (IsUnLock)
        {
            if (IsUsed)
            {
                return;
            }
            else
            {
                TurretDetail.SetUsedChowHound(this);
            }
        }
        else
        {
            MessageWindow.MessageBox.Show("解锁需要扣除" + Info.UnLockDiamond + "个钻石，你确定解锁？", MessageButtonType.OkCancel, (result) =>
            {
                // Only a result above zero counts as confirmation; cancelling does nothing.
                if (result > 0)
                {
                    if (Global.Player.GetDiamond() >= Info.UnLockDiamond)
                    {
                        TurretDetail.SetUnLockChowHound(this);
                    }
                    else
                    {
                        MessageWindow.MessageBox.Show("钻石不足，请充值！", MessageButtonType.Ok, null);
                    }
                }
            });
        }
    }
}
