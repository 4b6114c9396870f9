using UnityEngine;
using System;

/// <summary>
/// "Leaving costs a life" confirm dialog; the callback gets true when the player confirms.
/// </summary>
public class LifeSystemUI2 : MonoBehaviour
{
    public void Show(Action<bool> callback)
    {
        throw new NotImplementedException("Battle");
    }
}
