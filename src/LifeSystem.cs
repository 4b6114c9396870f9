using UnityEngine;
using System;

/// <summary>
/// Lives: playing a level needs one, a lost level costs one, and one comes back every
/// RefillMinutes up to the maximum, also while the game is closed. Kept through Player.
/// </summary>
public class LifeSystem : MonoBehaviour
{
    public const int MaxLives = 5;
    public const int RefillMinutes = 30;

    public delegate void OnLifeCountChanged(LifeSystem lifeSystem);
    public delegate void OnUpdateTimeLabel(string timeStr);
    public event OnLifeCountChanged OnLifeCountChangedEvent;
    public event OnUpdateTimeLabel OnUpdateTimeLabelEvent;

    /// <summary>
    /// A lost battle costs a life only when a tower was built in it.
    /// </summary>
    public bool wasBuildTower;

    private LifeSystemInfo info;
    private string timeLabel;

    public void Initialize()
    {
        info = Global.Player.GetLifeInfo();
        if (info == null)
        {
            info = new LifeSystemInfo();
            Global.Player.SetLifeInfo(info);
        }
        Refill();
    }

    void Update()
    {
        Refill();
        string str = IsFull() ? "Full" : TimeSpan.FromTicks(RefillTicks() - (DateTime.Now.Ticks - info.refillStart)).ToString(@"mm\:ss");
        if (str != timeLabel)
        {
            timeLabel = str;
            if (OnUpdateTimeLabelEvent != null)
            {
                OnUpdateTimeLabelEvent(str);
            }
        }
    }

    /// <summary>
    /// Gives back the lives whose refill time has passed since refillStart.
    /// </summary>
    private void Refill()
    {
        if (info == null)
        {
            Initialize();
            return;
        }
        if (info.lifeCount >= info.MaxLifeCount)
        {
            return;
        }
        long passed = (DateTime.Now.Ticks - info.refillStart) / RefillTicks();
        if (passed > 0)
        {
            info.lifeCount = (int)Math.Min(info.MaxLifeCount, info.lifeCount + passed);
            info.refillStart += passed * RefillTicks();
            Save();
        }
    }

    private static long RefillTicks()
    {
        return TimeSpan.FromMinutes(RefillMinutes).Ticks;
    }

    private void Save()
    {
        Global.Player.SetLifeInfo(info);
        LifeCountChanged();
    }

    public void LifeCountChanged()
    {
        if (OnLifeCountChangedEvent != null)
        {
            OnLifeCountChangedEvent(this);
        }
    }

    public bool CanPlay()
    {
        Refill();
        return info.isInfinite || info.lifeCount > 0;
    }

    public void DeadOnce()
    {
        Refill();
        if (info.isInfinite || info.lifeCount <= 0)
        {
            return;
        }
        if (info.lifeCount >= info.MaxLifeCount)
        {
            info.refillStart = DateTime.Now.Ticks;
        }
        info.lifeCount--;
        Save();
    }

    public void AddLifeOnce()
    {
        Refill();
        if (info.lifeCount < info.MaxLifeCount)
        {
            info.lifeCount++;
            Save();
        }
    }

    public bool IsFull()
    {
        Refill();
        return info.lifeCount >= info.MaxLifeCount;
    }

    public bool IsInfinite()
    {
        Refill();
        return info.isInfinite;
    }

    public int GetCurrentLifeCount()
    {
        Refill();
        return info.lifeCount;
    }

    /// <summary>
    /// Lives never run out from now on; the caller raises LifeCountChanged.
    /// </summary>
    public void SetInfiniteLife()
    {
        Refill();
        info.isInfinite = true;
        info.lifeCount = info.MaxLifeCount;
        Global.Player.SetLifeInfo(info);
    }

    /// <summary>
    /// Shows the player's diamonds on the lives bar.
    /// </summary>
    public static void UpdateDiamondLabel(int diamond)
    {
        foreach (LifeSystemUI4 ui in FindObjectsOfType<LifeSystemUI4>())
        {
            ui.DiamondCountLabel.text = diamond.ToString();
        }
    }
}
