using UnityEngine;
using System;

/// <summary>
/// Lives popup: refill or buy lives.
/// </summary>
public class LifeSystemUI1 : MonoBehaviour
{
    public void Show()
    {
        throw new NotImplementedException("Battle");
    }

    public void Show(Action<bool> callback)
    {
        throw new NotImplementedException("Battle");
    }

    public void UpdateLabel()
    {
        throw new NotImplementedException("Battle");
    }

    public void UpdateLifeIcons()
    {
        throw new NotImplementedException("Battle");
    }
}
