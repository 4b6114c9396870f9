using UnityEngine;

/// <summary>
/// Members take 0 to 4 in declaration order, so an unset field reads as NoLimit.
/// </summary>
public enum AbilityTargetArea
{
    NoLimit,
    Tower,
    Road,
    Seed,
    EmptySpace
}
