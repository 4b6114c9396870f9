using UnityEngine;
using System;

/// <summary>
/// Countdown mask over a seed's icon.
/// </summary>
public class RectMaskEffect : MonoBehaviour
{
    public void StartEffect(int seconds)
    {
        throw new NotImplementedException("Towers");
    }
}
