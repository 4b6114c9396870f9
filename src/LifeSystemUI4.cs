/*
 * Always-visible panel mirroring the life count, the refill timer and the diamond total, with
 * buttons that open the life popup or the shop. Start looks up the scene's LifeSystem, fills the
 * labels once and subscribes to its time and count events. Both handlers write "Full" into the
 * timer label while lives are full, so a full state overrides whatever countdown text arrives.
 */
using UnityEngine;


public class LifeSystemUI4 : MonoBehaviour {
    public UILabel timeLabel;
    public UILabel count;
    public UILabel DiamondCountLabel;

    public LifeSystemUI1 lifeSystemUI1;

    LifeSystem lifeSystem;

    void Start()
    {
        lifeSystem = FindObjectOfType<LifeSystem>();
        if (lifeSystem != null)
        {
            lifeSystem.OnUpdateTimeLabelEvent += new LifeSystem.OnUpdateTimeLabel(l_OnUpdateTimeLabelEvent);
            lifeSystem.OnLifeCountChangedEvent += new LifeSystem.OnLifeCountChanged(l_OnLifeCountChangedEvent);
            if (lifeSystem.IsFull())
            {
                timeLabel.text = "Full";
            }
            count.text = lifeSystem.GetCurrentLifeCount().ToString();
        }

        // The diamond label is read only here; nothing in this class refreshes it later.
        DiamondCountLabel.text = Global.Player.GetDiamond().ToString();
    }

    /// <summary>
    /// The labels follow the instance sent with the event.
    /// </summary>
    void l_OnLifeCountChangedEvent(LifeSystem l)
    {
        if (l != null)
        {
            // When not full this handler leaves the timer label alone; the time event fills it.
            if (l.IsFull())
            {
                timeLabel.text = "Full";
            }
            count.text = l.GetCurrentLifeCount().ToString();
        }
    }

    void l_OnUpdateTimeLabelEvent(string timeStr)
    {
        // Checks the instance cached in Start rather than an argument; while full, the incoming
        // time string is discarded.
        if (lifeSystem != null)
        {
            if (lifeSystem.IsFull())
            {
                timeLabel.text = "Full";
            }
            else
            {
                timeLabel.text = timeStr;
            }
        }
    }

    public void OnAddBtnClick()
    {
        AudioManager2.Play("界面弹出");
        lifeSystemUI1.Show();
    }

    public void OnDiamondBtnClick()
    {
        ShopWindow sw = FindObjectOfType<ShopWindow>();
        if (sw != null)
        {
            sw.Show(null, 1);
        }

        AudioManager2.Play("执行操作");
    }
}
